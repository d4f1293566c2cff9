/*
 * Runs user jobs on the GUI over the real core through the shared UserGUI fixture. These include
 * registering patients, storing and printing to the USB memory, measuring a vial sample and
 * importing results, plus the status list, reagent positions, needle, batch, vial and date
 * screens. Every GUI step runs on the GUI thread through f.Ui, which also returns values; controls
 * are reached by designer name with Field, and non-public handlers run with Call. Questions the
 * GUI asks are answered from f.Answers, queued before the step that asks. The GUI, core and static
 * settings are shared, so tests use distinct patient IDs and vial places and set back, in finally,
 * what they change.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using MILEDEX.Common.GUI;
using MILEDEX.RunInformation;
using MILEDEX.UserGUI;
using MILEDEX.WinCEControls;
using Xunit;
using static MILEDEX.Tests.UserGUI.UserGuiFixture;

namespace MILEDEX.Tests.UserGUI
{
    /// <summary>The user GUI's jobs, done as the user does them, on the real core.</summary>
    [Collection("UserGUI")]
    public class UserGuiTests
    {
        private readonly UserGuiFixture f;
        public UserGuiTests(UserGuiFixture fixture) { f = fixture; }

        /// <summary>
        /// Fills a new patient on the patient screen as the user does and returns the status
        /// DoChangeDialog reports, all in one f.Ui call.
        /// </summary>
        private FormPatient.ChangeDialogStatus Register(string id, string first, string last)
        {
            return f.Ui(() =>
            {
                f.Gui.DoShow(DialogForm.DialogFormPatient);
                f.Gui.formPatient.coloredButtonNewPatient.DoClick();
                f.Gui.formPatient.textBoxIDNumber.Text = id;
                f.Gui.formPatient.textBoxFirstName.Text = first;
                f.Gui.formPatient.textBoxLastName.Text = last;
                return f.Gui.formPatient.DoChangeDialog();
            });
        }

        /// <summary>
        /// A patient counts as admitted when the GUI finds an admission for the ID.
        /// </summary>
        private bool Admitted(string id) => f.Ui(() => f.Gui.GetAdmissionFromPatientID(id) != null);

        [Fact]
        public void ARegisteredPatientIsAdmitted()
        {
            Assert.Equal(FormPatient.ChangeDialogStatus.AtLeastOnePatientRegistered, Register("P-1001", "Anna", "Berg"));
            Assert.True(Admitted("P-1001"));
        }

        [Fact]
        public void AnEmptyPatientIdIsRefused()
        {
            Register("", "No", "Id"); // the status also counts the other tests' patients
            Assert.False(Admitted(""));
        }

        [Fact]
        public void TheSavedPatientsAreReadBackAtTheNextStart()
        {
            Register("P-1010", "Ib", "Falk"); // saves C:\PELNOVIK\LastSettings.xml
            // The saved IDs and printout time are copied, then the in-memory ones are blanked, so
            // equal values after ReadSettings can only come from the file.
            var saved = FormPatient.LastSettings.Position.Select(p => p.PatientID).ToArray();
            DateTime printout = FormPatient.LastSettings.LastPrintoutTime;
            foreach (var p in FormPatient.LastSettings.Position) p.PatientID = "";
            FormPatient.LastSettings.LastPrintoutTime = DateTime.MinValue;
            f.Ui(() => f.Gui.formPatient.ReadSettings(false)); // as the form's start reads them
            Assert.Contains("P-1010", saved);
            // Compared in order, so every position must get back the same ID it had.
            Assert.Equal(saved, FormPatient.LastSettings.Position.Select(p => p.PatientID));
            Assert.Equal(printout, FormPatient.LastSettings.LastPrintoutTime);
        }

        [Fact]
        public void AnEventIsStoredForThePatient()
        {
            Register("P-1002", "Bo", "Ek");
            f.Ui(() =>
            {
                Call(f.Gui.formGraphs, "OpenEventDlg", new object[] { null });
                FormEvents events = f.Gui.formGraphs.frmEvents;
                Call(events, "btnNew_Click", null, EventArgs.Empty);
                Field<TextBox>(events, "tboxText").Text = "Catheter flushed";
                events.DoOkClick();
            });
            var series = f.Ui(() => f.Gui.theIViewController.GetEventSeries(new MILEDEX.SeriesBase.PatientIdentifier("P-1002")));
            Assert.Contains(series.theEventPoints.Cast<MILEDEX.SeriesBase.EventPoint>(), p => p.EventText == "Catheter flushed");
        }

        [Fact]
        public void ChangedParametersAreSavedOnReturn()
        {
            string file = Path.Combine(f.Dir, "C:\\PELNOVIK", "RennodexParameters.xml");
            Func<DialogResult, bool> changeAndReturn = answer =>
            {
                DialogResult stale;
                // Emptied first, so the only queued answer is the one for this step's question.
                while (f.Answers.TryDequeue(out stale)) { } // answers queued by earlier steps for questions that did not come
                f.Answers.Enqueue(answer); // "Save before continue?"
                return f.Ui(() =>
                {
                    f.Gui.DoShow(DialogForm.DialogFormRennodexParameters);
                    var box = Field<CheckBox>(f.Gui.formRennodexParameters, "checkBoxSound");
                    // Flipping CheckState toggles the setting either way: from false to true, or
                    // from true to false.
                    box.CheckState = box.Checked ? CheckState.Unchecked : CheckState.Checked; // a change, so Return asks (setting Checked raised no CheckStateChanged here)
                    Field<ColoredButton>(f.Gui.formRennodexParameters, "coloredButtonReturn").DoClick();
                    return RennodexParameters.Sound;
                });
            };
            // bool.ToString gives "True" or "False", so an answered Yes must leave, for example,
            // <Sound>True</Sound> in the file when Sound became true.
            bool sound = changeAndReturn(DialogResult.Yes);
            Assert.Contains("<Sound>" + sound + "</Sound>", File.ReadAllText(file));
            // Answered No, the change is dropped.
            Assert.Equal(sound, changeAndReturn(DialogResult.No));
            Assert.Contains("<Sound>" + sound + "</Sound>", File.ReadAllText(file));
        }

        [Fact]
        public void APatientIsStoredToTheUsbMemory()
        {
            Register("P-1003", "Cy", "Lund");
            Thread.Sleep(1000);
            f.Ui(() =>
            {
                f.Gui.formActions.DoOpenDatabase();
                var list = Field<ListBox>(f.Gui.formDatabase, "listBoxPatients");
                // FindIndex gives -1 when P-1003 is not listed, which leaves no patient selected.
                list.SelectedIndex = list.Items.Cast<object>().ToList().FindIndex(p => p.ToString().Contains("P-1003"));
                f.Gui.CLIAIsActive = CLIAIsActive.No;
                f.Gui.formDatabase.DoStorePatientDataToExternalMedia();
            });
            // The store must write at least one .xml file into the patient's folder under Data.
            Assert.NotEmpty(Directory.GetFiles(Path.Combine(f.Dir, "D:\\", "Data", "P-1003\\"), "*.xml"));
        }

        [Fact]
        public void PrintingAsCsvWritesTheFileToTheUsbMemory()
        {
            Register("P-1004", "Di", "Holm");
            Thread.Sleep(1000);
            // Queued before the click that asks the question.
            f.Answers.Enqueue(DialogResult.Yes); // "Do you really want to print?"
            f.Ui(() =>
            {
                Field<ColoredButton>(f.Gui.formGraphs, "coloredButtonPrintAll").DoClick();
                Field<CheckBox>(f.Gui.formGraphs.formPrint, "cbAsCSVFile").Checked = true;
                Field<ColoredButton>(f.Gui.formGraphs.formPrint, "coloredButtonPrint").DoClick();
            });
            // Single throws unless exactly one CSV file for P-1004 exists anywhere under AlleLia.
            string csv = Directory.GetFiles(Path.Combine(f.Dir, "D:\\", "AlleLia"), "*P-1004.csv", SearchOption.AllDirectories).Single();
            Assert.Contains("Patient ID: P-1004,Patient: Di Holm", File.ReadAllText(csv));
        }

        [Fact]
        public void AVialSampleIsAnalysedAndShownOnTheGraph()
        {
            // Behind the cassette code check: the glucose reagent and the calibrator placed through the controller,
            // as the cassette screen's accepted code places them (no code is made); the core calibrates in real time.
            var c = f.Gui.theIViewController;
            c.UpdateBottlePosition(1, new MILEDEX.ViewLibrary.DataClasses.BottleInfo_ReagentComposite { SolutionIDCode = "GlucoseReagentComposite", analyteCode = "Glucose" });
            c.UpdateBottlePosition(6, new MILEDEX.ViewLibrary.DataClasses.BottleInfo_Calibrator { SolutionIDCode = "Calibrator1" });
            c.Recalibrate("Glucose");
            // The calibration status is polled for up to 720000 ms (12 minutes) until Glucose
            // reports valid; the out value is discarded.
            Assert.True(SpinWait.SpinUntil(() => c.GetCalibrationStatus(out _).Cast<MILEDEX.ViewLibrary.CalibrationStatus>()
                .Any(s => s.AnalyteCode == "Glucose" && s.Status == MILEDEX.ViewLibrary.CalibrationStatus.CalibrationState.valid), 720000));
            f.Gui.CLIAIsActive = CLIAIsActive.No;
            f.Ui(() =>
            {
                // A patient with catheter I on vial 1, then Analyze on the graphs screen, which opens the vial rack.
                f.Gui.DoShow(DialogForm.DialogFormPatient);
                f.Gui.formPatient.coloredButtonNewPatient.DoClick();
                f.Gui.formPatient.textBoxIDNumber.Text = "P-1009";
                f.Gui.formPatient.textBoxFirstName.Text = "Ha";
                f.Gui.formPatient.textBoxLastName.Text = "Berg";
                var catheter = Field<ComboBox>(f.Gui.formPatient, "comboBoxCatheter1Position");
                catheter.SelectedItem = "-"; // the row may still show the previous patient's catheter
                catheter.SelectedItem = "I";
                // Leaving the patient screen for the graphs screen, the same way the batch test
                // goes to the actions screen.
                f.Gui.formStatus.GotoDialog(DialogForm.DialogFormPatient, DialogForm.DialogFormGraphs);
                Field<ColoredButton>(f.Gui.formGraphs, "coloredButtonAnalyze").DoClick();
            });
            // Waits up to a minute for the vial screen to report the rack out before a vial is
            // placed.
            Assert.True(SpinWait.SpinUntil(() => f.Ui(() => f.Gui.formGraphs.formForscusVials.VialRackIsOut), 60000));
            File.WriteAllText(Path.Combine(f.Dir, "board.in"), "vials 1000000000000000\n"); // the operator puts the sample in place 1
            Assert.True(SpinWait.SpinUntil(() => f.Ui(() => f.Gui.formStatus.GetVialStatus(1)) == VialStatusEnum.Vial, 30000));
            f.Ui(() => f.Gui.formGraphs.formForscusVials.coloredButtonClose.DoClick());
            MILEDEX.SeriesBase.Series graph = null;
            // The combos are set again on every poll, and the test waits up to 300000 ms (5
            // minutes) for the first graph to hold a point.
            Assert.True(SpinWait.SpinUntil(() => f.Ui(() =>
            {
                Field<ComboBox>(f.Gui.formGraphs, "comboBoxAnalyteGraph1").SelectedItem = "Glucose";
                Field<ComboBox>(f.Gui.formGraphs, "comboBoxCatheterGraph1").SelectedItem = "I";
                graph = Field<CEGraphics>(f.Gui.formGraphs, "ceGraphics1").theXYSeries.theSeries;
                return graph != null && graph.theXYPoints.Count > 0;
            }), 300000));
            // Half of 5.55 mM is 2.775 mM, which lies inside the accepted 2.0 to 3.5 range.
            Assert.InRange(((MILEDEX.SeriesBase.XYPoint)graph.theXYPoints[0]).Concentration, 2.0, 3.5); // the vials hold half the calibrator's 5.55 mM
        }

        [Fact]
        public void TheBatchScreenOffersTheFreeVialPlaces()
        {
            f.Gui.CLIAIsActive = CLIAIsActive.No;
            var batch = f.Ui(() =>
            {
                // A patient with catheter I on vial 2 (vial 1 is the vial test's), then New batch on the actions screen.
                f.Gui.DoShow(DialogForm.DialogFormPatient);
                f.Gui.formPatient.coloredButtonNewPatient.DoClick();
                f.Gui.formPatient.textBoxIDNumber.Text = "P-1013";
                var catheter = Field<ComboBox>(f.Gui.formPatient, "comboBoxCatheter2Position");
                catheter.SelectedItem = "-"; // the row may still show the previous patient's catheter
                catheter.SelectedItem = "I";
                f.Gui.formStatus.GotoDialog(DialogForm.DialogFormPatient, DialogForm.DialogFormActions);
                f.Gui.formActions.DoBatchAnalysis();
                return f.Gui.formActions.theNewBatchForm;
            });
            try
            {
                // Place 2 is taken by this patient's catheter, so it is hidden; place 4 is free,
                // so it is offered.
                Assert.False(f.Ui(() => Field<VialStatus>(batch, "vialStatus2").Visible));
                Assert.True(f.Ui(() => Field<VialStatus>(batch, "vialStatus4").Visible));
                // Its Vials out: a vial put in the free place 4 shows on the batch screen.
                f.Gui.DispatchInfo(new RackHolderRI { Code = 2, Ejected = true });
                f.Gui.DispatchInfo(new MDVialPositionRI { Position = 4, IsEmpty = false });
                Assert.NotEqual(VialStatusEnum.Empty, f.Ui(() => Field<VialStatus>(batch, "vialStatus4").Status));
            }
            finally
            {
                // The rack goes back in and the batch screen is cancelled even on failure, so
                // later tests do not find either one left over.
                f.Gui.DispatchInfo(new RackHolderRI { Code = 2, Ejected = false });
                f.Ui(() => Call(batch, "btnCancel_Click", null, EventArgs.Empty));
            }
        }

        [Fact]
        public void AnImportedResultIsAPointOnTheTrendGraph()
        {
            // An admission on the USB memory, named by its UniqueID as the GUI's store writes it.
            string folder = Path.Combine(f.Dir, "D:\\", "Data", "P-1006\\"), id = Guid.NewGuid().ToString();
            Directory.CreateDirectory(folder);
            File.WriteAllText(Path.Combine(folder, id + ".xml"), "<?xml version=\"1.0\" encoding=\"utf-8\"?><Rennodex version=\"1.0\" xmlns=\"" +
                "http://www.schemas-current.example/XMLSchema/2012/PatientData.xsd\"><Admission final=\"Yes\"><UniqueID>" + id + "</UniqueID><Machine>M1</Machine>" +
                "<AdmissionDate>2026-03-01T08:00:00</AdmissionDate><AdmissionEndDate>2026-03-01T12:00:00</AdmissionEndDate><AdmissionNote /><Patient><PatientID>P-1006</PatientID>" +
                "<FirstName>Fa</FirstName><LastName>Lind</LastName></Patient><Recording Unit=\"mM\"><CatheterLocation>I</CatheterLocation><AnalyteCode>Lactate</AnalyteCode>" +
                "<Start>2026-03-01T08:00:00</Start><Measurement><TimeStamp>2026-03-01T09:00:00</TimeStamp><Concentration>2.5</Concentration><AttemptNo>1</AttemptNo>" +
                "<Status>OK</Status></Measurement></Recording></Admission></Rennodex>");
            f.Gui.CLIAIsActive = CLIAIsActive.No;
            Register("P-1007", "Ge", "Nord"); // the actions screen, and from it the database, opens with a patient registered
            f.Ui(() =>
            {
                f.Gui.formStatus.GotoDialog(DialogForm.DialogFormPatient, DialogForm.DialogFormActions);
                f.Gui.formActions.DoOpenDatabase();
            });
            ListBox usb = f.Ui(() => Field<ListBox>(f.Gui.formDatabase, "listBoxSoundSDPatients")), local = f.Ui(() => Field<ListBox>(f.Gui.formDatabase, "listBoxPatients"));
            // Returns -1 until P-1006 appears in the given list; the items are read on the GUI
            // thread.
            Func<ListBox, int> find = l => f.Ui(() => l.Items.Cast<object>().ToList().FindIndex(p => p.ToString().Contains("P-1006")));
            Assert.True(SpinWait.SpinUntil(() => find(usb) >= 0, 60000));
            f.Ui(() =>
            {
                usb.SelectedIndex = find(usb);
                Field<ColoredButton>(f.Gui.formDatabase, "coloredButtonLoadPatient").DoClick();
            });
            // Loading copies the admission into the local list; the test waits up to 20 seconds
            // for it.
            Assert.True(SpinWait.SpinUntil(() => find(local) >= 0, 20000));
            f.Answers.Enqueue(DialogResult.Yes); // "Show the patient ... on position ...?"
            var graph = f.Ui(() =>
            {
                local.SelectedIndex = find(local);
                Field<ColoredButton>(f.Gui.formDatabase, "coloredButtonShow").DoClick();
                Assert.Contains("P-1006", f.Gui.formGraphs.cboxGraphPatients.SelectedItem.ToString());
                // The user picks Lactate at catheter I on the first graph.
                Field<ComboBox>(f.Gui.formGraphs, "comboBoxAnalyteGraph1").SelectedItem = "Lactate";
                Field<ComboBox>(f.Gui.formGraphs, "comboBoxCatheterGraph1").SelectedItem = "I";
                return Field<CEGraphics>(f.Gui.formGraphs, "ceGraphics1").theXYSeries.theSeries;
            });
            // 2.5 is the single Concentration written in the imported file.
            Assert.Contains(graph.theXYPoints.Cast<MILEDEX.SeriesBase.XYPoint>(), p => p.Concentration == 2.5);
        }

        [Fact]
        public void AnErrorOfTheCoreReachesTheServiceLog()
        {
            // Called directly, outside f.Ui.
            f.Gui.Error(new MILEDEX.RennodexErrors.WasteContainerFullError());
            Assert.Contains(f.Gui.theIViewController.GetServiceLog(), l => l.Contains("Waste container is full"));
        }

        [Fact]
        public void AFullStatusListTakesTheNewestLineAgain()
        {
            var messages = f.Gui.formStatusMessages;
            var list = f.Ui(() => Field<ListBox>(messages, "listBoxStatusMessage"));
            // The private counter is read by reflection so that finally can restore it after the
            // test sets it to 0.
            var modal = typeof(FormStatusMessages).GetField("_ModalDialogCounter", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
            object wasModal = modal.GetValue(messages);
            try
            {
                f.Ui(() =>
                {
                    modal.SetValue(messages, 0);
                    list.Items.Clear();
                    for (int i = 0; i <= 200; i++)
                        list.Items.Add(new RunInfoListBox(i, "Info" + i, true, "Line " + i));
                    // The newest line once more: the full list shows, the line is not added twice.
                    messages.AddToList(new RunInfoListBox(200, "Info200", true, "Line 200"));
                    messages.DoShow();
                });
                Assert.Equal(201, f.Ui(() => list.Items.Count));
            }
            finally
            {
                f.Ui(() =>
                {
                    list.Items.Clear();
                    modal.SetValue(messages, wasModal);
                    messages.Hide();
                    // The status form is enabled again, since the GUI is shared with later tests.
                    f.Gui.FormStatusEnable(true);
                });
            }
        }

        [Fact]
        public void TheDefaultReagentPositionsAreReadBackPastAnEmptySlot()
        {
            // The array is cloned, so finally can restore the contents even if an assertion fails.
            string[] saved = (string[])DefaultReagentPositions.Content.Clone();
            string dir = Path.Combine(f.Dir, "reagents");
            Directory.CreateDirectory(dir);
            try
            {
                f.Ui(() =>
                {
                    // Written with place 2 empty; then places 2 and 7 are changed in memory.
                    // Reading must set 2 back to "" and 7 back to its saved value, so the read
                    // goes on past the empty slot.
                    DefaultReagentPositions.Content[2] = ""; // an emptied place
                    Assert.True(DefaultReagentPositions.WriteXML(dir));
                    DefaultReagentPositions.Content[2] = DefaultReagentPositions.Content[7] = "Urea";
                    Assert.True(DefaultReagentPositions.ReadXML(dir));
                });
                Assert.Equal("", DefaultReagentPositions.Content[2]);
                Assert.Equal(saved[7], DefaultReagentPositions.Content[7]);
            }
            finally
            {
                // CopyTo writes back into the same static array object.
                saved.CopyTo(DefaultReagentPositions.Content, 0);
            }
        }

        [Fact]
        public void TheNeedleScreenFollowsTheRacks()
        {
            f.Ui(() => Field<ColoredButton>(f.Gui.formActions, "coloredButtonNeedleOpen").DoClick());
            var done = f.Ui(() => Field<ColoredButton>(f.Gui.formActions.theChangeNeedleForm, "coloredButtonDone"));
            // ChangeNeedleRI(false) must enable Done; ChangeNeedleRI(true) must close the needle
            // screen, leaving theChangeNeedleForm null.
            f.Gui.DispatchInfo(new ChangeNeedleRI(false));
            Assert.True(f.Ui(() => done.Enabled));
            f.Gui.DispatchInfo(new ChangeNeedleRI(true));
            Assert.Null(f.Ui(() => f.Gui.formActions.theChangeNeedleForm));
        }

        [Fact]
        public void TheVialScreenShowsAnInsertedVial()
        {
            Register("P-1005", "Ed", "Sand");
            f.Ui(() =>
            {
                f.Gui.CLIAIsActive = CLIAIsActive.No;
                f.Gui.DoShow(DialogForm.DialogFormGraphs);
                Field<ColoredButton>(f.Gui.formGraphs, "coloredButtonAnalyze").DoClick();
                f.Gui.formGraphs.formForscusVials.DoShow(f.Gui.formPatient.GetCurrentPatientPosition());
            });
            // The rack is reported out, then a vial in place 3; the rack is reported in again at
            // the end.
            f.Gui.DispatchInfo(new RackHolderRI { Code = 2, Ejected = true });
            f.Gui.DispatchInfo(new MDVialPositionRI { Position = 3, IsEmpty = false });
            Assert.True(f.Ui(() => f.Gui.formGraphs.formForscusVials.VialRackIsOut));
            Assert.NotEqual(VialStatusEnum.Empty, f.Ui(() => f.Gui.formStatus.GetVialStatus(3)));
            f.Gui.DispatchInfo(new RackHolderRI { Code = 2, Ejected = false });
        }

        [Fact]
        public void NoServiceCodePassesWhileAnAccessCodeIsNeeded()
        {
            var question = f.Ui(() => Field<FormQuestion>(f.Gui.formActions, "formQuestion"));
            question.AccessCodeNeeded = true;
            // Retry means the service code was not accepted.
            Assert.Equal(DialogResult.Retry, question.ServiceCodeHandler("SERVICE"));
        }

        [Fact]
        public void TheDateAndTimeAreSet()
        {
            // The clock is set to the time it already shows (this machine's clock is everyone's);
            // the screen closes only when the system took the time, else it shows the error.
            bool open = f.Ui(() =>
            {
                f.Gui.DoShow(DialogForm.DialogFormDateTime);
                // The current time is passed to the non-public SetDateTime.
                Call(f.Gui.formDateTime, "SetDateTime", DateTime.Now);
                return f.Gui.formDateTime.Visible;
            });
            Assert.False(open);
        }
    }
}
