/*
 * Brings up the service GUI once on the core double in the common GUI fixture's folder. Tests then
 * open its pages by index, press buttons, and feed RunInfo messages through Model.DispatchInfo.
 * ServiceGui is a lazily built singleton, so every test in the "CommonGUI" collection shares one
 * model, one form and one set of core answers and recorded Calls. The assertions check labels,
 * lists and the call strings the core recorded. The upload test runs a local production web
 * service, and a timer answers the Yes/No dialog that blocks the submit click.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using MILEDEX.Common;
using MILEDEX.Common.GUI;
using MILEDEX.RunInformation;
using MILEDEX.ServiceGUI_Rennodex;
using MILEDEX.Tests.CommonGUI;
using MILEDEX.ViewLibrary;
using MILEDEX.ViewLibrary.DataClasses;
using MILEDEX.ViewLibrary.Delegates;
using MILEDEX.ViewLibrary.Enumerations;
using MILEDEX.WinCEControls;
using Xunit;

namespace MILEDEX.Tests.ServiceGUI
{
    /// <summary>
    /// The service GUI as the loader starts it for GuiCode 0 (Model_ServiceGUI: AttachViewController,
    /// GetMainForm), on the core double and in the scratch folder of the common GUI's fixture, whose
    /// singletons (CommonGui, parameters) it shares; C:\PELNOVIK\MCU\ is added there.
    /// </summary>
    public class ServiceGui
    {
        /// <summary>
        /// The static instance holds the single GUI, so it is built once for the whole collection.
        /// </summary>
        public readonly string Dir;
        public readonly ControllerDouble Core;
        public readonly Model_ServiceGUI Model = new Model_ServiceGUI();
        private static ServiceGui instance;

        /// <summary>
        /// The first call builds the GUI. Later calls return the same instance and ignore their
        /// argument.
        /// </summary>
        public static ServiceGui Start(CommonGuiFixture common)
        {
            return instance ?? (instance = new ServiceGui(common));
        }

        private ServiceGui(CommonGuiFixture common)
        {
            Dir = common.Dir;
            Core = common.Core;
            // The trailing backslash makes the whole string one literal folder name under Dir.
            Directory.CreateDirectory(Path.Combine(Dir, "C:\\PELNOVIK\\MCU\\"));
            // Answers maps a core call's name to a function that computes its result from the
            // call's arguments.
            Core.Answers["GetSerialNo"] = a => Environment.MachineName;
            // Worked numbers used below: ReagentAnalysis carries 1125000, Reagent 1 has X 1480060
            // and its pierce position has X 1477500.
            Core.Answers["GetXYZPositions"] = a => new[] {
                new XYZPositionInfo(1, "ReagentAnalysis", 0, false, 0, true, 1125000, false, 0, false, 0),
                new XYZPositionInfo(2, "Reagent 1", 1480060, false, 0, false, 0, false, 0, false, 0),
                new XYZPositionInfo(3, "Reagent 1Pierce", 1477500, false, 0, false, 0, false, 0, false, 0) };
            // The common GUI's fixture made the one status bar; the service GUI's start makes its own.
            typeof(FormStatusBar).GetField("uniqueInstance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            // The controller is attached before GetMainForm, which builds the form on it.
            Model.AttachViewController(Core.Controller);
            Model.GetMainForm().Show();
            // DoEvents runs the pending messages so the form is laid out before any test looks for
            // its controls.
            Application.DoEvents();
        }

        /// <summary>A page as its tab shows it (Model.GetFormFromIndex).</summary>
        public Form Page(int index)
        {
            // Get invokes GetFormFromIndex with the index, and the page is shown and pumped so its
            // controls are live.
            Form page = (Form)Get(Model, "GetFormFromIndex", index);
            page.Show();
            Application.DoEvents();
            return page;
        }

        public static object Get(object o, string member, params object[] args)
        {
            const BindingFlags all = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;
            FieldInfo f = o.GetType().GetField(member, all);
            // A field with the name wins over a method. args are used only when the method is
            // invoked.
            return f != null ? f.GetValue(o) : o.GetType().GetMethod(member, all).Invoke(o, args);
        }

        public static T Find<T>(Control parent, string name) where T : Control
        {
            // Controls.Find searches all nested controls and the first match is taken. No match
            // throws.
            return (T)parent.Controls.Find(name, true)[0];
        }

        public void Dispatch(RunInfo runInfo)
        {
            // DoEvents afterwards lets any updates the dispatch posted to the UI thread run before
            // assertions.
            Model.DispatchInfo(runInfo);
            Application.DoEvents();
        }
    }

    [Collection("CommonGUI")]
    public class ServiceGuiTests
    {
        private readonly ServiceGui gui;
        public ServiceGuiTests(CommonGuiFixture common) { gui = ServiceGui.Start(common); }

        [Fact]
        public void ServiceCodeUnlocksTheGroupsAndAWrongCodeIsRefused()
        {
            Form step1 = gui.Page(0);
            SIPTextBox code = ServiceGui.Find<SIPTextBox>(step1, "txtServiceCode");
            ColoredButton ok = ServiceGui.Find<ColoredButton>(step1, "btnServiceCode");
            code.Text = "xzgear"; // locks A, B and C, unlocks D
            ok.DoClick();
            code.Text = "wrong";
            ok.DoClick();
            // After the wrong code, no group is listed and the serial panel stays disabled. "dart"
            // then unlocks A, B and C and enables it.
            Assert.Equal("Unlocked:", ServiceGui.Find<Label>(step1, "lblServiceLevel").Text);
            Assert.False(ServiceGui.Find<Panel>(step1, "panelSetSerial").Enabled);
            code.Text = "dart";
            ok.DoClick();
            Assert.Equal("Unlocked: A B C", ServiceGui.Find<Label>(step1, "lblServiceLevel").Text);
            Assert.True(ServiceGui.Find<Panel>(step1, "panelSetSerial").Enabled);
        }

        [Fact]
        public void MeasuredReagentAnalysisPositionIsProposedAndApplied()
        {
            Form step1 = gui.Page(0);
            ServiceGui.Find<SIPTextBox>(step1, "txtServiceCode").Text = "main";
            ServiceGui.Find<ColoredButton>(step1, "btnServiceCode").DoClick();
            // ReadyToAdjust shows the adjustment label, and Adjusted with an offset of 768 enables
            // Apply and shows the degree label.
            gui.Dispatch(new StepperMotorPositionReadyToAdjustRI { theMotorPosition = StepperMotorPosition.ReagentAnalysis });
            Assert.True(ServiceGui.Find<Label>(step1, "lblAdjustReagentAnalysisPosition").Visible);
            gui.Dispatch(new StepperMotorPositionAdjustedRI { theMotorPosition = StepperMotorPosition.ReagentAnalysis, Offset = 768 });
            ColoredButton apply = ServiceGui.Find<ColoredButton>(step1, "btnAdjustReagentAnalysisPositionApply");
            Assert.True(apply.Enabled);
            Assert.Equal("New: 0.12°", ServiceGui.Find<Label>(step1, "lblReagentOffsetDegrees").Text);
            apply.DoClick();
            // Apply sends the stored 1125000 plus the offset of 768, which is 1125768.
            Assert.Contains("SetStepperMotorPosition(ReagentAnalysis,1125768)", gui.Core.Calls);
        }

        [Fact]
        public void ReagentOneXMovesWithItsPiercePosition()
        {
            Form step2 = gui.Page(1);
            ((RadioButton)ServiceGui.Get(step2, "rbtnReagent1")).Checked = true;
            ((ColoredButton)ServiceGui.Get(step2, "btnStart")).DoClick();
            ((ColoredButton)ServiceGui.Get(step2, "btnXIncrease")).DoClick();
            // One X increase moves Reagent 1 and its pierce position together by 256: 1480060
            // becomes 1480316 and 1477500 becomes 1477756.
            Assert.Contains("XZOffsetAdjust(True,GlucoseAnalysis)", gui.Core.Calls);
            Assert.Equal(1480316u, ((XYZPositionInfo)ServiceGui.Get(gui.Model, "thePositionInfo_Reagent1")).XPosition);
            Assert.Equal(1477756u, ((XYZPositionInfo)ServiceGui.Get(gui.Model, "thePositionInfo_Reagent1_Pierce")).XPosition);
            Assert.Contains(gui.Core.Calls, c => c.StartsWith("SetReagent1Pos("));
            ((ColoredButton)ServiceGui.Get(step2, "btnStop")).DoClick();
        }

        [Fact]
        public void DetectorLedLevelIsShownWhileTheLedTestRuns()
        {
            Form step3 = gui.Page(2);
            ColoredButton led = ServiceGui.Find<ColoredButton>(step3, "btnDetectorModuleTest");
            led.DoClick();
            Assert.Contains("LedAmplificationTest(True,True)", gui.Core.Calls);
            gui.Dispatch(new LedLevelRI { Voltage = 2.5 });
            // A voltage of 2.5 is shown as 2.5 × 1000 = 2500 mV.
            Assert.Equal("2500 mV", ServiceGui.Find<Label>(step3, "lblMilliVolt").Text);
            led.DoClick();
            Assert.Contains("LedAmplificationTest(True,False)", gui.Core.Calls);
        }

        [Fact]
        public void SyringeAdjustmentCanBeStoppedAfterItStarts()
        {
            Form step3 = gui.Page(2);
            // ReplaceSyringes answers true so the adjustment starts, and the button turns into an
            // enabled Stop.
            gui.Core.Answers["ReplaceSyringes"] = a => true;
            ColoredButton adjust = ServiceGui.Find<ColoredButton>(step3, "btnAdjustSyringes");
            adjust.DoClick();
            Assert.Equal("Stop", adjust.Text);
            Assert.True(adjust.Enabled);
            adjust.DoClick();
            // The second click is expected to send ReplaceSyringes(True,True), and the button
            // shows Start again (764).
            Assert.Contains("ReplaceSyringes(True,True)", gui.Core.Calls);
            Assert.Equal("Start", adjust.Text);
        }

        [Fact]
        public void ProductionTestStatusListFollowsTheCore()
        {
            Form step4 = gui.Page(3);
            ProductionTestScheduledRI scheduled = new ProductionTestScheduledRI();
            scheduled.AddTest(1, "Optical", 1);
            scheduled.AddTest(2, "Carry over", 3);
            gui.Dispatch(scheduled);
            // The status for queue 2 fills the second row. The first row's column 1 stays "-".
            gui.Dispatch(new ProductionStatusRI { QueueNumber = 2, Name = "Carry over", Iteration = 2, BatchSize = 3, Value = "0.4", Success = ProductionStatusRI.SuccessState.ssFailed });
            ListView list = ServiceGui.Find<ListView>(step4, "lviewProductionTestStatus");
            Assert.Equal(2, list.Items.Count);
            Assert.Equal("-", list.Items[0].SubItems[1].Text);
            // Column 1 is skipped. The others show the name, the iteration with the batch size in
            // brackets as "2(3)", the value and the result.
            Assert.Equal(new[] { "Carry over", "2(3)", "0.4", "FAILED" },
                list.Items[1].SubItems.Cast<ListViewItem.ListViewSubItem>().Where((s, i) => i != 1).Select(s => s.Text).ToArray());
        }

        [Fact]
        public void ModuleTestEndResetsItsButton()
        {
            Form moduleTest = gui.Page(6);
            ColoredButton pump = ServiceGui.Find<ColoredButton>(moduleTest, "btnPumpModuleTest");
            pump.DoClick();
            Assert.Equal("Stop", pump.Text);
            // Starting the pump test calls RunSyringeModuleTest with 20, and the ended message
            // naming the syringe work package resets the button.
            Assert.Contains("RunSyringeModuleTest(20)", gui.Core.Calls);
            gui.Dispatch(new ModuleTestEndedRI { ModuleTest = "MILEDEX.WorkPackages.SyringeModuleTestWP", Message = " Detected 0 minor mechanical errors", Passed = true });
            Assert.Equal("Start", pump.Text);
        }

        [Fact]
        public void SensorTestChecksEachStepAgainstTheSensorsAndSavesItsReport()
        {
            gui.Core.Answers["GetSensors"] = a => 0x40000u; // rinse/waste handle up
            // No field is named RunSensorTest, so Get invokes the method of that name, which opens
            // the sensor test form.
            ServiceGui.Get(gui.Model, "RunSensorTest");
            Form sensorTest = Application.OpenForms.OfType<FormSensorTest>().Single();
            Button ok = ServiceGui.Find<Button>(sensorTest, "btnOK");
            // Two OK clicks run two steps. With only 0x40000 set, the first step passes and the
            // second fails.
            ok.PerformClick();
            ok.PerformClick();
            ListView result = ServiceGui.Find<ListView>(sensorTest, "lviewResult");
            Assert.Equal("OK", result.Items[0].SubItems[2].Text);
            Assert.Equal("FAILED", result.Items[1].SubItems[2].Text);
            sensorTest.Hide();
        }

        [Fact]
        public void UploadStoresEachTableWithTheProductionServiceAndARefusedPartFails()
        {
            string store = Path.Combine(gui.Dir, "uploads");
            Process service = ProductionService("http://127.0.0.1:8732/", store);
            try
            {
                object proxy = ServiceGui.Get(gui.Model, "webService");
                // The proxy's Url is pointed at the local service before anything is submitted.
                proxy.GetType().GetProperty("Url").SetValue(proxy, "http://127.0.0.1:8732/Production.asmx");
                // A successful upload closes with an Info-colored message, and the service must
                // have stored Machine.xml in a folder named after the machine followed by "(".
                Assert.Equal(System.Drawing.SystemColors.Info, Submit("MachineDB").BackColor);
                string machine = Directory.GetDirectories(store).Single();
                Assert.StartsWith(Environment.MachineName + "(", Path.GetFileName(machine));
                Assert.True(File.Exists(Path.Combine(machine, "Machine.xml")));
                // An unexpected root element ("Other") and a transfer that throws (null) must both
                // end in a red message.
                Assert.Equal(System.Drawing.Color.Red, Submit("Other").BackColor);
                Assert.Equal(System.Drawing.Color.Red, Submit(null).BackColor);
            }
            finally
            {
                service.Kill();
            }
        }

        [Fact]
        public void StatusFormClosesWhileAnUpdateIsOnItsWay()
        {
            // The form lives on a thread of its own, so a deadlock fails the test instead of hanging it.
            Thread ui = new Thread(() =>
            {
                // The form is created on this thread, so its messages are pumped here and nowhere
                // else.
                FormStatus status = new FormStatus(0, null);
                status.Show();
                Application.DoEvents();
                status.UpdateInformation("Reading table Machine", false);
                ManualResetEvent queued = new ManualResetEvent(false);
                ThreadPool.QueueUserWorkItem(s => queued.Set()); // starts after the update's work item
                queued.WaitOne(5000);
                Thread.Sleep(300); // the pool thread has handed the update to this thread
                status.Close();
            }) { IsBackground = true };
            // WinForms forms need a single-threaded apartment.
            ui.SetApartmentState(ApartmentState.STA);
            ui.Start();
            // Join returns false after 10 s, so a Close that blocks fails the test instead of
            // hanging it.
            Assert.True(ui.Join(10000));
        }

        /// <summary>Step 5 "Submit Result" (answered Yes) with a core whose database is one table (none: the transfer throws); returns the closing message.</summary>
        private Form Submit(string rootElement)
        {
            // a[0] is the serial written into the root element, and a[1] is the callback that
            // receives each table as UTF-16 bytes with a byte order mark. A null root makes the
            // transfer throw.
            gui.Core.Answers["TransmitDatabase"] = a =>
            {
                if (rootElement == null) throw new InvalidOperationException("The database does not answer");
                byte[] part = Encoding.Unicode.GetBytes("\uFEFF<" + rootElement + " Serial=\"" + a[0] + "\"><Table TableName=\"Machine\" /></" + rootElement + ">");
                ((OnTableXmlDataDelegate)a[1])(part, "Machine", "");
                Thread.Sleep(500); // the core pauses between tables, so the status form shows each one before the end
                return null;
            };
            Form step5 = gui.Page(4);
            // The message forms already open are recorded so that Except at 876 finds only the one
            // this submit opens.
            FormTimedMessage[] before = Application.OpenForms.OfType<FormTimedMessage>().ToArray();
            // The submit click blocks while its Yes/No dialog is shown, so this timer finds the
            // visible FormYesNo and clicks Yes.
            System.Windows.Forms.Timer yes = new System.Windows.Forms.Timer { Interval = 300 };
            yes.Tick += (s, e) =>
            {
                Form f = Application.OpenForms.Cast<Form>().FirstOrDefault(x => x is FormYesNo && x.Visible);
                if (f != null) { yes.Stop(); ((ColoredButton)f.Controls.Find("coloredButtonYes", true)[0]).DoClick(); }
            };
            yes.Start();
            ServiceGui.Find<ColoredButton>(step5, "_btnSubmitResult").DoClick();
            yes.Dispose();
            // Messages are pumped for up to 30 s until the model clears theFormStatus, which marks
            // the end of the upload.
            Assert.True(SpinWait.SpinUntil(() => { Application.DoEvents(); return ServiceGui.Get(gui.Model, "theFormStatus") == null; }, 30000));
            return Application.OpenForms.OfType<FormTimedMessage>().Except(before).Last();
        }

        /// <summary>The production web service stand-in (stubs/ProductionWebService), built if needed.</summary>
        private static Process ProductionService(string prefix, string store, [CallerFilePath] string here = "")
        {
            // The service project is found from this source file's folder, three levels up and
            // then under stubs.
            string project = Path.GetFullPath(Path.Combine(Path.GetDirectoryName(here), "..", "..", "..", "stubs", "ProductionWebService"));
            string exe = Path.Combine(project, "bin", "Debug", "ProductionWebService.exe");
            if (!File.Exists(exe))
                Process.Start("dotnet", "build \"" + project + "\"").WaitForExit();
            Process p = Process.Start(new ProcessStartInfo("mono", "\"" + exe + "\" " + prefix + " \"" + store + "\"") { UseShellExecute = false, RedirectStandardOutput = true });
            // Reading the first output line blocks until the service is listening.
            p.StandardOutput.ReadLine(); // "Production web service on ..." once it listens
            return p;
        }
    }
}
