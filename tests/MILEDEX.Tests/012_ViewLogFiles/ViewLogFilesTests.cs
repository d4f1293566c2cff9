/*
 * Opens the log viewer form over two generated logs in a scratch working folder. The airgap log
 * has four cycles, each written as a time stamp, a cycle number and a status. The activity log has
 * two rows of running counters and an uptime. The tests read the form's private chart, text box
 * and selector by reflection and check the percentages, the chart points and the period
 * differences it derives.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;
using Xunit;

namespace MILEDEX.Tests.ViewLogFilesPart
{
    /// <summary>
    /// The viewer started in a scratch working folder whose C:\PELNOVIK\MCU\ folder holds the logs.
    /// </summary>
    public class ViewLogFilesTests : IDisposable
    {
        private readonly string dir = Path.Combine(Path.GetTempPath(), "vlf_" + Guid.NewGuid().ToString("N"));
        private readonly string oldDir = Environment.CurrentDirectory;

        public ViewLogFilesTests()
        {
            // The scratch folder is made the current directory before any form is created, since
            // the tests read the results right after construction.
            string mcu = Path.Combine(dir, @"C:\PELNOVIK\MCU\");
            Directory.CreateDirectory(mcu);
            File.WriteAllText(Path.Combine(mcu, "AirGapLog.txt"),
                "240501 10:00\t1200\tAirgap OK\r\n240501 10:05\t1201\tDouble airgap\r\n240501 10:10\t1202\tNo Airgap\r\n240501 10:15\t1203\tAirgap OK\r\n");
            File.WriteAllText(Path.Combine(mcu, "ActivityLog.txt"),
                "240501 08:00\t120\t500\t30\t10\t1234,5\r\n240502 08:00\t131\t540\t33\t11\t1259.5\r\n");
            Environment.CurrentDirectory = dir;
        }

        public void Dispose()
        {
            Environment.CurrentDirectory = oldDir;
            Directory.Delete(dir, true);
        }

        /// <summary>
        /// Reads a private instance field of the form and casts it to the expected control type.
        /// </summary>
        private static T Get<T>(object form, string field)
        {
            return (T)form.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
        }

        [Fact]
        public void AirgapLogIsSummedUpAndChartedByTimeOrCycle()
        {
            using (var form = new ViewLogFiles.ViewLogFiles())
            {
                Chart chart = Get<Chart>(form, "chartAirGapStatus");
                // Series order: double, no, OK, cannula replaced.
                Assert.Equal(2, chart.Series[2].Points.Count);
                Assert.Single(chart.Series[0].Points);
                Assert.Equal(new DateTime(2024, 5, 1, 10, 5, 0).ToOADate(), chart.Series[0].Points[0].XValue);
                Assert.Equal(0.5, chart.Series[1].Points[0].YValues[0]);
                // 2 OK, 1 double and 1 no airgap out of 4 cycles give 50.0 %, 25.0 % and 25.0 %.
                Assert.Equal("Airgap Status (OK:50.0 %, Double:25.0 %, No airgap:25.0 %)", chart.Titles[0].Text);
                Assert.Contains("Cycles = 4\tAirgap OK=2 (50.0 %)\tDouble=1 (25.0 %)\tNo=1 (25.0 %)", Get<TextBox>(form, "tbLogfile").Text);

                Get<CheckBox>(form, "cboxCycleNr").Checked = true;
                // With the box checked the X values become cycle numbers, so the double-airgap
                // point moves to cycle 1201 and is still the only point.
                Assert.Equal(1201, chart.Series[0].Points[0].XValue);
                Assert.Single(chart.Series[0].Points);
            }
        }

        [Fact]
        public void ActivityLogShowsThePeriodDifferences()
        {
            using (var form = new ViewLogFiles.ViewLogFiles())
            {
                Get<ComboBox>(form, "cboxSelectLogfile").SelectedIndex = 1;
                Assert.False(Get<Chart>(form, "chartAirGapStatus").Visible);
                // Each count is the second row minus the first: 131 − 120 = 11 startups, 540 − 500
                // = 40 analyses, 33 − 30 = 3 rinses and 11 − 10 = 1 cleaning. The uptime is 1259.5
                // − 1234.5 = 25 hours, which holds only if the comma in "1234,5" is read as a
                // decimal mark.
                Assert.EndsWith("Time interval = 240501 08:00 - 240502 08:00\r\nStartups = 11\tAnalyses=40\tRinses=3\tCleaning=1\tUptime=25 hours\r\n",
                    Get<TextBox>(form, "tbLogfile").Text);
            }
        }
    }
}
