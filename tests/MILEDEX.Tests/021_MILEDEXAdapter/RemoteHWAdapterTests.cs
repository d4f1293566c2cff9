/*
 * Starts a tunnel host from the repository's scripts in a scratch folder, connects a
 * RemoteHWAdapter to the address that host writes, and sends home, relative move and position-read
 * commands for the X motor. The host is ended through its pid file and the folder deleted in a
 * finally block, even when an assertion fails.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.CompilerServices;
using MILEDEX.Adapter;
using MILEDEX.Commands;
using Xunit;

namespace MILEDEX.Tests.AdapterTests
{
    public class RemoteHWAdapterTests
    {
        /// <summary>
        /// CallerFilePath supplies this source file's path at compile time, and three levels up
        /// from its folder is the repository root.
        /// </summary>
        private static string RepoRoot([CallerFilePath] string here = "") => Path.GetFullPath(Path.Combine(Path.GetDirectoryName(here), "..", "..", ".."));

        /// <summary>
        /// The command is wrapped in double quotes for bash -c, so it must not contain any itself.
        /// A non-zero exit fails the test.
        /// </summary>
        private static void Bash(string command)
        {
            using (Process p = Process.Start(new ProcessStartInfo("bash", "-c \"" + command + "\"") { UseShellExecute = false }))
            {
                p.WaitForExit();
                Assert.Equal(0, p.ExitCode);
            }
        }

        /// <summary>
        /// The tunnel host stand-in (stubs/RemoteTunnelHost) runs in a scratch folder on 127.0.0.2; the
        /// adapter reaches it through the host named in the file it writes, as the loader does.
        /// </summary>
        [Fact]
        public void AMoveThroughTheTunnelChangesThePositionReadBack()
        {
            string dir = Path.Combine(Path.GetTempPath(), "tunnel_" + Guid.NewGuid().ToString("N"));
            // The script is given the scratch folder, where it writes the host file and host.pid.
            Bash(Path.Combine(RepoRoot(), "stubs", "RemoteTunnelHost", "start-host.sh") + " " + dir);
            try
            {
                // The first line of the file the host writes is the address the adapter connects
                // to.
                var adapter = new RemoteHWAdapter(File.ReadAllLines(Path.Combine(dir, @"C:\PELNOVIK\MCU\RemoteTunnelHost.txt"))[0]);
                var home = new GoToHomeCannulaCommand { direction = MovementDirection.DirectionX };
                adapter.RunCommand(home);
                // 25600 is 100 × 256, so after homing the position read back must be exactly
                // 25600.
                var move = new MoveCannulaRelativeCommand { direction = MovementDirection.DirectionX, Distance = 25600 };
                adapter.RunCommand(move);
                var read = new GetMotorPositionCommand { motor = Motors.DirectionXMotor };
                adapter.RunCommand(read);
                Assert.Equal(new uint[] { 0, 0, 0 }, new[] { home.errorcode, move.errorcode, read.errorcode });
                Assert.Equal(25600u, read.Position);
                // The adapter's conversion of the raw detector value 2250000 must give 2.5.
                Assert.Equal(2.5, adapter.DoubleFromDetector(2250000));
            }
            finally
            {
                // The host is ended by the pid it wrote to host.pid, before its folder is deleted.
                Bash("kill $(cat " + Path.Combine(dir, "host.pid") + ")");
                Directory.Delete(dir, true);
            }
        }
    }
}
