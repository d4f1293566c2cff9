using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using MILEDEX.Common.GUI;
using MILEDEX.UserGUI;
using MILEDEX.WinCEControls;
using Xunit;

namespace MILEDEX.Tests.UserGUI
{
    /// <summary>Shutting the instrument down through the transport mode screen, as the user does it.</summary>
    [Collection("UserGUI")]
    public class TransportModeTests
    {
        private readonly UserGuiFixture f;
        public TransportModeTests(UserGuiFixture fixture) { f = fixture; }

        private const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;

        [Fact]
        public void CancelReturnsToTheScreenItWasOpenedFrom()
        {
            f.Ui(() => f.Gui.DoShow(DialogForm.DialogFormActions));
            f.Answers.Enqueue(DialogResult.Yes); // "Do you really want to shut down?"
            f.Ui(() => typeof(FormStatus).GetMethod("coloredButtonShutDown_Click", Any).Invoke(f.Gui.formStatus, new object[] { null, EventArgs.Empty }));
            var cancel = f.Ui(() => (ColoredButton)typeof(FormTransportMode).GetField("coloredButtonCancel", Any).GetValue(f.Gui.formTransportMode));
            f.Ui(() => cancel.DoClick());
            // The core leaves transport mode, then the screen closes and shows the one it was opened from.
            Assert.True(SpinWait.SpinUntil(() => f.Ui(() => f.Gui.formTransportMode == null), 180000));
            Assert.Equal(DialogForm.DialogFormActions, f.Ui(() => f.Gui.GetLastDialog()));
        }

        [Fact]
        public void YesAndDoneRunTheShutdownCommand()
        {
            // OS_Access.Shutdown runs "shutdown.exe" from the PATH; here that name only writes down its arguments.
            string bin = Path.Combine(f.Dir, "bin"), log = Path.Combine(f.Dir, "shutdown.log"), path = Environment.GetEnvironmentVariable("PATH");
            Directory.CreateDirectory(bin);
            File.WriteAllText(Path.Combine(bin, "shutdown.exe"), "#!/bin/sh\necho \"$*\" > '" + log + "'\n");
            Process.Start("chmod", "+x '" + Path.Combine(bin, "shutdown.exe") + "'").WaitForExit();
            Environment.SetEnvironmentVariable("PATH", bin + ":" + path);
            var c = f.Gui.theIViewController;
            try
            {
                f.Answers.Enqueue(DialogResult.Yes); // "Do you really want to shut down?"
                f.Ui(() => typeof(FormStatus).GetMethod("coloredButtonShutDown_Click", Any).Invoke(f.Gui.formStatus, new object[] { null, EventArgs.Empty }));
                var done = f.Ui(() => (ColoredButton)typeof(FormTransportMode).GetField("coloredButtonDone", Any).GetValue(f.Gui.formTransportMode));
                Assert.True(SpinWait.SpinUntil(() => f.Ui(() => done.Enabled), 180000)); // the racks may be taken out
                f.Ui(() => done.DoClick());
                // The core prepares for shipping (a wash may come first), then the screen closes the database and shuts down.
                Assert.True(SpinWait.SpinUntil(() => File.Exists(log), 600000));
                Assert.Equal("/s /f /t 1", File.ReadAllText(log).Trim());
            }
            finally
            {
                // Back to operation for the other tests, as after a cancelled shutdown.
                Environment.SetEnvironmentVariable("PATH", path);
                foreach (string job in new[] { "ResumeAllWorkpackages", "UnlockDatabase" })
                    c.GetType().GetMethod(job).Invoke(c, null);
                c.SetVialDetection(RennodexParameters.MicrovialType == "MicroVial");
                f.Ui(() =>
                {
                    if (f.Gui.formTransportMode != null)
                        f.Gui.formTransportMode.DoCancel();
                });
            }
        }
    }
}
