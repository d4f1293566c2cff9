/*
 * Runs the AlleLia database update form against a fresh database in a temporary working directory.
 * The constructor first sets three stored values back, so each fix has something to change. It
 * builds the database through RennodexDBAdmin, writes the old values with Sql, and places the
 * loader, the DLL and the read-only ini file under C:\PELNOVIK\MCU. The test invokes the fix
 * buttons' private click handlers by name, closes the form, then reads the values back with Sql.
 * Dispose closes the admin's connection first, then restores the working directory, and only then
 * deletes the folder.
 */
using System;
using System.Data;
using System.Data.SqlServerCe;
using System.IO;
using System.Reflection;
using MILEDEX.DatabaseAdminCe;
using Xunit;

namespace MILEDEX.Tests.UpdateDBPart
{
    /// <summary>
    /// The update tool on an AlleLia device folder: a database made by 010 and set back to the values from
    /// before the fixes, the loader (for the version), statusbar_forscus.dll and a read-only CLIA ini file.
    /// </summary>
    [Collection("CurrentDirectory")]
    public class UpdateDBTests : IDisposable
    {
        private const string Db = @"Data Source = C:\PELNOVIK\MCU\RennodexDB.sdf";
        private const string Ini = @"C:\PELNOVIK\MCU\CLIA\NominalControlLevels.ini";
        /// <summary>
        /// A new name per test-class instance; xUnit creates one instance per test, so every test
        /// gets its own folder.
        /// </summary>
        private readonly string dir = Path.Combine(Path.GetTempPath(), "udb_" + Guid.NewGuid().ToString("N"));
        private readonly string oldDir = Environment.CurrentDirectory;

        public UpdateDBTests()
        {
            Directory.CreateDirectory(dir);
            Environment.CurrentDirectory = dir;
            // Asserted so that a failed creation stops the test here rather than at the first Sql
            // call.
            Assert.True(RennodexDBAdmin.GetUniqueInstance().InitiateDatabase());
            Sql("UPDATE ReagentTypeLinearityData SET BlankSlopeMax = ? WHERE ReagentTypeName = ?", 0.233, "GlycerolReagent");
            Sql("UPDATE ReagentTypeLinearityData SET BlankSlopeMax = ? WHERE ReagentTypeName = ?", 0.054, "GlutamateReagent");
            Sql("UPDATE Machine SET SpeedPipettingAspirate = ?", 1134);
            // CodeBase is a file URI; Uri.LocalPath turns it into a path that File.Copy accepts.
            File.Copy(new Uri(typeof(UpdateDB_AlleLia.FormUpdateDB).Assembly.CodeBase).LocalPath, @"C:\PELNOVIK\MCU\Loader_Rennodex.exe");
            File.WriteAllText(@"C:\PELNOVIK\MCU\statusbar_forscus.dll", "");
            File.WriteAllText(Ini, "LOT=T1\r\n");
            // Set read-only so the last assertion can show that the form cleared the flag.
            File.SetAttributes(Ini, FileAttributes.ReadOnly);
        }

        public void Dispose()
        {
            RennodexDBAdmin.GetUniqueInstance().TotalCloseConnection(false);
            Environment.CurrentDirectory = oldDir;
            Directory.Delete(dir, true);
        }

        private static object Sql(string text, params object[] values)
        {
            using (var c = new SqlCeConnection(Db))
            {
                c.Open();
                SqlCeCommand cmd = c.CreateCommand();
                cmd.CommandText = text;
                int n = 0;
                foreach (object v in values)
                    cmd.Parameters.Add("p" + n++, v is string ? SqlDbType.NVarChar : v is int ? SqlDbType.Int : SqlDbType.Float).Value = v;
                // Text starting with "SELECT" (case-sensitive) returns the first column of the
                // first row; any other text returns the affected row count.
                return text.StartsWith("SELECT") ? cmd.ExecuteScalar() : cmd.ExecuteNonQuery();
            }
        }

        private static void Click(object form, string handler)
        {
            // GetMethod returns null for an unknown handler name, and Invoke then throws
            // NullReferenceException. The handler gets a null sender and EventArgs.Empty, as a
            // click without a control would.
            form.GetType().GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { null, EventArgs.Empty });
        }

        [Fact]
        public void FixesOnAnOlderDatabaseAreWrittenAndTheIniFileIsOpened()
        {
            using (var form = new UpdateDB_AlleLia.FormUpdateDB())
            {
                // Show raises the form's Load before the title is checked and the handlers run.
                form.Show();
                Assert.StartsWith("Update AlleLia Database", form.Text);
                Click(form, "coloredButtonGlycerolFix_Click");
                Click(form, "coloredButtonGlutamateFix_Click");
                Click(form, "btnSyringeSpeedFix_Click");
                form.Close();
            }
            Assert.Equal(1.0, Convert.ToDouble(Sql("SELECT BlankSlopeMax FROM ReagentTypeLinearityData WHERE ReagentTypeName = ?", "GlycerolReagent")));
            Assert.Equal(0.2, Convert.ToDouble(Sql("SELECT BlankSlopeMax FROM ReagentTypeLinearityData WHERE ReagentTypeName = ?", "GlutamateReagent")));
            Assert.Equal(567, Convert.ToInt32(Sql("SELECT SpeedPipettingAspirate FROM Machine")));
            // DelayTimeInIntervals was not set back in the constructor; its value is checked as it
            // stands after the three fixes.
            Assert.Equal(136, Convert.ToInt32(Sql("SELECT DelayTimeInIntervals FROM ReagentType WHERE ReagentTypeName = ?", "GlucoseReagent")));
            Assert.False(File.GetAttributes(Ini).HasFlag(FileAttributes.ReadOnly));
        }
    }
}
