/*
 * Drives the debug-file scanner and the animation form through their private members by
 * reflection. A generated log holds one echoed command and two absorbance curves, one with a
 * single rise and one with a double rise. The test checks how the scanner splits these into
 * graphs, chart series, airgap statistics and parsed commands. It then replays two hand-built
 * commands in the animation form and checks the state drawn for the selected time.
 */
using System;
using System.Collections;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;
using DebugFileScannerForAlleLia;
using Xunit;

namespace MILEDEX.Tests.DebugFileScannerPart
{
    public class DebugFileScannerTests
    {
        /// <summary>
        /// Public and non-public instance members, because the controls and fields read here are
        /// private.
        /// </summary>
        private const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;

        private static object Get(object o, string field) { return o.GetType().GetField(field, Any).GetValue(o); }

        /// <summary>A curve rising 90 mAbs/s at 3 s, falling, and (double) rising again at 6 s.</summary>
        private static string Curve(string time, bool dbl, string result, string kind)
        {
            var sb = new System.Text.StringBuilder("Time (ms)\tmAbs ( " + time + ")\r\n");
            for (int ms = 0; ms <= 12000; ms += 500)
            {
                double s = ms / 1000.0;
                double y = s < 3 ? 10 : s < 4 ? 10 + 90 * (s - 3) : s < 6 || !dbl ? Math.Max(20, 100 - 30 * (s - 4)) : s < 7 ? 40 + 80 * (s - 6) : Math.Max(20, 120 - 25 * (s - 7));
                // Invariant culture writes a dot as the decimal mark whatever the machine's
                // culture.
                sb.Append(ms + "\t" + y.ToString(System.Globalization.CultureInfo.InvariantCulture) + "\r\n");
            }
            return sb + result + "\r\n" + kind + "\r\n";
        }

        [Fact]
        public void ReadsADebugFileIntoCurvesCommandsAndTheDiagram()
        {
            string file = Path.GetTempFileName();
            File.WriteAllText(file,
                "Filter_Echo_Commands\r\n2024-05-01T10:00:02.000+02:00\r\nCommand:\r\n name:  AspirateCommand\r\n theSyringeMotor:  pipettingSyringe\r\n Debug_uL:  15,0\r\n success:  True\r\n" +
                Curve("2024-05-01 10:00:00", false, "AirGap OK", "Blank for Glucose") +
                Curve("2024-05-01 10:02:00", true, "AirGap OK", "Calibrator injection for Lactate"));
            using (var scanner = new DebugFileScanner())
            {
                // AutoScale switched before any file is loaded shows no curve
                var autoScale = (CheckBox)Get(scanner, "cbYAxisAutoScale");
                // Switching the box twice runs its handler with no data loaded and leaves it at
                // its first value.
                autoScale.Checked = !autoScale.Checked;
                autoScale.Checked = !autoScale.Checked;
                scanner.GetType().GetMethod("LoadData", Any).Invoke(scanner, new object[] { file });
                var graphs = (IList)Get(scanner, "theGraphs");
                Assert.Equal(2, graphs.Count);
                Assert.Equal(2, ((Chart)Get(scanner, "chart1")).Series.Count);
                Assert.Equal(25, ((Chart)Get(scanner, "chart1")).Series[0].Points.Count);
                // The second curve is logged OK but its slope rises twice.
                Assert.Equal("", Get(graphs[0], "AirgapResultComparison"));
                // Both curves are logged "AirGap OK", but only the second has the second rise, so
                // only its calculated result differs from the logged one. The statistics still
                // count the logged results, giving 2 of 2.
                Assert.Equal("Calculated Airgap result = DoubleAirgap", Get(graphs[1], "AirgapResultComparison"));
                Assert.StartsWith("Total=2, \tAirGap OK=2 (100.0 %)", ((Label)Get(scanner, "lblStatistics")).Text);
                Command aspirate = Assert.Single(DebugFileScanner.theCommands);
                Assert.Equal(CommandEnum.Aspirate, aspirate.theCommand);
                // The log's "pipettingSyringe" maps to PipettingMotor.
                Assert.Equal(MotorEnum.PipettingMotor, aspirate.theMotor);
                // The expected time is the clock time as written in the log, with the +02:00
                // offset not shifting it.
                Assert.Equal(new DateTime(2024, 5, 1, 10, 0, 2), aspirate.timeStamp);
                // The "15,0" in the log, with a comma as the decimal mark, must parse to 15.
                Assert.Equal(15f, aspirate.Debug_uL);
            }
            File.Delete(file);
        }

        [Fact]
        public void AnimationReplaysTheCommandAtTheCurveTime()
        {
            var move = new Command(CommandEnum.GetMotorPosition) { theMotor = MotorEnum.XMotor, position = 1475840, timeStamp = new DateTime(2024, 5, 1, 9, 59, 0) };
            var aspirate = new Command(CommandEnum.Aspirate) { theMotor = MotorEnum.PipettingMotor, Debug_uL = 15, timeStamp = new DateTime(2024, 5, 1, 10, 0, 2) };
            using (var form = new FormAnimation())
            {
                form.lbCommands.Items.Add(move);
                form.lbCommands.Items.Add(aspirate);
                form.lbCommands.SelectedIndex = 0;
                // Scrolling to a time between the two commands selects the aspirate command, the
                // first one at or after that time, even though the list started on the move.
                form.ScrollToitem(new DateTime(2024, 5, 1, 10, 0, 0).ToString());
                Assert.Same(aspirate, form.lbCommands.SelectedItem);
                // The 15 µL of the aspiration is expected to show as 150 on the pipetting bar.
                Assert.Equal(150, ((ProgressBar)Get(form, "pbPipetting")).Value);
                // The X position read back at 09:59 is the glucose slot, drawn at x 168.
                Assert.Equal(168, ((Microsoft.VisualBasic.PowerPacks.LineShape)Get(form, "lineShapeCannula")).X1);
            }
        }
    }
}
