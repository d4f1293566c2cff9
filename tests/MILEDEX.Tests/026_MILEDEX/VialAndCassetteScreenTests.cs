/*
 * UI tests that drive the user GUI through the shared fixture, running every GUI step on the UI
 * thread through f.Ui. The first test checks that the vial screen comes to the front and is really
 * visible on each Analyze. The second checks that the cassette code screen refuses a wrong code
 * once cassette codes are switched on. The tests share one GUI through the "UserGUI" collection,
 * so whatever a test changes, such as the cassette code setting, it puts back in a finally block.
 */
using System;
using System.Drawing;
using System.IO;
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
    /// <summary>The vial screen on a second Analyze, and the cassette screen with cassette codes in use.</summary>
    [Collection("UserGUI")]
    public class VialAndCassetteScreenTests
    {
        /// <summary>
        /// The fixture is shared by the whole collection, so its GUI state carries over from one
        /// test to the next.
        /// </summary>
        private readonly UserGuiFixture f;
        public VialAndCassetteScreenTests(UserGuiFixture fixture) { f = fixture; }

        /// <summary>The colour on the screen at a control's point: what the user sees there.</summary>
        private static int Seen(Control c, Point at)
        {
            // Copies one screen pixel at the control's point into a 1x1 bitmap, so the result is
            // whatever window is on top there and not the control's BackColor. It must be called
            // on the UI thread, through f.Ui.
            using (Bitmap b = new Bitmap(1, 1))
            {
                using (Graphics g = Graphics.FromImage(b))
                    g.CopyFromScreen(c.PointToScreen(at), Point.Empty, new Size(1, 1));
                return b.GetPixel(0, 0).ToArgb();
            }
        }

        [Fact]
        public void TheVialScreenIsInFrontOnEachAnalyze()
        {
            f.Gui.CLIAIsActive = CLIAIsActive.No;
            f.Ui(() =>
            {
                // A patient to analyse for: the vial screen shows that patient's vials.
                f.Gui.DoShow(DialogForm.DialogFormPatient);
                f.Gui.formPatient.coloredButtonNewPatient.DoClick();
                f.Gui.formPatient.textBoxIDNumber.Text = "P-1011";
                f.Gui.formPatient.DoChangeDialog();
            });
            // The same vial form instance is used on both passes, so the second pass checks that a
            // form shown before comes to the front again.
            var vials = f.Ui(() => f.Gui.formGraphs.formForscusVials);
            for (int analyze = 1; analyze <= 2; analyze++)
            {
                f.Ui(() =>
                {
                    f.Gui.DoShow(DialogForm.DialogFormPatient);
                    f.Gui.formStatus.GotoDialog(DialogForm.DialogFormPatient, DialogForm.DialogFormGraphs);
                    Field<ColoredButton>(f.Gui.formGraphs, "coloredButtonAnalyze").DoClick();
                });
                // Waits up to 60 s for the rack to be out. The extra second gives the screen time
                // to paint before its pixel is read; otherwise Seen could catch a half-drawn
                // window.
                Assert.True(SpinWait.SpinUntil(() => f.Ui(() => vials.VialRackIsOut), 60000));
                Thread.Sleep(1000);
                // The vial screen's white patient list is seen, not the grey background window over it.
                Control patients = f.Ui(() => Field<Control>(vials, "cboxPatients"));
                // The sample point is 40 pixels in from the right edge at half the height, inside
                // the patient list, where white is expected and grey would mean another window
                // covers it.
                Assert.Equal(Color.White.ToArgb(), f.Ui(() => Seen(patients, new Point(patients.Width - 40, patients.Height / 2))));
                f.Ui(() => vials.coloredButtonClose.DoClick());
                // Waits until the rack is back in and the screen is hidden, so the next pass
                // starts from a closed screen.
                Assert.True(SpinWait.SpinUntil(() => f.Ui(() => !vials.VialRackIsOut && !vials.Visible), 60000));
            }
        }

        [Fact]
        public void WithCassetteCodesInUseAWrongCodeIsRefused()
        {
            // The setting in C:\PELNOVIK\RennodexParameters.xml, as the parameters screen saves it.
            string file = Path.Combine(f.Dir, "C:\\PELNOVIK", "RennodexParameters.xml");
            // Writing first makes sure the file exists with the current settings. The flag is then
            // switched in the text and read back in, the same path the parameters screen uses.
            // Replace changes nothing unless the file holds exactly that False element.
            f.Ui(() => RennodexParameters.WriteXML(XMLSource.SMC));
            // Written back as UTF-16, the encoding the file was saved in.
            File.WriteAllText(file, File.ReadAllText(file).Replace("<UseCassetteCode>False</UseCassetteCode>", "<UseCassetteCode>True</UseCassetteCode>"), System.Text.Encoding.Unicode); // as written: UTF-16
            f.Ui(() => RennodexParameters.ReadXML(XMLSource.SMC));
            var cassette = f.Ui(() => f.Gui.formCassetteCode);
            try
            {
                f.Ui(() =>
                {
                    f.Gui.DoShow(DialogForm.DialogFormActions);
                    f.Gui.formActions.coloredButtonReagentOpen.DoClick();
                });
                Assert.True(f.Ui(() => cassette.Visible && cassette.textBoxReagentCassetteCode1.Visible));
                // The reagent rack is out (as the core reports it): the code boxes take a code.
                f.Gui.DispatchInfo(new RackHolderRI { Code = 1, Ejected = true });
                var ok = f.Ui(() => Field<ColoredButton>(cassette, "coloredButtonReturn"));
                f.Ui(() =>
                {
                    Assert.True(cassette.textBoxReagentCassetteCode1.Enabled);
                    cassette.textBoxReagentCassetteCode1.Text = "ABC";
                    cassette.textBoxReagentCassetteCode2.Text = "DEF";
                    cassette.textBoxReagentCassetteCode3.Text = "GHJ";
                });
                // Three three-letter parts that make a wrong code keep the Return button disabled
                // and show the error label.
                Assert.False(f.Ui(() => ok.Enabled));
                Assert.Equal("Code not correct", f.Ui(() => Field<Label>(cassette, "labelCodeError").Text));
            }
            finally
            {
                // Puts the rack back in, clears the flag on the form and in the parameters,
                // empties the boxes, leaves the screen and saves the parameters with the flag off,
                // so later tests see the flag off again.
                f.Gui.DispatchInfo(new RackHolderRI { Code = 1, Ejected = false });
                RennodexParameters.UseCassetteCode = false;
                f.Ui(() =>
                {
                    cassette.textBoxReagentCassetteCode1.Text = cassette.textBoxReagentCassetteCode2.Text = cassette.textBoxReagentCassetteCode3.Text = "";
                    cassette.UseCassetteCode = false;
                    Field<ColoredButton>(cassette, "coloredButtonReturn").DoClick();
                    RennodexParameters.WriteXML(XMLSource.SMC);
                });
            }
        }
    }
}
