using System;
using System.Collections;
using System.IO;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using MILEDEX.Common;
using MILEDEX.Common.GUI;
using MILEDEX.RunInformation;
using MILEDEX.ViewLibrary.DataClasses;
using MILEDEX.ViewLibrary.Enumerations;
using MILEDEX.WinCEControls;
using Xunit;
using FontSize = MILEDEX.Printer.XE_50.PrintCommands.FontSize;
using GuiPrinter = MILEDEX.Common.GUI.Printer;

namespace MILEDEX.Tests.CommonGUI
{
    /// <summary>
    /// The service GUI's start (022 Model_ServiceGUI): status bar, then CommonGui, in a scratch
    /// working folder holding the device folder C:\PELNOVIK and the printer setting.
    /// </summary>
    public class CommonGuiFixture : IDisposable
    {
        public readonly string Dir = Path.Combine(Path.GetTempPath(), "t024_" + Guid.NewGuid().ToString("N"));
        public readonly string OldDir = Environment.CurrentDirectory;
        public readonly ControllerDouble Core = new ControllerDouble();

        public CommonGuiFixture()
        {
            Directory.CreateDirectory(Path.Combine(Dir, "C:\\PELNOVIK"));
            File.WriteAllText(Path.Combine(Dir, "C:\\PELNOVIK\\XE50.ini"), "[Ports]\nCOM2=" + Path.Combine(Dir, "printer.out") + "\n");
            Environment.CurrentDirectory = Dir;
            Core.Answers["GetCatheterLocations"] = a => new string[] { "Liver", "Brain" };
            Core.Answers["GetAllAnalyteCodes"] = a => new string[] { "Glucose", "Lactate", "Urea" };
            Core.Answers["GetUnits"] = a => new string[] { "mM", "µM" };
            Core.Answers["GetDisplayUnitForAnalyte"] = a => "mM";
            Core.Answers["GetConversionFactor"] = a => (string)a[0] == (string)a[1] ? 1.0 : (string)a[0] == "µM" ? 0.001 : 1000.0;
            Core.Answers["GetUsageFilter"] = a => UsageFilter.NonEuropean;
            Core.Answers["GetHardware"] = a => new Hardware { MachineVersion = MachineHardwareEnum.FORSCUS, NoOfVials = 16 };
            Core.Answers["GetCalibrationStatus"] = a => new ArrayList();
            new FormStatusBar(Core.Controller, 8, 16);
            CommonGui.GetUniqueInstance(Core.Controller);
        }

        public void Dispose()
        {
            Environment.CurrentDirectory = OldDir;
            try { Directory.Delete(Dir, true); } catch { }
        }
    }

    [CollectionDefinition("CommonGUI")]
    public class CommonGuiCollection : ICollectionFixture<CommonGuiFixture> { }

    [Collection("CommonGUI")]
    public class CommonGuiTests
    {
        private readonly CommonGuiFixture fx;
        public CommonGuiTests(CommonGuiFixture fixture) { fx = fixture; }

        private static T Field<T>(object o, string name)
        {
            return (T)o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
        }

        // Changing the reagent cassette: the screen reads the typed code and refuses one that
        // does not decode; Return stays hidden. (No valid code is made here: the expiry check stays.)
        [Fact]
        public void CassetteScreenRefusesAWrongCode()
        {
            RennodexParameters.UseCassetteCode = true;
            FormCassetteCode form = new FormCassetteCode(fx.Core.Controller, false);
            form.Activate(true);
            form.DisplayRunInfo(new RackHolderRI { Code = 1, Ejected = true });
            form.Setup(true);
            Field<TextBox>(form, "textBoxReagentCassetteCode1").Text = "ABC";
            Field<TextBox>(form, "textBoxReagentCassetteCode2").Text = "DEF";
            Field<TextBox>(form, "textBoxReagentCassetteCode3").Text = "GHJ";
            Assert.Equal("ABCDEFGHJ", form.CassetteCode);
            Assert.True(Field<Control>(form, "transparentLabelCodeError").Visible);
            Assert.False(Field<Control>(form, "coloredButtonReturn").Visible);
            Assert.Contains("OpenReagentRack()", fx.Core.Calls);
            form.Hide();
        }

        // The parameters form saves the settings to the device file and reading it back restores
        // them, the export protocol included.
        [Fact]
        public void ParametersFormSavesAndLoadsItsXml()
        {
            FormRennodexParameters form = FormRennodexParameters.GetUniqueInstance(fx.Core.Controller);
            RennodexParameters.RemoteLogHost = "10.1.2.3";
            RennodexParameters.TimeScale = XIntervalEnum.hours6;
            RennodexParameters.Protocol = ExportProtocolEnum.ASTM;
            form.SaveXML(XMLSource.SMC);
            Assert.True(File.Exists("C:\\PELNOVIK/RennodexParameters.xml"));
            RennodexParameters.RemoteLogHost = "";
            RennodexParameters.TimeScale = XIntervalEnum.hours24;
            RennodexParameters.Protocol = ExportProtocolEnum.XML;
            RennodexParameters.ReadXML(XMLSource.SMC);
            Assert.Equal("10.1.2.3", RennodexParameters.RemoteLogHost);
            Assert.Equal(XIntervalEnum.hours6, RennodexParameters.TimeScale);
            Assert.Equal(ExportProtocolEnum.ASTM, RennodexParameters.Protocol);
        }

        // New catheters get each analyte's default scale in the display unit (Urea: 25 mM).
        [Fact]
        public void NewCathetersScaleUreaInMillimolar()
        {
            RennodexParameters.NewCatheters(new string[] { "Liver" });
            Assert.Equal(25.0, RennodexParameters.parameterCatheter[Array.IndexOf(Analytes.Name, "Urea"), 0].YScaleMax, 6);
        }

        // Aliases are saved to and loaded from the device folder, the patient list alias included.
        [Fact]
        public void AliasesSaveAndLoad()
        {
            AliasStrings.PatientAliasString = "Subject";
            AliasStrings.PatientListString = "Subjects";
            AliasStrings.Use = true;
            Assert.True(AliasStrings.WriteXML(XMLSource.SMC));
            AliasStrings.SetToDefaults();
            AliasStrings.Use = false;
            Assert.True(AliasStrings.ReadXML(XMLSource.SMC));
            Assert.Equal("Subject", AliasStrings.PatientAliasString);
            Assert.Equal("Subjects", AliasStrings.PatientListString);
            Assert.True(AliasStrings.Use);
        }

        // A save that can't be written reports failure.
        [Fact]
        public void AliasSaveToAMissingStickFails()
        {
            CommonConstants.USB_STORE = Path.Combine(fx.Dir, "NoStick");
            Assert.False(AliasStrings.WriteXML(XMLSource.USB));
        }

        // Printing goes to the line the setting names: font command, then lines broken at the
        // paper width (32 characters).
        [Fact]
        public void PrinterWritesFontAndWrappedLines()
        {
            GuiPrinter.SelectFont(FontSize.Normal);
            GuiPrinter.PrintLine("Calibration of glucose reagent cassette done today");
            string output;
            using (StreamReader r = new StreamReader(new FileStream(Path.Combine(fx.Dir, "printer.out"), FileMode.Open, FileAccess.Read, FileShare.ReadWrite), Encoding.GetEncoding(850)))
                output = r.ReadToEnd();
            Assert.Equal("\u001b!\0Calibration of glucose reagent\ncassette done today\n", output);
        }
    }
}
