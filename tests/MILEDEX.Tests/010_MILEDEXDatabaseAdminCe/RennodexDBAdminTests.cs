/*
 * Tests the single RennodexDBAdmin instance against one database file that a class fixture creates
 * once in a scratch working folder. Every test shares that file, so rows added by one test stay
 * for the others, and a test that changes a value must put it back. The fixture enters the folder
 * only while it calls InitiateDatabase. Each test's constructor then enters the folder again and
 * its Dispose returns to the previous folder. The tests go through both the concrete class and its
 * IDatabaseAdminCe view, covering seeded values, stored rows, export, the structure updater and
 * restore from backup.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Text;
using System.Threading;
using MILEDEX.Database;
using MILEDEX.DatabaseAdminCe;
using Xunit;

namespace MILEDEX.Tests.DatabaseAdminCe010
{
    /// <summary>
    /// RennodexDBAdmin is one instance per process with one database file, C:\PELNOVIK\MCU\RennodexDB.sdf,
    /// a literal name in the working folder under Mono: the fixture creates it once in a scratch folder,
    /// as the loader does, and every test runs in that folder.
    /// </summary>
    [Collection("CurrentDirectory")]
    public class RennodexDBAdminTests : IClassFixture<RennodexDBAdminTests.NewDatabase>, IDisposable
    {
        private const string Sdf = @"C:\PELNOVIK\MCU\RennodexDB.sdf";
        private const string Bak = @"C:\PELNOVIK\MCU\RennodexDB.bak";

        /// <summary>
        /// Created by xUnit before the first test of the class and disposed after the last, so
        /// InitiateDatabase runs once per class.
        /// </summary>
        public class NewDatabase : IDisposable
        {
            /// <summary>
            /// A fresh GUID name keeps runs from reusing each other's folder.
            /// </summary>
            public readonly string Work = Path.Combine(Path.GetTempPath(), "t010_" + Guid.NewGuid().ToString("N"));

            public NewDatabase()
            {
                string oldDir = Environment.CurrentDirectory;
                Directory.CreateDirectory(Work);
                Environment.CurrentDirectory = Work;
                try
                {
                    Assert.True(RennodexDBAdmin.GetUniqueInstance().InitiateDatabase());
                }
                finally
                {
                    // Restored in finally so a failed InitiateDatabase does not leave the process
                    // in the scratch folder.
                    Environment.CurrentDirectory = oldDir;
                }
            }

            public void Dispose()
            {
                // The connections are closed before the folder is deleted so the database file is
                // not held open, and any delete error is swallowed so cleanup cannot fail the run.
                RennodexDBAdmin.GetUniqueInstance().TotalCloseConnection(false);
                try { Directory.Delete(Work, true); } catch { }
            }
        }

        private readonly string oldDir = Environment.CurrentDirectory;
        private readonly RennodexDBAdmin admin = RennodexDBAdmin.GetUniqueInstance();
        /// <summary>
        /// The same object as admin, typed as the interface so the calls go through
        /// IDatabaseAdminCe.
        /// </summary>
        private readonly IDatabaseAdminCe core = RennodexDBAdmin.GetUniqueInstance();

        public RennodexDBAdminTests(NewDatabase db)
        {
            Environment.CurrentDirectory = db.Work;
        }

        public void Dispose()
        {
            Environment.CurrentDirectory = oldDir;
        }

        [Fact]
        public void NewDatabaseHoldsWhatTheLoaderAndCoreRead()
        {
            Assert.IsType<int>(admin.GetSingle("Machine", "GuiCode"));
            Assert.False((bool)admin.GetSingle("Machine", "SimulatorAdapter"));
            // Also guards UpdaterRefusesARevisionBelow8AndPassesRevision8, whose finally step must
            // restore revision 8 for this check to hold in any test order.
            Assert.Equal(8, core.GetSingle("Machine", "DBRevision"));
            // positions, rack holders and the hardware of the seeded version
            Assert.Equal(2, core.GetSingle("Machine", "Hardware"));
            // The long GetSingle form takes the table, the column to read, the key column, its SQL
            // type and size (0 for Int) and the key value.
            Assert.IsType<int>(core.GetSingle("XYZPosition", "ID", "Name", SqlDbType.NVarChar, 50, "Normal"));
            Assert.IsType<int>(core.GetSingle("RackHolder", "NormalPos", "Code", SqlDbType.Int, 0, 3));
        }

        [Fact]
        public void ReagentCalibrationAndEventAreStoredAndReadBack()
        {
            DateTime expire = new DateTime(2031, 1, 1);
            // A reagent composite is keyed by the numbers 2 and 77, the expiry date and the
            // composite name, and the update and the read must repeat all four. Here the volume
            // goes from 300 to 280.
            core.AddReagentComposite("LactateReagentComposite", 2, 77, expire, 300);
            core.UpdateReagentCompositeRemainingVolume(2, 77, expire, "LactateReagentComposite", 280);
            Assert.Equal(280, core.GetReagentCompositeRemainingVolume(2, 77, expire, "LactateReagentComposite"));

            int calibration = core.AddCalibration(2, 77, expire, "LactateReagent", "Normal", DateTime.Now, 3);
            int admission = core.AddAdmission("no serial assigned", null, DateTime.Now, out Guid unique);
            int anEvent = core.AddEvent(admission, new DateTime(2024, 5, 6, 7, 8, 9), "Cassette changed");
            // The readers from GetCalibration and GetEvents are read over a connection the caller
            // opens, so it is closed in finally once both readers are disposed.
            core.OpenConnection();
            try
            {
                using (IDataReader rdr = core.GetCalibration(2, 77, expire, "LactateReagent"))
                {
                    Assert.True(rdr.Read());
                    Assert.Equal(calibration, rdr.GetInt32(rdr.GetOrdinal("ID")));
                    Assert.Equal(3, rdr.GetInt32(rdr.GetOrdinal("CalibrationOrder")));
                }
                using (IDataReader rdr = core.GetEvents(admission))
                {
                    Assert.True(rdr.Read());
                    Assert.Equal(anEvent, rdr.GetInt32(rdr.GetOrdinal("ID")));
                    Assert.Equal("Cassette changed", rdr.GetString(rdr.GetOrdinal("Text")));
                    Assert.Equal(new DateTime(2024, 5, 6, 7, 8, 9), rdr.GetDateTime(rdr.GetOrdinal("EventTime")));
                }
            }
            finally
            {
                core.CloseConnection();
            }
            // The Guid handed back through the out parameter must equal the UniqueID column stored
            // on the admission row.
            Assert.Equal(unique, core.GetSingle("Admission", "UniqueID", "ID", SqlDbType.Int, 0, admission));
        }

        [Fact]
        public void APatientGivenANewIdKeepsItsAdmissions()
        {
            core.AddPatient("P-OLD", "Ann", "Berg");
            int admission = core.AddAdmission("no serial assigned", "P-OLD", DateTime.Now, out Guid unique);
            // The new patient ID has to reach the Patient column of the admission that already
            // points at the patient.
            core.UpdatePatient("P-OLD", "P-NEW", "Ann", "Berg");
            Assert.Equal("P-NEW", core.GetSingle("Admission", "Patient", "ID", SqlDbType.Int, 0, admission));
        }

        [Fact]
        public void UpdaterRefusesARevisionBelow8AndPassesRevision8()
        {
            core.UpdateTable("Machine", "DBRevision", SqlDbType.Int, 0, 7);
            try
            {
                // Revision 7 is one below the lowest the updater accepts, so it must throw with
                // that exact message.
                Exception e = Assert.Throws<ApplicationException>(() => admin.UpdateDatabaseStructure(Sdf));
                Assert.Equal("Database is too old. Cannot be updated.", e.Message);
            }
            finally
            {
                core.UpdateTable("Machine", "DBRevision", SqlDbType.Int, 0, 8);
            }
            Assert.True(admin.UpdateDatabaseStructure(Sdf));
        }

        [Fact]
        public void ExportGivesEachTableAsXml()
        {
            var docs = new Dictionary<string, string>();
            var progress = new List<uint>();
            // The first callback receives each table's XML as UTF-16 bytes, its table name and an
            // error string that must be empty. The second receives a percentage and a table name.
            core.TransmitDatabase("SN-7", (xml, table, error) =>
            {
                Assert.Equal("", error);
                docs[table] = Encoding.Unicode.GetString(xml);
            }, (percent, table) => progress.Add(percent));

            Assert.Contains("<f ProviderType=\"12\" ColumnSize=\"50\" ColumnOrdinal=\"0\">SerialNo</f>", docs["Machine"]);
            Assert.Contains("<r><c>no serial assigned</c><c>8</c>", docs["Machine"]);
            Assert.Contains("Serial=\"SN-7\"", docs["XYZPosition"]);
            Assert.Equal(0u, progress[0]);
            // The first progress report is 0, and there is exactly one report per exported table.
            Assert.Equal(docs.Count, progress.Count);
        }

        [Fact]
        public void HighControlLevelIsAboveTheMediumOne()
        {
            // The calibrator responses are set up first, since the nominal levels are read from
            // them.
            core.InitiateCalibratorResponses("");
            Assert.Equal(220, core.GetNominalControlLevel("AutoControlMedium", "Pyruvate"));
            Assert.Equal(660, core.GetNominalControlLevel("AutoControlHigh", "Pyruvate"));
        }

        [Fact]
        public void BadFileIsRestoredFromTheBackup()
        {
            // a backup request is carried out at the next start, and the copy kept as the backup
            core.AddRequestToBackupDB();
            Assert.True(admin.InitiateDatabase());
            // The backup is made after InitiateDatabase returns, so the test polls for up to 50 ×
            // 100 ms = 5 s before it checks.
            for (int i = 0; i < 50 && !File.Exists(Bak); i++)
                Thread.Sleep(100);
            Assert.True(File.Exists(Bak));

            // Plain text in place of the database file makes the next start find a corrupt file.
            File.WriteAllText(Sdf, "not a database");
            // what answering Yes to the "corrupt database" question leaves for the next start
            File.WriteAllText(@"C:\MDIA\MCU\DBBackupHandling.txt", "restore");
            Assert.True(admin.InitiateDatabase());
            // The seeded serial number reads back only if the data came from the backup copy.
            Assert.Equal("no serial assigned", core.GetMachineSerialNo());
        }
    }
}
