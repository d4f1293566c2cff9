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
            // The printer is a static that reads its port setting when made. One made earlier in the process (by
            // the user GUI, whose status handler Invokes on a window of a UI thread that may have ended) would
            // print elsewhere and, on a port it can't open, block in that Invoke: this group gets its own.
            GuiPrinter.thePrinter = new MILEDEX.Printer.XE_50.PrintCommands(2);
            Core.Answers["GetCatheterLocations"] = a => new string[] { "Liver", "Brain" };
            Core.Answers["GetAllAnalyteCodes"] = a => new string[] { "Glucose", "Lactate", "Urea" };
            Core.Answers["GetUnits"] = a => new string[] { "mM", "µM" };
            Core.Answers["GetDisplayUnitForAnalyte"] = a => "mM";
            Core.Answers["GetConversionFactor"] = a => (string)a[0] == (string)a[1] ? 1.0 : (string)a[0] == "µM" ? 0.001 : 1000.0;
            Core.Answers["GetUsageFilter"] = a => UsageFilter.NonEuropean;
            Core.Answers["GetHardware"] = a => new Hardware { MachineVersion = MachineHardwareEnum.FORSCUS, NoOfVials = 16, NoOfBottlePositions = 8 };
            Core.Answers["GetBottleInfo"] = a => new BottleInfo_No_Bottle();
            Core.Answers["GetCalibrationStatus"] = a => new ArrayList();
            new FormStatusBar(Core.Controller, 8, 16);
            CommonGui.GetUniqueInstance(Core.Controller);
        }

        private FormCassetteCode cassette;
        /// <summary>The one cassette screen (a singleton), with the reagent rack out.</summary>
        public FormCassetteCode Cassette
        {
            get
            {
                if (cassette == null)
                {
                    RennodexParameters.UseCassetteCode = true;
                    cassette = new FormCassetteCode(Core.Controller, false);
                    cassette.Activate(true);
                    cassette.DisplayRunInfo(new RackHolderRI { Code = 1, Ejected = true });
                }
                return cassette;
            }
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
            FormCassetteCode form = fx.Cassette;
            form.Setup(true);
            Field<TextBox>(form, "textBoxReagentCassetteCode1").Text = "ABC";
            Field<TextBox>(form, "textBoxReagentCassetteCode2").Text = "DEF";
            Field<TextBox>(form, "textBoxReagentCassetteCode3").Text = "GHJ";
            Assert.Equal("ABCDEFGHJ", form.CassetteCode);
            Assert.True(Field<Control>(form, "transparentLabelCodeError").Visible);
            Assert.False(Field<Control>(form, "coloredButtonReturn").Visible);
            Assert.Contains("OpenReagentRack()", fx.Core.Calls);
        }

        // Editing a reagent position: the chosen content and linearity go to the core and to
        // the status bar's indicator.
        [Fact]
        public void SelectBottlesSetsThePositionContent()
        {
            string[] options = { "NoBottle", "Glucose", "Lactate" };
            FormSelectBottles form = new FormSelectBottles(fx.Cassette, 3, "Position 3", 0, options, true, 0, false);
            Field<ListBox>(form, "listBoxBottles").SelectedIndex = 2;
            Field<CheckBox>(form, "cbPreClinical").Checked = true;
            form.btnOk.DoClick();
            Assert.Contains("UpdateBottlePosition(3,MILEDEX.ViewLibrary.DataClasses.BottleInfo_ReagentComposite)", fx.Core.Calls);
            Assert.Contains("SetLinearityInterval(Lactate,PreClinical)", fx.Core.Calls);
            Assert.Equal(EnumReagentType.Lactate, FormStatusBar.GetUniqueInstance().GetReagentVial(3).ReagentType);
        }

        // Choosing the analytes of a vial: an unchecked analyte comes back blocked.
        [Fact]
        public void SelectAnalytesBlocksUncheckedAnalytes()
        {
            ArrayList list = new ArrayList { new ReagentsSelected(1, true, "Glucose", "Glucose"), new ReagentsSelected(2, true, "Lactate", "Lactate") };
            FormSelectAnalytes form = new FormSelectAnalytes(null, 1, ref list, "Vial 1", false);
            Field<CheckBox>(form, "cbAnalyte2").Checked = false;
            form.btnOk.DoClick();
            Assert.False(((ReagentsSelected)list[0]).Blocked);
            Assert.True(((ReagentsSelected)list[1]).Blocked);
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
            RennodexParameters.NewCatheters(new string[] { "Brain", "Liver" });
            RennodexParameters.parameterCatheter[0, 0].YScaleMax = 5;
            RennodexParameters.parameterCatheter[0, 1].YScaleMin = 8; // above the Brain's maximum, below its own
            RennodexParameters.parameterCatheter[0, 1].YScaleMax = 30;
            form.SaveXML(XMLSource.SMC);
            Assert.True(File.Exists("C:\\PELNOVIK/RennodexParameters.xml"));
            RennodexParameters.RemoteLogHost = "";
            RennodexParameters.TimeScale = XIntervalEnum.hours24;
            RennodexParameters.Protocol = ExportProtocolEnum.XML;
            RennodexParameters.parameterCatheter[0, 1].YScaleMin = 0;
            RennodexParameters.ReadXML(XMLSource.SMC);
            Assert.Equal("10.1.2.3", RennodexParameters.RemoteLogHost);
            Assert.Equal(XIntervalEnum.hours6, RennodexParameters.TimeScale);
            Assert.Equal(ExportProtocolEnum.ASTM, RennodexParameters.Protocol);
            Assert.Equal(8.0, RennodexParameters.parameterCatheter[0, RennodexParameters.FindCatheter("Liver")].YScaleMin);
        }

        // Tapping a vial type lights that type's indicator, which is the type the form saves.
        [Fact]
        public void ParametersFormSavesTheTappedVialType()
        {
            FormRennodexParameters form = FormRennodexParameters.GetUniqueInstance(fx.Core.Controller);
            foreach (string[] tap in new[] { new[] { "viPreclinical_MyClick", "Chromacol" }, new[] { "viMicrovial_MyClick", "MicroVial" } })
            {
                typeof(FormRennodexParameters).GetMethod(tap[0], BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { null, EventArgs.Empty });
                Assert.Equal(tap[1], typeof(FormRennodexParameters).GetMethod("MicrovialType", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, null));
            }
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

        // An empty alias is saved as an empty element and read back empty, not as the value before.
        [Fact]
        public void EmptyAliasIsReadBackEmpty()
        {
            AliasStrings.NotesAliasString = "";
            Assert.True(AliasStrings.WriteXML(XMLSource.SMC));
            AliasStrings.NotesAliasString = "Remark";
            Assert.True(AliasStrings.ReadXML(XMLSource.SMC));
            Assert.Equal("", AliasStrings.NotesAliasString);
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
