using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Windows.Forms;
using MILEDEX.Common;
using MILEDEX.UserGUI;
using TalnoVex;
using Xunit;

namespace MILEDEX.Tests.UserGUI
{
    /// <summary>
    /// The user GUI on the real core, started as 013's loader starts it: database, board adapter on
    /// the controller-board stand-in, calibration factory, FormInitial as the view, run on its own
    /// GUI thread; then Start, as the user presses it. The working folder is a scratch folder that
    /// holds the device folder C:\PELNOVIK and a USB memory (D:\). Message boxes get the answer
    /// queued in Answers, else No (the core offers a restart when the brightness can't be set).
    /// </summary>
    public sealed class UserGuiFixture : IDisposable
    {
        public readonly string Dir = Path.Combine(Path.GetTempPath(), "t026_" + Guid.NewGuid().ToString("N"));
        private readonly string oldDir = Environment.CurrentDirectory;
        public FormInitial Gui;
        public readonly System.Collections.Concurrent.ConcurrentQueue<DialogResult> Answers = new System.Collections.Concurrent.ConcurrentQueue<DialogResult>();

        /// <summary>The GUI's own members, called and read as the tests' steps need them.</summary>
        internal static object Call(object o, string method, params object[] args) =>
            o.GetType().GetMethod(method, System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(o, args);
        internal static T Field<T>(object o, string name) =>
            (T)o.GetType().GetField(name, System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(o);

        public UserGuiFixture()
        {
            foreach (string d in new[] { "C:\\PELNOVIK", "D:\\", "D:" })
                Directory.CreateDirectory(Path.Combine(Dir, d));
            Run(Path.Combine(RepoRoot(), "stubs", "InstrumentBoard", "start-board.sh") + " " + Dir);
            Environment.CurrentDirectory = Dir;
            string ini = Path.Combine(Dir, "RENNODEXConfiguration.ini");
            File.WriteAllText(ini, File.ReadAllText(Path.Combine(RepoRoot(), "015_TalnoVex", "RENNODEXConfiguration.ini")).Replace("PortName=ttyProgram", "PortName=" + Path.Combine(Dir, "ttyProgram")));
            BoardConfig.configFilePath = ini;
            LogMaster.ServiceLogFileName = @"C:\PELNOVIK\MCU\LogFile.txt";
            var db = MILEDEX.DatabaseAdminCe.RennodexDBAdmin.GetUniqueInstance();
            while (!db.InitiateDatabase()) { }
            var loader = MILEDEX.CoreLibrary.CoreLoader.GetUniqueInstance();
            loader.AttachAdapter(new RennodexAdapter.CoreAdapter());
            loader.AttachDBHandler(db);
            new ThreadRS232();
            Assert.Equal(ReturnCode.NO_ERROR, ThreadRS232.Init(460800));
            Assert.True(SpinWait.SpinUntil(() => ThreadRS232.rs232ArduinoReady, 15000));
            var ready = new ManualResetEvent(false);
            var ui = new Thread(() =>
            {
                Gui = new FormInitial();
                loader.AttachCalibrationFactory(new MILEDEX.Calculations.CalibrationFactory());
                loader.Build();
                MILEDEX.CoreLibrary.CoreLoader.CoreThread = new Thread(loader.Run);
                loader.AttachView(Gui);
                MILEDEX.CoreLibrary.CoreLoader.CoreThread.Start();
                FormYesNo.aFormToInvokeOn = Gui;
                var answer = new System.Windows.Forms.Timer { Interval = 200 };
                answer.Tick += delegate
                {
                    foreach (Form f in Application.OpenForms)
                        if (f is FormYesNo && f.Visible)
                        {
                            DialogResult r;
                            f.DialogResult = Answers.TryDequeue(out r) ? r : DialogResult.No;
                            break;
                        }
                };
                answer.Start();
                Gui.Load += delegate { ready.Set(); };
                Application.Run(Gui);
            });
            ui.SetApartmentState(ApartmentState.STA);
            ui.IsBackground = true;
            ui.Start();
            Assert.True(ready.WaitOne(60000));
            Thread.Sleep(3000);
            Ui(() => Gui.formStatusMessages.Hide());
            Ui(() => typeof(FormInitial).GetMethod("btnStart_Click", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(Gui, new object[] { null, EventArgs.Empty }));
        }

        /// <summary>Runs f on the GUI thread.</summary>
        public T Ui<T>(Func<T> f) => (T)Gui.Invoke(f);
        public void Ui(Action a) => Gui.Invoke(a);

        public void Dispose()
        {
            MILEDEX.CoreLibrary.CoreLoader.GetUniqueInstance().AbortCoreThread();
            // As the loader ends: the running work packages finish while the board still answers
            // (one left running on a closed line keeps the test process from ending).
            MILEDEX.CoreLibrary.CoreLoader.CoreThread.Join(120000);
            ThreadRS232.Close();
            RennodexSerialClass.SerialPort.Close();
            Environment.CurrentDirectory = oldDir;
            Run("kill $(cat " + Path.Combine(Dir, "board.pids") + ")");
            try { Directory.Delete(Dir, true); } catch (IOException) { }
        }

        private static string RepoRoot([CallerFilePath] string here = "") => Path.GetFullPath(Path.Combine(Path.GetDirectoryName(here), "..", "..", ".."));

        private static void Run(string command)
        {
            using (Process p = Process.Start(new ProcessStartInfo("bash", "-c \"" + command + "\"") { UseShellExecute = false }))
                p.WaitForExit();
        }
    }

    [CollectionDefinition("UserGUI")]
    public class UserGuiCollection : ICollectionFixture<UserGuiFixture> { }
}
