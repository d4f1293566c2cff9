using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using MILEDEX.UserGUI;
using MILEDEX.WinCEControls;
using Xunit;
using static MILEDEX.Tests.UserGUI.UserGuiFixture;

namespace MILEDEX.Tests.UserGUI
{
    /// <summary>
    /// The database screen's media (SD card, USB memory, archive) and printing, as a new instrument
    /// has them: the settings stay as the program made them.
    /// </summary>
    [Collection("UserGUI")]
    public class UserGuiMediaTests
    {
        private readonly UserGuiFixture f;
        public UserGuiMediaTests(UserGuiFixture fixture) { f = fixture; }

        private void Register(string id, string first, string last) => f.Ui(() =>
        {
            f.Gui.DoShow(DialogForm.DialogFormPatient);
            f.Gui.formPatient.coloredButtonNewPatient.DoClick();
            f.Gui.formPatient.textBoxIDNumber.Text = id;
            f.Gui.formPatient.textBoxFirstName.Text = first;
            f.Gui.formPatient.textBoxLastName.Text = last;
            f.Gui.formPatient.DoChangeDialog();
        });

        /// <summary>The database screen from the actions screen, on the medium of the radio named.</summary>
        private FormDatabase OpenDatabase(string media, string shows)
        {
            f.Gui.CLIAIsActive = CLIAIsActive.No;
            f.Ui(() =>
            {
                f.Gui.formStatus.GotoDialog(DialogForm.DialogFormPatient, DialogForm.DialogFormActions);
                f.Gui.formActions.DoOpenDatabase();
                Field<RadioButton>(f.Gui.formDatabase, media).Checked = true;
            });
            Assert.True(SpinWait.SpinUntil(() => f.Ui(() => Field<Label>(f.Gui.formDatabase, "labelExternalMedia").Text.Contains(shows)), 20000));
            // The medium's scan has ended (it enables Archive and sorts both lists, which clears a choice made before).
            Assert.True(SpinWait.SpinUntil(() => f.Ui(() => f.Gui.formDatabase.btnArchive.Enabled), 20000));
            return f.Gui.formDatabase;
        }

        [Fact]
        public void APatientIsStoredToTheSdCard()
        {
            Directory.CreateDirectory(Path.Combine(f.Dir, "C:\\PELNOVIK\\SDMEMORY\\"));
            Register("P-2401", "Sd", "Card");
            FormDatabase db = OpenDatabase("rbtnSDCard", "SD card");
            f.Ui(() =>
            {
                var list = Field<ListBox>(db, "listBoxPatients");
                list.SelectedIndex = list.Items.Cast<object>().ToList().FindIndex(p => p.ToString().Contains("P-2401"));
                db.coloredButtonStore.DoClick();
            });
            // The admission and the patient's events, in the folder the admission is written to.
            string[] files = Directory.GetFiles(Path.Combine(f.Dir, "C:\\PELNOVIK\\SDMEMORY\\", "Data", "P-2401\\"), "*.xml");
            Assert.Contains(files, p => Path.GetFileName(p) == "Events.xml");
            Assert.Contains(files, p => Path.GetFileName(p) != "Events.xml");
        }

        [Fact]
        public void AnOpenGroupOnTheMediaKeepsItsDeleteButton()
        {
            // The stored admission is still open, and admission changes are off on a new instrument.
            Register("P-2405", "Op", "En");
            FormDatabase db = OpenDatabase("rbtnAutoMedia", "USB");
            var media = Field<ListBox>(db, "listBoxSoundSDPatients");
            Func<int> group = () => media.Items.Cast<object>().ToList().FindIndex(p => p.ToString().Contains("P-2405"));
            f.Ui(() =>
            {
                var list = Field<ListBox>(db, "listBoxPatients");
                list.SelectedIndex = list.Items.Cast<object>().ToList().FindIndex(p => p.ToString().Contains("P-2405"));
                db.coloredButtonStore.DoClick();
            });
            Assert.True(SpinWait.SpinUntil(() => f.Ui(() => group() >= 0), 30000));
            Assert.True(f.Ui(() => { media.SelectedIndex = group(); return db.coloredButtonDeleteFromSD.Visible && media.SelectedIndex >= 0; }));
        }

        [Fact]
        public void AnAdmissionThatEndedMonthsAgoIsArchivedOnAutoMedia()
        {
            // An admission on the USB memory that ended eight months ago, in the folder the GUI's store writes.
            DateTime end = DateTime.Now.AddMonths(-8);
            string id = Guid.NewGuid().ToString(), at = end.ToString("s");
            string folder = Path.Combine(f.Dir, "D:\\", "Data", "P-2402\\");
            Directory.CreateDirectory(folder);
            File.WriteAllText(Path.Combine(folder, id + ".xml"), "<?xml version=\"1.0\" encoding=\"utf-8\"?><Rennodex version=\"1.0\" xmlns=\"" +
                "http://www.schemas-current.example/XMLSchema/2012/PatientData.xsd\"><Admission final=\"Yes\"><UniqueID>" + id + "</UniqueID><Machine>M1</Machine>" +
                "<AdmissionDate>" + at + "</AdmissionDate><AdmissionEndDate>" + at + "</AdmissionEndDate><AdmissionNote /><Patient><PatientID>P-2402</PatientID>" +
                "<FirstName>Ar</FirstName><LastName>Kiv</LastName></Patient></Admission></Rennodex>");
            Register("P-2403", "Au", "To"); // the actions screen opens with a patient registered
            FormDatabase db = OpenDatabase("rbtnAutoMedia", "USB");
            var usb = Field<ListBox>(db, "listBoxSoundSDPatients");
            Assert.True(SpinWait.SpinUntil(() => f.Ui(() => usb.Items.Cast<object>().Any(p => p.ToString().Contains("P-2402"))), 30000));
            f.Answers.Enqueue(DialogResult.Yes); // "Archive the patients of ... ?"; the report that follows is closed
            f.Ui(() => db.btnArchive.DoClick());
            Assert.True(File.Exists(Path.Combine(f.Dir, "D:\\", "Archive", end.Year.ToString(), "P-2402", id + ".xml")));
        }

        [Fact]
        public void PrintAllPrintsOnTheDefaultPrinter()
        {
            // The host's default printer: CUPS with cups-pdf, which writes each job to ~/PDF.
            string pdf = Path.Combine(Environment.GetEnvironmentVariable("HOME"), "PDF");
            Func<int> printed = () => Directory.Exists(pdf) ? Directory.GetFiles(pdf, "*.pdf").Length : 0;
            int before = printed();
            Register("P-2404", "Pr", "Int");
            f.Gui.CLIAIsActive = CLIAIsActive.No;
            f.Answers.Enqueue(DialogResult.Yes); // "Do you really want to print?"
            f.Ui(() =>
            {
                Field<ColoredButton>(f.Gui.formGraphs, "coloredButtonPrintAll").DoClick();
                Field<CheckBox>(f.Gui.formGraphs.formPrint, "cbAsCSVFile").Checked = false;
                Field<ColoredButton>(f.Gui.formGraphs.formPrint, "coloredButtonPrint").DoClick();
            });
            Assert.True(SpinWait.SpinUntil(() => printed() > before, 30000));
        }
    }
}
