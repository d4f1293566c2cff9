/*
 * Covers the MILEDEX.Common helpers. These are the service and temperature logs in LogMaster, the
 * remote log and TcpDataDispatchCentral sending to a MILEDEXListener on fixed loopback ports, and
 * RackCodeConverter refusing malformed codes. FormYesNo is also shown on its own UI thread. The
 * network tests collect what arrives in a StringBuilder and poll it with WaitFor. Static LogMaster
 * and FormYesNo settings are changed in place, and the network tests restore theirs in finally.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using MILEDEX.Common;
using MILEDEX.WinCEControls;
using Xunit;

namespace MILEDEX.Tests.CommonPart
{
    // LogMaster and FormYesNo are static: these tests run one after the other.
    public class CommonTests : IDisposable
    {
        private readonly string dir = Path.Combine(Path.GetTempPath(), "t007_" + Guid.NewGuid().ToString("N"));

        public CommonTests()
        {
            Directory.CreateDirectory(dir);
        }

        public void Dispose()
        {
            Directory.Delete(dir, true);
        }

        // A listener on the given address that collects what arrives.
        private static StringBuilder Listen(MILEDEXListener listener, string address, int port)
        {
            StringBuilder got = new StringBuilder();
            // OnData fires on the listener's thread, so appends lock the builder that WaitFor also
            // locks. The endpoint and reference port are ignored.
            listener.OnData += (s, ep, referencePort) => { lock (got) got.Append(s); };
            listener.Start(IPAddress.Parse(address), port);
            return got;
        }

        private static string WaitFor(StringBuilder got, string end)
        {
            // Polls for at most 200 × 100 ms = 20 s. Whatever has arrived is returned even if the
            // end marker never came, so the caller's assertion shows the partial text.
            for (int i = 0; i < 200 && !got.ToString().EndsWith(end); i++)
                Thread.Sleep(100);
            lock (got) return got.ToString();
        }

        [Fact]
        public void ServiceLogLinesLandInTheServiceLogNewestFirst()
        {
            LogMaster.ServiceLogFileName = Path.Combine(dir, "ServiceLog.txt");
            LogMaster.TemperatureLogFileName = Path.Combine(dir, "TemperatureLog.txt");
            // The Now variant adds a prefix that ends in " - ", while the plain variant stores
            // "second" as given. GetServiceLog returns the newest line first.
            LogMaster.AppendServiceLogNow("first");
            LogMaster.AppendServiceLog("second");
            string[] log = LogMaster.GetServiceLog();
            Assert.Equal("second", log[0]);
            Assert.EndsWith(" - first", log[1]);
            // Service logging must not create the temperature log.
            Assert.False(File.Exists(LogMaster.TemperatureLogFileName));
        }

        // The device's C:\ names are plain file names under Mono; the log is still cut back.
        [Fact]
        public void ServiceLogWithWindowsNameIsCutBackTo10KiB()
        {
            string cwd = Environment.CurrentDirectory;
            // The scratch folder becomes current so the Windows-style name below is created inside
            // it; the old directory is restored in finally.
            Environment.CurrentDirectory = dir;
            try
            {
                LogMaster.ServiceLogFileName = @"C:\PELNOVIK\MCU\ServiceLog.txt";
                // Each line is 50 x's plus its index, 51 to 53 characters plus a line end. Over
                // 300 lines that is roughly 16 KB, above the 10 KiB limit, so the file must have
                // been cut. The 9–11 KiB range allows for cutting at line boundaries.
                for (int i = 0; i < 300; i++)
                    LogMaster.AppendServiceLog(new string('x', 50) + i);
                long size = new FileInfo(LogMaster.ServiceLogFileName).Length;
                Assert.InRange(size, 1024 * 9, 1024 * 11);
                Assert.EndsWith("299", LogMaster.GetServiceLog()[0]);
            }
            finally
            {
                Environment.CurrentDirectory = cwd;
            }
        }

        [Fact]
        public void NewTemperatureLogStartsWithHeaderAndNoEmptyLine()
        {
            LogMaster.TemperatureLogFileName = Path.Combine(dir, "TemperatureLog.txt");
            // The header is passed on every call but must appear only once, at the top of a new
            // file.
            LogMaster.AppendTemperatureLog("1\t37.0", "Time\tTemp");
            LogMaster.AppendTemperatureLog("2\t37.1", "Time\tTemp");
            Assert.Equal(new[] { "Time\tTemp", "1\t37.0", "2\t37.1" }, File.ReadAllLines(LogMaster.TemperatureLogFileName));
        }

        // The remote log carries only the categories of the filter mask, after the greeting.
        [Fact]
        public void RemoteLogSendsOnlyCategoriesInTheFilterMask()
        {
            MILEDEXListener listener = new MILEDEXListener();
            StringBuilder got = Listen(listener, "127.0.0.1", 16100);
            // fFilterMask is static, so its value is saved here and restored in finally.
            ulong mask = LogMaster.fFilterMask;
            try
            {
                LogMaster.fFilterMask = LogMaster.Filter_Motors;
                LogMaster.SetRemoteLogHost("127.0.0.1", 16100, "T1");
                // The Fluids message comes before the Motors one. If it got through it would
                // already be in the text by the time "</log>" arrives.
                LogMaster.AddToLog(LogMaster.Filter_Fluids, "not sent");
                LogMaster.AddToLog(LogMaster.Filter_Motors, "motor moved");
                string text = WaitFor(got, "</log>");
                Assert.Contains("<Machine>T1</Machine>", text);
                Assert.Contains("<filter>Filter_Motors</filter>", text);
                Assert.Contains("<message>motor moved</message>", text);
                Assert.DoesNotContain("not sent", text);
            }
            finally
            {
                LogMaster.SetRemoteLogHost("", 0, "");
                LogMaster.fFilterMask = mask;
                listener.Stop();
            }
        }

        [Fact]
        public void TextsArriveAtTheListenerInOrderAfterTheConnectionMessage()
        {
            MILEDEXListener listener = new MILEDEXListener();
            StringBuilder got = Listen(listener, "127.0.0.1", 16200);
            TcpDataDispatchCentral dc = new TcpDataDispatchCentral();
            try
            {
                // "hello;" is the connection message, expected ahead of every text sent.
                dc.SetRemoteHost("127.0.0.1", 16200, "hello;");
                // "Å" is a non-ASCII character, so the expected string also checks that it arrives
                // unchanged. The numbered texts must keep the order they were sent in.
                dc.SendText("Å1;", 3000);
                for (int i = 2; i <= 5; i++)
                    dc.SendText(i + ";");
                Assert.Equal("hello;Å1;2;3;4;5;", WaitFor(got, "5;"));
            }
            finally
            {
                dc.Close();
                listener.Stop();
            }
        }

        // "localhost2" is no system host name here: it stands for 127.0.0.2.
        [Fact]
        public void Localhost2NeedsNoHostsEntry()
        {
            MILEDEXListener listener = new MILEDEXListener();
            StringBuilder got = Listen(listener, "127.0.0.2", 16300);
            TcpDataDispatchCentral dc = new TcpDataDispatchCentral();
            try
            {
                // The empty connection message means the only text received is the one sent.
                dc.SetRemoteHost("localhost2", 16300, "");
                dc.SendText("via localhost2", 3000);
                Assert.Equal("via localhost2", WaitFor(got, "localhost2"));
            }
            finally
            {
                dc.Close();
                listener.Stop();
            }
        }

        // Malformed cassette codes are refused; no test builds a code that decodes.
        [Theory]
        [InlineData("ABCD")]
        [InlineData("ABC-DEF-GH-")]
        [InlineData("ABC1EF2GH")]
        [InlineData("ABC-DEF-GHJ")]
        public void MalformedRackCodeIsRefused(string code)
        {
            // The out variables are required by Decode's signature; every code here must throw
            // RackCodeException.
            uint type, unique;
            DateTime expiry;
            Assert.Throws<RackCodeException>(() => RackCodeConverter.Decode(code, out type, out unique, out expiry));
        }

        // Runs fn on a UI thread while a timer presses the named button of the open FormYesNo.
        private static T OnUiThread<T>(Func<T> fn, string button)
        {
            // result is written inside the thread's closure and read after Join.
            T result = default(T);
            Thread t = new Thread(() =>
            {
                // A Windows Forms timer ticks only on a thread running a message loop. The modal
                // dialog inside fn provides that loop, so the timer is started before fn blocks.
                System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 300 };
                timer.Tick += (s, e) =>
                {
                    // The first tick that finds a visible FormYesNo stops the timer, so the button
                    // is pressed only once. Controls.Find searches nested controls, and [0] throws
                    // if no button has that name.
                    Form f = Application.OpenForms.Cast<Form>().FirstOrDefault(x => x is FormYesNo && x.Visible);
                    if (f != null)
                    {
                        timer.Stop();
                        ((ColoredButton)f.Controls.Find(button, true)[0]).DoClick();
                    }
                };
                timer.Start();
                result = fn();
                timer.Dispose();
            });
            // Windows Forms dialogs need a single-threaded apartment.
            t.SetApartmentState(ApartmentState.STA);
            t.Start();
            // Join returns false if the thread is still running after 20 s, so a dialog that never
            // closes fails the test instead of hanging it.
            Assert.True(t.Join(20000));
            return result;
        }

        [Fact]
        public void FormYesNoReturnsTheButtonPressed()
        {
            Assert.Equal(DialogResult.No, OnUiThread(() => FormYesNo.ShowDialog("Delete?", "AlleLia", MessageBoxButtons.YesNo), "coloredButtonNo"));
            Assert.Equal(DialogResult.Yes, OnUiThread(() => FormYesNo.ShowDialog("Delete?", "AlleLia", MessageBoxButtons.YesNoCancel, LabelType.QuestionMark), "coloredButtonYes"));
        }

        // At start-up no main form is set yet: the dialog is shown without one.
        [Fact]
        public void InvokeShowDialogWithoutOwnerShowsTheDialog()
        {
            // aFormToInvokeOn is static; null means no main form, the start-up case.
            FormYesNo.aFormToInvokeOn = null;
            Assert.True(OnUiThread(() => { FormYesNo.InvokeShowDialog("Database error"); return true; }, "coloredButtonOK"));
        }
    }
}
