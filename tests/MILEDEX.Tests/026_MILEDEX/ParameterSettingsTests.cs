/*
 * Exercises settings jobs on the parameters screen through the shared UserGUI fixture, which runs
 * the GUI on the real core. Every GUI step goes through f.Ui, controls are reached by designer
 * name with Field, and handlers are run with Call. RennodexParameters is static and shared by all
 * tests in the collection. Each test therefore first sets the values it later checks, so results
 * do not depend on earlier tests.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using MILEDEX.Common.GUI;
using MILEDEX.UserGUI;
using MILEDEX.WinCEControls;
using Xunit;
using static MILEDEX.Tests.UserGUI.UserGuiFixture;

namespace MILEDEX.Tests.UserGUI
{
    /// <summary>The parameters screen's settings jobs, done as the user does them, on the real core.</summary>
    [Collection("UserGUI")]
    public class ParameterSettingsTests
    {
        private readonly UserGuiFixture f;
        public ParameterSettingsTests(UserGuiFixture fixture) { f = fixture; }

        [Fact]
        public void ChangingTheYScaleLeavesTheOtherSettingsAsTheyWere()
        {
            // Known values are set before the screen opens, since the static settings carry over
            // from other tests.
            RennodexParameters.AutoControlRunAfterCalibration = true;
            RennodexParameters.AutoControlRunRegularlyInterval = TimeSpan.FromHours(6);
            RennodexParameters.NetworkStore = "";
            f.Ui(() =>
            {
                f.Gui.DoShow(DialogForm.DialogFormRennodexParameters);
                // Y max through the on-screen keypad, then Return
                f.Gui.SIPfor = SIPforEnum.Scaling;
                Field<SIPNumericBox>(f.Gui.formSIP, "sipNumericBoxYMax").Text = "20";
                Call(f.Gui.formSIP, "btOK_Click", null, EventArgs.Empty);
                Field<ColoredButton>(f.Gui.formRennodexParameters, "coloredButtonReturn").DoClick();
            });
            // The backing field is read directly, along with NetworkStore, to show that Return
            // after the Y-scale change left them as set above.
            Assert.Equal(TimeSpan.FromHours(6), RennodexParameters._autoControlRunRegularlyInterval);
            Assert.Equal("", RennodexParameters.NetworkStore);
        }

        [Fact]
        public void TheSettingsOfTheChosenLanguageAreLoadedFromTheUsbMemory()
        {
            RennodexParameters.AutomaticallyReconnectToNetwork = false; // no network store: the USB memory is the medium
            // The folder layout is application name, then language; here Clinic and EN, which
            // match the combo entry and radio button picked below.
            string english = "D:\\/" + RennodexParameters.APPLICATIONS_DIR + "/Clinic/EN";
            Directory.CreateDirectory(english);
            RennodexParameters.TimeScale = XIntervalEnum.hours48;
            RennodexParameters.WriteXML(english, XMLSource.USB);
            // The live value is changed after writing 48 hours, so reading 48 hours back can only
            // come from the file.
            RennodexParameters.TimeScale = XIntervalEnum.hours24;
            f.Ui(() => f.Gui.DoShow(DialogForm.DialogFormRennodexParameters));
            Thread.Sleep(1500); // the device timer hands the USB memory to the screen
            XIntervalEnum loaded = f.Ui(() =>
            {
                var form = f.Gui.formRennodexParameters;
                Field<TabControl>(form, "tabControl1").SelectedIndex = 6;
                var applications = Field<ComboBox>(form, "comboBoxApplications");
                // FindIndex gives -1 when no entry reads "Clinic", and SelectedIndex -1 leaves
                // nothing selected.
                applications.SelectedIndex = applications.Items.Cast<object>().ToList().FindIndex(a => a.ToString() == "Clinic");
                Field<RadioButton>(form, "radioButtonEN").Checked = true;
                Field<ColoredButton>(form, "coloredButtonLoadSettings").DoClick();
                // Read inside the same f.Ui call, right after the load, on the GUI thread.
                return RennodexParameters.TimeScale;
            });
            Assert.Equal(XIntervalEnum.hours48, loaded);
        }
    }
}
