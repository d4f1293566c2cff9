using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.CompilerServices;
using System.Threading;
using TalnoVex;
using Xunit;

namespace MILEDEX.Tests.TalnoVexTests
{
    /// <summary>
    /// Starts the controller-board stand-in on a pty pair in a scratch folder (stubs/InstrumentBoard/start-board.sh),
    /// points the port setting at the program's end, starts ThreadRS232 and initializes the board; ends all of it.
    /// The test host must run with LD_PRELOAD=stubs/InstrumentBoard/bin/libptyioctl.so (Mono's pty ioctl problem).
    /// </summary>
    public sealed class BoardFixture : IDisposable
    {
        public readonly string Dir = Path.Combine(Path.GetTempPath(), "talnovex_" + Guid.NewGuid().ToString("N"));

        public BoardFixture()
        {
            Run(Path.Combine(RepoRoot(), "stubs", "InstrumentBoard", "start-board.sh") + " " + Dir);
            try
            {
                string ini = Path.Combine(Dir, "RENNODEXConfiguration.ini");
                File.WriteAllText(ini, File.ReadAllText(Path.Combine(RepoRoot(), "015_TalnoVex", "RENNODEXConfiguration.ini")).Replace("PortName=ttyProgram", "PortName=" + Path.Combine(Dir, "ttyProgram")));
                BoardConfig.configFilePath = ini;
                new ThreadRS232();
                Assert.Equal(ReturnCode.NO_ERROR, ThreadRS232.Init(460800));
                Assert.True(SpinWait.SpinUntil(() => ThreadRS232.rs232ArduinoReady, 15000));
                Assert.Equal(0u, RENNODEX_API.Initialize());
            }
            catch
            {
                Dispose();
                throw;
            }
        }

        /// <summary>An operator action at the board (vials, bottles, temp), through its standard input.</summary>
        public void Operator(string action)
        {
            using (var fifo = new StreamWriter(new FileStream(Path.Combine(Dir, "board.in"), FileMode.Open, FileAccess.Write)))
                fifo.Write(action + "\n");
        }

        public void Dispose()
        {
            ThreadRS232.Close();
            RennodexSerialClass.SerialPort.Close();
            Run("kill $(cat " + Path.Combine(Dir, "board.pids") + ")");
            Directory.Delete(Dir, true);
        }

        private static string RepoRoot([CallerFilePath] string here = "") => Path.GetFullPath(Path.Combine(Path.GetDirectoryName(here), "..", "..", ".."));

        private static void Run(string command)
        {
            using (Process p = Process.Start(new ProcessStartInfo("bash", "-c \"" + command + "\"") { UseShellExecute = false }))
            {
                p.WaitForExit();
                Assert.Equal(0, p.ExitCode);
            }
        }
    }

    [CollectionDefinition("InstrumentBoard")]
    public class InstrumentBoardCollection : ICollectionFixture<BoardFixture>
    {
    }
}
