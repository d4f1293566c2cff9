/*
 * Runs the whole core end to end through its view controller. One CoreFixture is shared by every
 * test in CoreTests: it starts the tunnel host script in a new temporary folder, makes that folder
 * current and builds the database there. It then attaches the adapter, database handler,
 * calibration factory and a CollectingView to the loader, starts the core thread and waits for
 * initialization to report Ready. The tests call the controller and wait for the run information
 * the view collects, read tables back through the database admin, or build internal core types by
 * reflection with the Any flags. Dispose stops the core and the host and deletes the folder.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using MILEDEX.CoreLibrary;
using MILEDEX.DatabaseAdminCe;
using MILEDEX.RennodexErrors;
using MILEDEX.RunInformation;
using MILEDEX.SeriesBase;
using MILEDEX.ViewLibrary;
using MILEDEX.ViewLibrary.Enumerations;
using MILEDEX.ViewLibrary.Interfaces;
using Xunit;

namespace MILEDEX.Tests.CoreTests
{
    /// <summary>A view as the GUIs are one: it takes the controller and collects the run information.</summary>
    public sealed class CollectingView : IView
    {
        /// <summary>
        /// Filled only by AttachViewController; the fixture uses it straight after
        /// loader.AttachView, before StartCore.
        /// </summary>
        public IViewController Controller;
        /// <summary>
        /// Every run information ever dispatched is kept for the fixture's life, so WaitFor also
        /// finds entries that arrived before it was called; DispatchInfo and WaitFor both lock the
        /// list, as they may run on different threads.
        /// </summary>
        public readonly List<RunInfo> Infos = new List<RunInfo>();
        public void AttachViewController(IViewController aViewController) { Controller = aViewController; }
        public void DispatchInfo(RunInfo aRunInfo) { lock (Infos) Infos.Add(aRunInfo); }
        /// <summary>
        /// Errors are dropped here; a test sees a failure only through run information that is
        /// missing or wrong.
        /// </summary>
        public void Error(RennodexError anError) { }
        public Form GetMainForm() { return null; }

        /// <summary>
        /// Returns the first matching entry in arrival order, so an older match wins over a newer
        /// one; returns null once the time runs out, e.g. 120 seconds become a 120000 ms limit.
        /// </summary>
        public T WaitFor<T>(Func<T, bool> condition, int seconds) where T : RunInfo
        {
            T found = null;
            // found is assigned inside the predicate, which is re-checked under the lock until it
            // holds or the limit passes; on timeout found keeps the value of the last check, null.
            SpinWait.SpinUntil(() => { lock (Infos) return (found = Infos.OfType<T>().FirstOrDefault(condition)) != null; }, seconds * 1000);
            return found;
        }
    }

    /// <summary>
    /// The core joined as the loader joins it: the database of 010 in a scratch folder, the adapter over the
    /// tunnel to the tunnel host stand-in, the real calibration factory, a view; StartCore runs initialization.
    /// </summary>
    public sealed class CoreFixture : IDisposable
    {
        /// <summary>
        /// A separate folder per fixture; the "N" format gives 32 hex digits with no dashes, so the
        /// name needs no quoting in the bash commands.
        /// </summary>
        public readonly string Dir = Path.Combine(Path.GetTempPath(), "core009_" + Guid.NewGuid().ToString("N"));
        public readonly CollectingView View = new CollectingView();
        /// <summary>
        /// Read at field initialization, before the constructor changes the current directory;
        /// restored in Dispose and when attaching the adapter fails.
        /// </summary>
        private readonly string previousDir = Directory.GetCurrentDirectory();

        /// <summary>
        /// Glucose reagent and calibrator put in as custom bottles (positions 1 and 6, as the cassette form does;
        /// no cassette code): the core calibrates them itself, a blank and two calibrator injections.
        /// </summary>
        public readonly Lazy<CalibrationCompletedRI> GlucoseCalibrated;

        public CoreFixture()
        {
            // Lazy with the default thread-safe mode runs the calibration at most once, for
            // whichever test reads Value first; its result, including a null from a timed-out
            // wait, is then reused by every later reader.
            GlucoseCalibrated = new Lazy<CalibrationCompletedRI>(() =>
            {
                View.Controller.UpdateBottlePosition(1, new MILEDEX.ViewLibrary.DataClasses.BottleInfo_ReagentComposite { SolutionIDCode = "GlucoseReagentComposite", analyteCode = "Glucose" });
                View.Controller.UpdateBottlePosition(6, new MILEDEX.ViewLibrary.DataClasses.BottleInfo_Calibrator { SolutionIDCode = "Calibrator1" });
                View.Controller.Recalibrate("Glucose");
                // Allows up to 540 seconds for the blank and both calibrator injections to finish.
                return View.WaitFor<CalibrationCompletedRI>(ri => ri.AnalyteCode == "Glucose", 540);
            });
            // The script gets the scratch folder as its argument; the kill commands later read
            // host.pid from that folder, and Bash fails the fixture on a non-zero exit.
            Bash(Path.Combine(RepoRoot(), "stubs", "RemoteTunnelHost", "start-host.sh") + " " + Dir);
            // Made current before the database is set up, so relative file paths resolve inside
            // the scratch folder; where backslash is no path separator, the C:\ paths used below
            // are plain file names in this folder too.
            Directory.SetCurrentDirectory(Dir);
            RennodexDBAdmin db = RennodexDBAdmin.GetUniqueInstance();
            Assert.True(db.InitiateDatabase());
            CoreLoader loader = CoreLoader.GetUniqueInstance();
            try
            {
                // The adapter is given the first line of the host file as its argument.
                loader.AttachAdapter(new MILEDEX.Adapter.RemoteHWAdapter(File.ReadAllLines(@"C:\PELNOVIK\MCU\RemoteTunnelHost.txt")[0]));
            }
            catch
            {
                // The adapter's tunnel listens on port 12345 of this machine; another holder of it fails the class.
                Bash("kill $(cat " + Path.Combine(Dir, "host.pid") + ")");
                // A fixture whose constructor throws is never disposed, so the host is killed and
                // the directory restored here before the exception is rethrown.
                Directory.SetCurrentDirectory(previousDir);
                throw;
            }
            // The database handler, calibration factory and adapter are all attached before Build.
            loader.AttachDBHandler(db);
            loader.AttachCalibrationFactory(new MILEDEX.Calculations.CalibrationFactory());
            loader.Build();
            // The thread is created before the view is attached but only started after it, and it
            // is stored statically because Dispose joins it.
            CoreLoader.CoreThread = new Thread(loader.Run);
            loader.AttachView(View);
            CoreLoader.CoreThread.Start();
            View.Controller.StartCore();
            // Waits up to 120 seconds without checking the result;
            // StartCoreRunsTheInitializationToTheEnd asserts it.
            View.WaitFor<InitializingRI>(ri => ri.Ready, 120);
        }

        public void Dispose()
        {
            // Teardown order: running work is aborted and the view detached so nothing more is
            // dispatched to it, then the core thread is aborted and joined, connections closed and
            // the host killed, and only then is the folder deleted.
            View.Controller.AbortRunningWorkPackages();
            CoreLoader.GetUniqueInstance().DetachView(View);
            CoreLoader.GetUniqueInstance().AbortCoreThread();
            // The aborted packages still move to their safe havens through the tunnel host.
            CoreLoader.CoreThread.Join(60000);
            MILEDEX.Common.TcpDataDispatchCentral.CloseAll();
            Bash("kill $(cat " + Path.Combine(Dir, "host.pid") + ")");
            // The old directory is made current again before the scratch folder is deleted.
            Directory.SetCurrentDirectory(previousDir);
            Directory.Delete(Dir, true);
        }

        /// <summary>
        /// CallerFilePath supplies this source file's path at compile time; three levels up from
        /// its folder, tests/&lt;project&gt;/&lt;folder&gt;/, is the repository root.
        /// </summary>
        private static string RepoRoot([CallerFilePath] string here = "") => Path.GetFullPath(Path.Combine(Path.GetDirectoryName(here), "..", "..", ".."));

        private static void Bash(string command)
        {
            // The command goes to bash -c inside double quotes, and the process is started
            // directly rather than through the shell.
            using (Process p = Process.Start(new ProcessStartInfo("bash", "-c \"" + command + "\"") { UseShellExecute = false }))
            {
                // Waits with no time limit, then fails the fixture on any non-zero exit code.
                p.WaitForExit();
                Assert.Equal(0, p.ExitCode);
            }
        }
    }

    /// <summary>
    /// All tests share one running core and one database, so each uses its own patient ID (P1 to
    /// P7) to keep its admissions apart.
    /// </summary>
    public class CoreTests : IClassFixture<CoreFixture>
    {
        private readonly CoreFixture core;
        private IViewController Controller => core.View.Controller;

        public CoreTests(CoreFixture fixture)
        {
            core = fixture;
        }

        /// <summary>
        /// Begins an admission with an empty int array and attaches a patient with the given ID to
        /// it, returning the admission.
        /// </summary>
        private MILEDEX.Data.PatientAdmission Admit(string patientID)
        {
            MILEDEX.Data.PatientAdmission admission = Controller.BeginNewAdmission(new int[0]);
            Controller.UpdateAdmission(admission, new MILEDEX.Data.Patient { PatientID = patientID, FirstName = "Ann", LastName = "Lee" }, "note");
            return admission;
        }

        [Fact]
        public void StartCoreRunsTheInitializationToTheEnd()
        {
            // The fixture has already waited, so one second is enough; if its wait timed out, done
            // is null and the Success check throws.
            InitializingRI done = core.View.WaitFor<InitializingRI>(ri => ri.Ready, 1);
            // Initialization must also have reported at least once while not yet Ready.
            Assert.NotNull(core.View.WaitFor<InitializingRI>(ri => !ri.Ready, 1));
            Assert.True(done.Success);
        }

        /// <summary>Run information queued while no view is attached does not stop the updates to a view attached again.</summary>
        [Fact]
        public void RunInformationReachesAViewAttachedAgain()
        {
            // DispatchRunInformation is reached by name on the controller's concrete type; an
            // exception it throws arrives wrapped in a TargetInvocationException.
            Action<RunInfo> dispatch = ri => Controller.GetType().GetMethod("DispatchRunInformation").Invoke(Controller, new object[] { ri });
            CoreLoader.GetUniqueInstance().DetachView(core.View);
            // Dispatched while the view is detached, so this entry is never expected in Infos.
            dispatch(new SimpleStatusRI());
            CoreLoader.GetUniqueInstance().AttachView(core.View);
            SimpleStatusRI later = new SimpleStatusRI();
            dispatch(later);
            // Matched by reference, so only the instance sent after re-attaching passes.
            Assert.NotNull(core.View.WaitFor<SimpleStatusRI>(ri => ri == later, 20));
        }

        /// <summary>
        /// ModifyEvent moves the event one minute later and renames it; after a reload exactly one
        /// point must remain, with the new time and text.
        /// </summary>
        [Fact]
        public void AnEventIsStoredChangedAndDeletedForTheActiveAdmission()
        {
            Admit("P1");
            PatientIdentifier patient = new PatientIdentifier("P1");
            DateTime time = new DateTime(2026, 1, 2, 3, 4, 5);
            Controller.AddEvent(patient, time, "Event A");
            Controller.ModifyEvent(patient, time, "Event A", time.AddMinutes(1), "Event B");
            Controller.ReloadEventSeriesFromDB();
            EventPoint stored = (EventPoint)Assert.Single(Controller.GetEventSeries(patient).theEventPoints.ToArray());
            // Time and text are compared together as one array.
            Assert.Equal(new object[] { time.AddMinutes(1), "Event B" }, new object[] { stored.Time, stored.EventText });
            // Deleting by the old time must find nothing and return false; only the new time and
            // text delete the event.
            Assert.False(Controller.DeleteEvent(patient, time, "Event B"));
            Assert.True(Controller.DeleteEvent(patient, time.AddMinutes(1), "Event B"));
            Controller.ReloadEventSeriesFromDB();
            Assert.Empty(Controller.GetEventSeries(patient).theEventPoints);
        }

        [Fact]
        public void TheXmlDataServerSendsTheEventToItsClient()
        {
            // The test is the client that the core's XML server connects to, so it listens on
            // loopback before setting the remote client.
            TcpListener client = new TcpListener(IPAddress.Loopback, 47011);
            client.Start();
            try
            {
                Controller.SetRemoteClient("127.0.0.1", 47011, ExportProtocolEnum.XML);
                Admit("P2");
                Controller.AddEvent(new PatientIdentifier("P2"), DateTime.Now, "Sample taken");
                StringBuilder received = new StringBuilder();
                using (TcpClient connection = client.AcceptTcpClient())
                {
                    NetworkStream stream = connection.GetStream();
                    // A read that waits more than 20 seconds throws, which ends the loop and fails
                    // the test.
                    stream.ReadTimeout = 20000;
                    byte[] buffer = new byte[4096];
                    // Bytes are decoded as UTF-16 (Encoding.Unicode) and appended until the event
                    // text appears.
                    while (!received.ToString().Contains("Sample taken"))
                        received.Append(Encoding.Unicode.GetString(buffer, 0, stream.Read(buffer, 0, buffer.Length)));
                }
                Assert.Contains("<Connection>Open</Connection>", received.ToString());
                Assert.Contains("<PatientID>P2</PatientID>", received.ToString());
            }
            finally
            {
                // An empty host and port 0 are set so later tests send nothing, and the listener
                // is then stopped.
                Controller.SetRemoteClient("", 0, ExportProtocolEnum.XML);
                client.Stop();
            }
        }

        /// <summary>
        /// An admission file with lactate and pyruvate results is imported, loaded and exported again; the
        /// L/P ratio comes from the loaded series.
        /// </summary>
        [Fact]
        public void AnImportedAdmissionIsLoadedWithItsRatioAndExportedAgain()
        {
            Guid id = Guid.NewGuid();
            string file = Path.Combine(core.Dir, "import.xml");
            // 2 mM lactate and 100 µM pyruvate: 100 µM is 0.1 mM, and 2 / 0.1 gives the ratio 20
            // asserted below.
            File.WriteAllText(file, Admission(id, "P3", Recording("mM", "Lactate", "2") + Recording("µM", "Pyruvate", "100")));
            Controller.ReadPatientAdmissionsFromFile(file, false);

            // Single also checks that the import made exactly one admission for P3.
            MILEDEX.Data.PatientAdmission admission = Assert.Single(Controller.GetAllAdmissions("P3"));
            Controller.LoadAdmission(admission.IdentityDB);
            PatientIdentifier patient = new PatientIdentifier("P3");
            Assert.Equal(2.0, ((XYPoint)Assert.Single(Controller.GetSeries(patient, "I", "Lactate").theXYPoints.ToArray())).Concentration, 6);
            Series ratio = Controller.GetRatio(patient, "I", "LPRatio", "Lactate", "Pyruvate", 60);
            Assert.Equal(20.0, ((XYPoint)Assert.Single(ratio.theXYPoints.ToArray())).Concentration, 6);

            Directory.CreateDirectory(@"C:\PELNOVIK\SDMEMORY\");
            Controller.SavePatientAdmissionsToFiles(new[] { admission }, @"C:\PELNOVIK\SDMEMORY\", false);
            // The export is searched for under the scratch folder by the admission's unique ID;
            // exactly one file other than the import must match.
            string written = File.ReadAllText(Directory.GetFiles(core.Dir, "*" + id + ".xml", SearchOption.AllDirectories).Single(f => f != file));
            Assert.Contains("<PatientID>P3</PatientID>", written);
            Assert.Contains("<AnalyteCode>Pyruvate</AnalyteCode>", written);
        }

        /// <summary>The export writes no Status for an OK point (nor for one above the measuring max): it is imported as OK.</summary>
        [Fact]
        public void AnImportedPointWithoutStatusIsOk()
        {
            string file = Path.Combine(core.Dir, "nostatus.xml");
            // The Status element is removed, so the point is read without one.
            File.WriteAllText(file, Admission(Guid.NewGuid(), "P6", Recording("mM", "Lactate", "2").Replace("<Status>OK</Status>", "")));
            Controller.ReadPatientAdmissionsFromFile(file, false);
            Controller.LoadAdmission(Assert.Single(Controller.GetAllAdmissions("P6")).IdentityDB);
            XYPoint point = (XYPoint)Assert.Single(Controller.GetSeries(new PatientIdentifier("P6"), "I", "Lactate").theXYPoints.ToArray());
            Assert.Equal(SampleStatusCode.measurement_OK, point.SampleStatus);
        }

        /// <summary>A tap handled while an admission's series load (the load lets window messages through) begins a new admission.</summary>
        [Fact]
        public void AnAdmissionBegunWhileTheSeriesLoadIsKept()
        {
            string file = Path.Combine(core.Dir, "load.xml");
            File.WriteAllText(file, Admission(Guid.NewGuid(), "P7", Recording("mM", "Lactate", "2")));
            Controller.ReadPatientAdmissionsFromFile(file, false);
            MILEDEX.Data.PatientAdmission begun = null;
            // BeginInvoke posts the call to this thread through the control's handle; it runs only
            // when messages are pumped, i.e. during LoadAdmission, and otherwise begun stays null
            // and the Contains check fails.
            using (Control tap = new Control())
            {
                tap.CreateControl();
                tap.BeginInvoke(new Action(() => begun = Controller.BeginNewAdmission(new int[0])));
                Controller.LoadAdmission(Assert.Single(Controller.GetAllAdmissions("P7")).IdentityDB);
            }
            Assert.Contains(begun, Controller.GetActiveAdmissions());
            // The load must still give the single imported lactate point.
            Assert.Single(Controller.GetSeries(new PatientIdentifier("P7"), "I", "Lactate").theXYPoints.ToArray());
        }

        /// <summary>The USB stick's folder is USB_STORE itself ("D:\", a folder of that name here).</summary>
        [Fact]
        public void AnAdmissionIsExportedToTheUsbStick()
        {
            MILEDEX.Data.PatientAdmission admission = Admit("P5");
            Directory.CreateDirectory(MILEDEX.Common.CommonConstants.USB_STORE);
            Controller.SavePatientAdmissionsToFiles(new[] { admission }, MILEDEX.Common.CommonConstants.USB_STORE, false);
            Assert.Contains(Directory.GetFiles(MILEDEX.Common.CommonConstants.USB_STORE, "*.xml", SearchOption.AllDirectories), f => File.ReadAllText(f).Contains("<PatientID>P5</PatientID>"));
        }

        [Fact]
        public void ABlankAndACalibrationComputeCoefficients()
        {
            Assert.NotNull(core.GlucoseCalibrated.Value);
            // Only the factor and success arrays are checked; the last entries must show a
            // successful calibration with a positive factor.
            Controller.GetCalibrationFactors("Glucose", out double[] factors, out _, out _, out _, out bool[] success, out _, out _, out _);
            Assert.True(success.Last());
            Assert.True(factors.Last() > 0);
            List<object[]> injections = Rows("CalibrationInjection");
            // ID, Calibration, Blank, InjectionTime, WaterValue, Offset, Approved, A, B, C, D, Res2Sum
            Assert.Contains(injections, row => Convert.ToBoolean(row[2]) && Convert.ToDouble(row[7]) != 0);
            // Exactly two non-blank, approved rows must have a positive B (column 8), one per
            // calibrator injection.
            Assert.Equal(2, injections.Count(row => !Convert.ToBoolean(row[2]) && Convert.ToBoolean(row[6]) && Convert.ToDouble(row[8]) > 0));
        }

        [Fact]
        public void ASampleInAVialGivesAStoredResult()
        {
            Assert.NotNull(core.GlucoseCalibrated.Value);
            // Vial detection is turned off so that presence is set by the test with
            // SetVialPresence rather than detected.
            Controller.SetVialDetection(false);
            MILEDEX.Data.PatientAdmission admission = Controller.BeginNewAdmission(new[] { 1 });
            Controller.UpdateAdmission(admission, new MILEDEX.Data.Patient { PatientID = "P4", FirstName = "Cy", LastName = "Dahl" }, "");
            Controller.SetCatheterLocation(1, "I");
            Controller.OpenVialRack();
            // The rack must report itself ejected with code 2 before the vial is set and the rack
            // closed.
            Assert.NotNull(core.View.WaitFor<RackHolderRI>(ri => ri.Ejected && ri.Code == 2, 60));
            Controller.SetVialPresence(1, true);
            Controller.CloseVialRack();
            MeasurementPointAddedRI result = core.View.WaitFor<MeasurementPointAddedRI>(ri => ri.AnalyteCode == "Glucose", 180);
            Assert.NotNull(result);
            Assert.InRange(result.MeasuredConcentration, 2.0, 3.5); // the vials hold half the calibrator's 5.55 mM
            // The stored row is found by matching its concentration to the reported one within
            // 1e-6.
            Assert.Contains(Rows("MDMeasurement"), row => Math.Abs(Convert.ToDouble(row[5]) - result.MeasuredConcentration) < 1e-6); // ..., Concentration
        }

        /// <summary>The randomized analysis order draws priorities over the whole int range; the higher one sorts first.</summary>
        [Fact]
        public void TheRandomAnalysisOrderSortsTheHigherPriorityFirst()
        {
            System.Reflection.Assembly coreAssembly = typeof(CoreLoader).Assembly;
            Type wpType = coreAssembly.GetType("MILEDEX.WorkPackages.MDSampleInjectionWP");
            // The boolean argument lets Activator use a non-public parameterless constructor.
            object high = Activator.CreateInstance(wpType, true), low = Activator.CreateInstance(wpType, true);
            System.Reflection.FieldInfo priority = wpType.GetField("Priority", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
            // Values near both ends of int: (int.MaxValue - 1) - (int.MinValue + 1) is 4294967293,
            // beyond int's range, so the order has to come from a comparison rather than from the
            // difference.
            priority.SetValue(high, int.MaxValue - 1);
            priority.SetValue(low, int.MinValue + 1);
            object comparer = Activator.CreateInstance(coreAssembly.GetType("MILEDEX.Scheduling.AnalysisOrderPrioritizer+WPComparerPrio"),
                System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic, null, new object[] { false, false }, null);
            // A negative result sorts the first argument, the higher priority, first.
            Assert.True((int)comparer.GetType().GetMethod("Compare").Invoke(comparer, new[] { high, low }) < 0);
        }

        /// <summary>On the reagent axis, whose values grow outwards, a position out beyond the hatch trigger needs the hatch open.</summary>
        [Fact]
        public void AReagentPositionOutBeyondTheHatchTriggerNeedsTheHatchOpen()
        {
            Type positionType = typeof(CoreLoader).Assembly.GetType("MILEDEX.CannulaStop.XYZPosition");
            uint trigger = (uint)positionType.GetField("REAGENT_HATCH_TRIGGER_POSITION", Any).GetValue(null);
            object position = Activator.CreateInstance(positionType, true);
            // A position 1000 past the trigger; the check must hold with true and not with false.
            positionType.GetMethod("SetReaPosition", Any).Invoke(position, new object[] { trigger + 1000 });
            Assert.True((bool)positionType.GetMethod("HatchMustBeOpen", Any).Invoke(position, new object[] { true }));
            Assert.False((bool)positionType.GetMethod("HatchMustBeOpen", Any).Invoke(position, new object[] { false }));
        }

        /// <summary>An uptime update after a gap of over an hour leaves the gap out and counts on from there.</summary>
        [Fact]
        public void AnUptimeGapOfOverAnHourIsLeftOutOfTheTotal()
        {
            Type machineType = typeof(CoreLoader).Assembly.GetType("MILEDEX.DeviceProxies.Machine");
            object machine = machineType.GetMethod("GetUniqueInstance", Any).Invoke(null, null);
            System.Reflection.PropertyInfo total = machineType.GetProperty("TotalUptime", Any);
            TimeSpan before = (TimeSpan)total.GetValue(machine);
            lock (machine)
                machineType.GetField("lastUpdateOfTotalUptime", Any).SetValue(machine, DateTime.Now.AddHours(-2));
            machineType.GetMethod("UpdateTotalUptime", Any).Invoke(machine, new object[] { false });
            // Had the two-hour gap been counted, the total would have grown by about two hours; it
            // must grow by under a minute.
            Assert.True((TimeSpan)total.GetValue(machine) < before + TimeSpan.FromMinutes(1));
        }

        /// <summary>A temperature check made while the scheduler is aborted leaves nothing pending: after resume the next check queues an adjustment.</summary>
        [Fact]
        public void ATemperatureCheckWhileAbortedDoesNotBlockTheNextOne()
        {
            object manager = WithOwnScheduler("TemperatureManager", out object scheduler, out object prioritizer);
            // The first check runs while the scheduler is aborted; the second, after Resume, must
            // still leave work in the prioritizer for Next to return.
            scheduler.GetType().GetMethod("Abort").Invoke(scheduler, null);
            manager.GetType().GetMethod("DoCheckStatus", Any).Invoke(manager, null);
            scheduler.GetType().GetMethod("Resume").Invoke(scheduler, null);
            manager.GetType().GetMethod("DoCheckStatus", Any).Invoke(manager, null);
            Assert.NotNull(prioritizer.GetType().GetMethod("Next", Any).Invoke(prioritizer, null));
        }

        /// <summary>A calibrator injection samples its calibration's calibrator, not the first calibrator loaded.</summary>
        [Fact]
        public void ACalibratorInjectionSamplesItsCalibrationsCalibrator()
        {
            object manager = WithOwnScheduler("CalibrationManager", out _, out object prioritizer);
            MILEDEX.CannulaStop.Calibrator first = new MILEDEX.CannulaStop.Calibrator { theCalibratorType = new CalibratorType() };
            MILEDEX.CannulaStop.Calibrator second = new MILEDEX.CannulaStop.Calibrator { theCalibratorType = new CalibratorType() };
            Reagent reagent = new Reagent { theReagentType = new ReagentType() };
            ((List<MILEDEX.CannulaStop.Calibrator>)manager.GetType().GetField("theCalibrators", Any).GetValue(manager)).AddRange(new[] { first, second });
            ((List<Reagent>)manager.GetType().GetField("theReagents", Any).GetValue(manager)).Add(reagent);
            // The calibration is built with the second calibrator, so sampling the first one
            // loaded would fail Assert.Same.
            object calibration = Activator.CreateInstance(typeof(Calibration), Any, null, new object[] { reagent, second, null }, null);
            manager.GetType().GetMethod("CreateCalibratorInjectionWP", Any).Invoke(manager, new[] { calibration });
            object injection = prioritizer.GetType().GetMethod("Next", Any).Invoke(prioritizer, null);
            Assert.Same(second, injection.GetType().GetField("theSample", Any).GetValue(injection));
        }

        /// <summary>In a reagent set, a reagent after the pyruvate reagent keeps the Normal linearity interval.</summary>
        [Fact]
        public void AReagentAfterPyruvateInASetGetsTheNormalInterval()
        {
            object manager = WithOwnScheduler("CalibrationManager", out _, out _);
            ReagentType pyruvate = ReagentType.GetReagentTypeFromCode("PyruvateReagent"), lactate = ReagentType.GetReagentTypeFromCode("LactateReagent");
            Reagent[] reagents = { new Reagent { theReagentType = pyruvate }, new Reagent { theReagentType = lactate } };
            object set = Activator.CreateInstance(typeof(CoreLoader).Assembly.GetType("MILEDEX.DeviceProxies.ReagentSet"), true);
            ((List<Reagent>)set.GetType().GetField("theReagents", Any).GetValue(set)).AddRange(reagents);
            ((List<Reagent>)manager.GetType().GetField("theReagents", Any).GetValue(manager)).AddRange(reagents);
            // The pyruvate reagent is set to the interval it already has, and the lactate reagent
            // that follows it in the set must end up with Normal.
            string before = pyruvate.theLinearityInterval.Name;
            manager.GetType().GetMethod("AddRack", Any).Invoke(manager, new[] { set });
            manager.GetType().GetMethod("SetLinearityInterval", Any).Invoke(manager, new object[] { pyruvate, before });
            Assert.Equal("Normal", lactate.theLinearityInterval.Name);
        }

        /// <summary>After repeated failures calibrating waits the whole interval, days included, since the last failure.</summary>
        [Fact]
        public void RepeatedFailuresStopCalibratingForAnIntervalOfOverADay()
        {
            object manager = WithOwnScheduler("CalibrationManager", out _, out _);
            LinearityInterval normal = new LinearityInterval("Normal");
            // A 25-hour calibration interval, longer than a day.
            Reagent reagent = new Reagent { theReagentType = new ReagentType { theLinearityInterval = normal, CalibrationInterval = TimeSpan.FromHours(25) } };
            for (int i = 0; i < 2; i++)
            {
                Calibration failed = (Calibration)Activator.CreateInstance(typeof(Calibration), Any, null, new object[] { reagent, null, normal }, null);
                // Both failures are only 3 hours old, well inside the 25 hours, so calibrating
                // must stop.
                failed.timestamp = DateTime.Now.AddHours(-3);
                reagent.theCalibrations.Add(failed);
            }
            Assert.True((bool)manager.GetType().GetMethod("ShouldStopCalibrating", Any).Invoke(manager, new object[] { reagent }));
        }

        /// <summary>
        /// Finds public and non-public, instance and static members alike, for reaching the core's
        /// internal types.
        /// </summary>
        private const System.Reflection.BindingFlags Any = System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic;

        /// <summary>A new manager of the core that requests its work from a scheduler of its own, with nothing running it.</summary>
        private static object WithOwnScheduler(string manager, out object scheduler, out object prioritizer)
        {
            // No thread runs this scheduler, so work a manager requests stays in the prioritizer,
            // where a test takes it out with Next.
            System.Reflection.Assembly coreAssembly = typeof(CoreLoader).Assembly;
            scheduler = Activator.CreateInstance(coreAssembly.GetType("MILEDEX.Scheduling.Scheduler"), true);
            prioritizer = Activator.CreateInstance(coreAssembly.GetType("MILEDEX.Scheduling.PrioritizerGenerationOne"), true);
            scheduler.GetType().GetMethod("AttachSchedulePrioritizer", Any).Invoke(scheduler, new[] { prioritizer });
            object theManager = Activator.CreateInstance(coreAssembly.GetType("MILEDEX.Scheduling." + manager), true);
            // The new manager is given this scheduler in place of any other through its
            // theScheduler field.
            theManager.GetType().GetField("theScheduler", Any).SetValue(theManager, scheduler);
            return theManager;
        }

        /// <summary>
        /// Reads a whole table into arrays in column order; the connection is closed in finally
        /// even when reading throws.
        /// </summary>
        private static List<object[]> Rows(string table)
        {
            RennodexDBAdmin db = RennodexDBAdmin.GetUniqueInstance();
            List<object[]> rows = new List<object[]>();
            db.OpenConnection();
            try
            {
                using (System.Data.IDataReader reader = db.GetTable(table))
                    while (reader.Read())
                    {
                        object[] row = new object[reader.FieldCount];
                        reader.GetValues(row);
                        rows.Add(row);
                    }
            }
            finally
            {
                db.CloseConnection();
            }
            return rows;
        }

        /// <summary>
        /// Builds an importable admission file; the patient ID is inserted as given, without XML
        /// escaping.
        /// </summary>
        private static string Admission(Guid id, string patientID, string recordings)
        {
            return "<?xml version=\"1.0\" encoding=\"utf-8\"?><Rennodex version=\"1.0\" xmlns=\"" +
                "http://www.schemas-current.example/XMLSchema/2012/PatientData.xsd\"><Admission final=\"Yes\"><UniqueID>" + id +
                "</UniqueID><Machine>M1</Machine><AdmissionDate>2026-03-01T08:00:00</AdmissionDate><AdmissionEndDate>2026-03-01T12:00:00</AdmissionEndDate>" +
                "<AdmissionNote /><Patient><PatientID>" + patientID + "</PatientID><FirstName>Bo</FirstName><LastName>Berg</LastName></Patient>" +
                recordings + "</Admission></Rennodex>";
        }

        /// <summary>
        /// One measurement with attempt 1 and Status OK; AnImportedPointWithoutStatusIsOk removes
        /// the Status element again.
        /// </summary>
        private static string Recording(string unit, string analyte, string concentration)
        {
            return "<Recording Unit=\"" + unit + "\"><CatheterLocation>I</CatheterLocation><AnalyteCode>" + analyte +
                "</AnalyteCode><Start>2026-03-01T08:00:00</Start><Measurement><TimeStamp>2026-03-01T09:00:00</TimeStamp><Concentration>" +
                concentration + "</Concentration><AttemptNo>1</AttemptNo><Status>OK</Status></Measurement></Recording>";
        }
    }
}
