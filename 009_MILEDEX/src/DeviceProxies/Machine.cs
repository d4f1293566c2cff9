/*
 * Machine keeps one shared instance, built lazily by GetUniqueInstance. Build then fills its
 * references to the manager and device singletons, creates placeholder lot records and sends an
 * initialize command to the hardware. It holds instrument-wide state: lot records, rack holders,
 * bottle positions, uptime counters kept in step with DBController, cell temperature limits and
 * the sensor override masks. The Hardware setter chooses the vial detector and the cannula
 * direction flags. Vial, bottle and some temperature reads go through that detector, so they
 * depend on Hardware having been set first. TimeChanged moves every stored timestamp by a clock
 * shift and forwards the shift to each manager.
 */
using System;
using System.Collections.Generic;
using CLIAModule;
using MILEDEX.Commands;
using MILEDEX.CoreLibrary;
using MILEDEX.Scheduling;
using MILEDEX.OSAccess;
using System.Windows.Forms;
using System.IO.Ports;
using MILEDEX.Common;
using MILEDEX.AdapterLibrary;
using TalnoVex;

namespace MILEDEX.DeviceProxies
{
    /// <summary>
    /// Represents the instrument.
    /// 
    /// A singleton class
    /// </summary>
    internal class Machine : MILEDEX.DeviceProxies.DeviceProxy
    {
        #region Members
        // Manager Proxies
        internal AnalysisManager theAnalysisManager;
        internal CalibrationManager theCalibrationManager;
        internal GeneralManager theGeneralManager;
        internal MrMuscle theMrMuscle;
        internal ProductionManager theProductionManager;
        internal QCManager theQCManager;
        internal RackManager theRackManager;
        internal TemperatureManager theTemperatureManager;

        // Singleton Proxies
        internal CellTemperatureManager theCellTemperatureManager;
        internal Scheduler theScheduler;
        internal MachineController theMachineController;
        internal ViewLibrary.ErrorHandler theErrorHandler;
        internal DBController theDBController;

        internal static bool HasInitializedHW = false;
        internal DataHandler theDataHandler = new DataHandler();
        internal RemovableMediaHandler theRemovableMediaHandler = new RemovableMediaHandler();

        internal WashVirtualDevice theWashVirtualDevice;
        internal Cannula theCannula;
        internal PipettingPump thePipettingPump;
        internal RinsePump theRinsePump;
        internal ReturnPump theReturnPump = new ReturnPump();
        internal WashValve theWashValve = new WashValve();
        internal MeasurementDevice measurementDevice = new MeasurementDevice();
        internal Fan theFan = new Fan();
        internal WashContainer theWashContainer = new WashContainer();
        internal WasteContainer theWasteContainer = new WasteContainer();
        internal ADConverter theADConverter = new ADConverter();

        /// <summary>
        /// Lot and expiry records per consumable. BuildLots gives most of them an empty lot and an
        /// expiry one month after Build runs. GetLotForReagent reads only the five reagent entries.
        /// </summary>
        public LotAndExpireDate ControlSamples;
        public LotAndExpireDate ReagentKit;
        public LotAndExpireDate ReagentGlucose;
        public LotAndExpireDate ReagentLactate;
        public LotAndExpireDate ReagentPyruvate;
        public LotAndExpireDate ReagentGlycerol;
        public LotAndExpireDate ReagentGlutamate;
        public LotAndExpireDate CalibratorA;
        public LotAndExpireDate CalibratorB;

        /// <summary>
        /// Maps a reagent code to its stored lot. Both the short name and the name with the
        /// "Reagent" suffix are accepted, so "Glucose" and "GlucoseReagent" both give
        /// ReagentGlucose.Lot. Matching is exact and case-sensitive, so "glucose" falls to the
        /// default and returns an empty string.
        /// </summary>
        public string GetLotForReagent(string ReagentCode)
        {
            switch (ReagentCode)
            {
                case "Glucose":
                case "GlucoseReagent":
                    return ReagentGlucose.Lot;
                case "Lactate":
                case "LactateReagent":
                    return ReagentLactate.Lot;
                case "Pyruvate":
                case "PyruvateReagent":
                    return ReagentPyruvate.Lot;
                case "Glycerol":
                case "GlycerolReagent":
                    return ReagentGlycerol.Lot;
                case "Glutamate":
                case "GlutamateReagent":
                    return ReagentGlutamate.Lot;
                default:
                    return "";    //This should not occur
            }
        }

        // Vial Sensors - binary number with a set bit for each sensor that
        // detects a vial
        private VialDetector _theVialDetector = null;
        internal VialDetector theVialDetector
        {
            set
            {
                // The old detector is stopped only when a different instance replaces it.
                // Assigning the same singleton again, as the Hardware setter may do, leaves it
                // running.
                if (_theVialDetector != null && _theVialDetector != value)
                {
                    _theVialDetector.Stop();
                }
                _theVialDetector = value;
            }
            get
            {
                return _theVialDetector;
            }
        }
        // Racks
        internal List<RackHolder> theRackHoldersOrdered(bool inCloseOrder)
        {

            // ConvertAll with an identity delegate makes a new list holding the same RackHolder
            // objects. Sorting that copy leaves the attach order of theRackHolders untouched.
            List<RackHolder> theOrderedList = theRackHolders.ConvertAll<RackHolder>(
                delegate (RackHolder input)
                {
                    return input;
                }
                );

            // this will sort after codeAndShellOrder
            theOrderedList.Sort(new InternalComparer(inCloseOrder));

            return theOrderedList;
        }

        /// <summary>
        /// Trims the sorted list so the holder whose CodeAndShellOrder equals rackHolderCode sits
        /// at the near end. Example with orders 1,2,3,4 and code 3: close order sorts to [1,2,3,4]
        /// and drops from the front, giving [3,4]. The other order sorts to [4,3,2,1] and drops
        /// from the back, giving [4,3]. When no holder matches, every element is removed and an
        /// empty list is returned.
        /// </summary>
        internal List<RackHolder> theRackHoldersOrdered(bool inCloseOrder, uint rackHolderCode)
        {

            List<RackHolder> theOrderedList = theRackHoldersOrdered(inCloseOrder);

            // if we are sorted inCloseOrder we want to start on the front
            // otherwise
            if (inCloseOrder)
            {
                while (theOrderedList.Count > 0 && theOrderedList[0].CodeAndShellOrder != rackHolderCode)
                {
                    theOrderedList.RemoveAt(0);
                }
            }
            else
            {
                while (theOrderedList.Count > 0 && theOrderedList[theOrderedList.Count - 1].CodeAndShellOrder != rackHolderCode)
                {
                    theOrderedList.RemoveAt(theOrderedList.Count - 1);
                }

            }

            return theOrderedList;
        }

        /// <summary>
        /// Holders in the order AttachRackHolder added them. The ordered views above are built from
        /// this list on each call.
        /// </summary>
        internal List<RackHolder> theRackHolders = new List<RackHolder>();

        internal void AttachRackHolder(RackHolder aRackHolder)
        {
            theRackHolders.Add(aRackHolder);
        }

        internal Rack theCustomReagentRack;

        internal int UsageFilter = -1;

        private int _uptimeAnalysisCycles;
        private int _uptimeRinseCycles;
        private int _totalStartups;
        private int _uptimeCleaningRacks;

        internal double ChassisTemperature;
        internal double MeasurementCellTemperature;

        #region Hardware
        //==========================//
        // Hardware setting
        //==========================//
        private RENNODEXHardwareVersion _Hardware = RENNODEXHardwareVersion.hwvOldRENNODEX;
        internal RENNODEXHardwareVersion Hardware
        {
            get
            {
                return _Hardware;
            }
            set
            {
                _Hardware = value;

                // RENNODEX_I uses a different detector and reverses the vial hatch direction for
                // relative cannula moves. The reagent direction is the same for all versions.
                switch (_Hardware)
                {
                    case RENNODEXHardwareVersion.hwvOldRENNODEX:
                        theVialDetector = VialDetector_RENNODEX.GetUniqueInstance();
                        MoveCannulaRelativeCommand.VialHatchPositionDecreasingInwards = true;
                        MoveCannulaRelativeCommand.ReagentPositionDecreasingInwards = true;
                        break;

                    case RENNODEXHardwareVersion.hwvFORSCUS:
                    case RENNODEXHardwareVersion.hwvNewRENNODEX:
                        theVialDetector = VialDetector_FORSCUS.GetUniqueInstance();
                        MoveCannulaRelativeCommand.VialHatchPositionDecreasingInwards = false;
                        MoveCannulaRelativeCommand.ReagentPositionDecreasingInwards = true;
                        break;
                }

                // Start is called even when the same singleton was already in use.
                theVialDetector.Start();
            }
        }

        #endregion Hardware

        // BottlePositions
        internal List<CannulaStop.BottlePosition> theBottlePositions = new List<CannulaStop.BottlePosition>();

        /// <summary>
        /// _totalUptime is the total last persisted. lastUpdateOfTotalUptime marks where the still
        /// uncounted interval begins. Both are read and written under lock(this).
        /// </summary>
        private TimeSpan _totalUptime = new TimeSpan(0);
        private DateTime lastUpdateOfTotalUptime = DateTime.Now;

        /// <summary>
        /// Ten minutes after the cell's startup time. MeasurementCellIsWarm compares against this.
        /// </summary>
        private TimeSpan startupDelayBeforeWarning = new TimeSpan(0, 10, 0);
        /// <summary>
        /// Initial limits. They reach theCellTemperatureManager only when the CellTemperatureTooLow
        /// or CellTemperatureTooHigh setters are used.
        /// </summary>
        private double _cellTemperatureTooLow = 36.4D;
        private double _cellTemperatureTooHigh = 38.4D;

        /// <summary>
        /// Added to every new-hardware cell reading in MeasureCellTemperature.
        /// </summary>
        public double CellTemperatureOffset = -0.25D;

        /// <summary>
        /// Linear search that returns the first entry with a matching BottleNumber, or null when
        /// none matches.
        /// </summary>
        internal CannulaStop.BottlePosition GetBottlePosition(int position)
        {
            foreach (CannulaStop.BottlePosition bp in theBottlePositions)
            {
                if (bp.BottleNumber == position)
                    return bp;
            }

            return null;
        }

        public int NoOfBottlePositions
        {
            get
            {
                return theBottlePositions.Count;
            }
        }

        internal DateTime ShutdownTimestamp
        {
            get
            {
                return theDBController.GetShutdownTimestamp();
            }
        }

        internal TimeSpan TotalUptime
        {
            get
            {
                // Adds the pending interval to the stored total without persisting it and without
                // the one-hour cap. For example, 100 h stored plus 20 min since the last update
                // returns 100 h 20 min.
                lock (this)
                {
                    return _totalUptime.Add(DateTime.Now - lastUpdateOfTotalUptime);
                }
            }
            set
            {
                lock (this)
                {
                    // Accepts a value only while the total is still zero or less. The total can
                    // therefore be seeded once, for instance from the database, and later
                    // assignments are ignored.
                    if (_totalUptime <= new TimeSpan(0))
                        _totalUptime = value;
                }
            }
        }

        /// <summary>
        /// Folds the pending interval into the persisted total. Unless forced, this happens at most
        /// once per 30 minutes. Example: 40 minutes pending with forceUpdate false is over 30 and
        /// under 60, so the total grows by 40 minutes and is written to the database. With 20
        /// minutes pending and no force, nothing changes.
        /// </summary>
        internal void UpdateTotalUptime(bool forceUpdate)
        {
            lock (this)
            {
                TimeSpan minimumTimeToWaitBeforeUpdate = new TimeSpan(0, 30, 0);
                if (forceUpdate || (DateTime.Now.Subtract(lastUpdateOfTotalUptime) > minimumTimeToWaitBeforeUpdate))
                {
                    TimeSpan upperLimitOfTimeToAdd = new TimeSpan(1, 0, 0);
                    // Only an interval shorter than one hour is added. For a longer gap only
                    // lastUpdateOfTotalUptime moves on, so that gap stays out of the stored total
                    // and later intervals are counted again.
                    if (DateTime.Now.Subtract(lastUpdateOfTotalUptime) < upperLimitOfTimeToAdd)
                    {
                        _totalUptime = _totalUptime.Add(DateTime.Now - lastUpdateOfTotalUptime);
                        lastUpdateOfTotalUptime = DateTime.Now;
                        // Persists only the accumulated total. The timestamp is reset just before,
                        // so the same interval is not added twice.
                        theDBController.UpdateUptimeData(_totalUptime);
                    }
                    else
                        lastUpdateOfTotalUptime = DateTime.Now;
                }
            }
        }

        internal int UptimeAnalysisCycles
        {
            get
            {
                return _uptimeAnalysisCycles;
            }
            set
            {
                // Like TotalUptime, the counter can be seeded only while it is zero or less, which
                // protects an in-memory count from later overwrites.
                if (_uptimeAnalysisCycles <= 0)
                    _uptimeAnalysisCycles = value;
            }
        }

        /// <summary>
        /// Each increment is written straight to the database, so the stored count tracks the
        /// in-memory one.
        /// </summary>
        internal void AddUptimeAnalysisCycles()
        {
            _uptimeAnalysisCycles++;
            theDBController.UpdateUptimeData(DBController.UpTimeDataType.uptimeAnalysisCycles, _uptimeAnalysisCycles);
        }

        /// <summary>
        /// Uses the analysis cycle count stored in the database, not the in-memory field. int.Parse
        /// throws when that parameter is missing or not numeric. Each log line holds three
        /// tab-separated fields: time as yyMMdd HH:mm, the count and the message.
        /// </summary>
        internal void AddAirGapInfo(string message)
        {
            string lastSavedAnalysisCycles = theDBController.GetMachineParameter("UptimeAnalysisCycles");

            int analysisCycles = int.Parse(lastSavedAnalysisCycles);

            LogMaster.AppendLog(LogMaster.AirGapLogFileName, string.Format("{0}\t{1}\t{2}", DateTime.Now.ToString("yyMMdd HH:mm"), analysisCycles, message));
        }

        /// <summary>
        /// Seed-once setter. It follows the same rule as UptimeAnalysisCycles.
        /// </summary>
        internal int UptimeRinseCycles
        {
            get
            {
                return _uptimeRinseCycles;
            }
            set
            {
                if (_uptimeRinseCycles <= 0)
                    _uptimeRinseCycles = value;
            }
        }

        /// <summary>
        /// Increments the rinse cycle count and writes it to the database on every call.
        /// </summary>
        internal void AddUptimeRinseCycles()
        {
            _uptimeRinseCycles++;
            theDBController.UpdateUptimeData(DBController.UpTimeDataType.uptimeRinseCycles, _uptimeRinseCycles);
        }

        /// <summary>
        /// Seed-once setter. It follows the same rule as the other uptime counters.
        /// </summary>
        internal int TotalStartups
        {
            get
            {
                return _totalStartups;
            }
            set
            {
                if (_totalStartups <= 0)
                    _totalStartups = value;
            }
        }

        /// <summary>
        /// Increments the startup count and persists it immediately.
        /// </summary>
        internal void AddTotalStartups()
        {
            _totalStartups++;
            theDBController.UpdateUptimeData(DBController.UpTimeDataType.totalStartups, _totalStartups);
        }

        /// <summary>
        /// Seed-once setter. It follows the same rule as the other uptime counters.
        /// </summary>
        internal int UptimeCleaningRacks
        {
            get
            {
                return _uptimeCleaningRacks;
            }
            set
            {
                if (_uptimeCleaningRacks <= 0)
                    _uptimeCleaningRacks = value;
            }
        }

        /// <summary>
        /// Increments the cleaning rack count and persists it immediately.
        /// </summary>
        internal void AddUptimeCleaningRacks()
        {
            _uptimeCleaningRacks++;
            theDBController.UpdateUptimeData(DBController.UpTimeDataType.uptimeCleaningRacks, _uptimeCleaningRacks);
        }



        /// <summary>
        /// True once more than ten minutes (startupDelayBeforeWarning) have passed since the cell's
        /// startupTime. TimeChanged shifts that startup time along with the clock, so a clock jump
        /// does not change the result.
        /// </summary>
        public bool MeasurementCellIsWarm()
        {
            return (this.measurementDevice.theCell.startupTime.Add(startupDelayBeforeWarning) < DateTime.Now);
        }

        /// <summary>
        /// Called with the size of a system clock change. Stored timestamps are moved by the same
        /// amount, so elapsed-time checks keep their meaning. The uptime baseline is reset instead
        /// of shifted, so the interval spanning the change is not counted.
        /// </summary>
        internal void TimeChanged(TimeSpan newTimeMinusOldTime)
        {
            measurementDevice.theCell.startupTime = measurementDevice.theCell.startupTime.Add(newTimeMinusOldTime);

            lock (this)
            {
                lastUpdateOfTotalUptime = DateTime.Now;
            }

            lock (theBottlePositions)
            {
                foreach (MILEDEX.CannulaStop.BottlePosition bp in theBottlePositions)
                {
                    // DateTime.MinValue marks a bottle position whose usage has not started.
                    // Shifting it could underflow for a negative change, so it is skipped.
                    if (bp.StartUsage != DateTime.MinValue)
                        bp.StartUsage = bp.StartUsage.Add(newTimeMinusOldTime);
                }
            }

            // Tell Managers that time has changed
            theAnalysisManager.TimeChanged(newTimeMinusOldTime);
            theCalibrationManager.TimeChanged(newTimeMinusOldTime);
            theGeneralManager.TimeChanged(newTimeMinusOldTime);
            theMrMuscle.TimeChanged(newTimeMinusOldTime);
            theProductionManager.TimeChanged(newTimeMinusOldTime);
            theQCManager.TimeChanged(newTimeMinusOldTime);
            theRackManager.TimeChanged(newTimeMinusOldTime);
            theTemperatureManager.TimeChanged(newTimeMinusOldTime);
            theCellTemperatureManager.TimeChanged(newTimeMinusOldTime);
        }

        /// <summary>
        /// The setter stores the limit and pushes it to theCellTemperatureManager, which Build must
        /// already have assigned.
        /// </summary>
        public double CellTemperatureTooLow
        {
            get
            {
                return _cellTemperatureTooLow;
            }
            set
            {
                _cellTemperatureTooLow = value;
                theCellTemperatureManager.CellTemperatureTooLow = _cellTemperatureTooLow;
            }
        }

        public double CellTemperatureTooHigh
        {
            get
            {
                return _cellTemperatureTooHigh;
            }
            set
            {
                _cellTemperatureTooHigh = value;
                theCellTemperatureManager.CellTemperatureTooHigh = _cellTemperatureTooHigh;
            }
        }

        /// <summary>
        /// Pass-through to the static flag on PatientXMLDataHandler. No state is kept in Machine.
        /// </summary>
        public bool DataStructureHidden
        {
            get
            {
                return PatientXMLDataHandler.DataStructureHidden;
            }
            set
            {
                PatientXMLDataHandler.DataStructureHidden = value;
            }
        }

        #endregion

        /// <summary>
        /// Order matters here. The data handler is built first because later steps read the
        /// database. theMrMuscle must be assigned before its CellNeedsWash handler is wired to the
        /// cell event.
        /// </summary>
        internal void Build()
        {
            theDataHandler.Build();    // require in order to use DB

            BuildLots();


            // Managers
            theAnalysisManager = AnalysisManager.GetUniqueInstance();
            theCalibrationManager = CalibrationManager.GetUniqueInstance();
            theGeneralManager = GeneralManager.GetUniqueInstance();
            theMrMuscle = MrMuscle.GetUniqueInstance();
            theProductionManager = ProductionManager.GetUniqueInstance();
            theQCManager = QCManager.GetUniqueInstance();
            theRackManager = RackManager.GetUniqueInstance();
            theTemperatureManager = TemperatureManager.GetUniqueInstance();
            theCellTemperatureManager = CellTemperatureManager.GetUniqueInstance();

            // Singletons
            theScheduler = Scheduler.GetUniqueInstance();
            theMachineController = MachineController.GetUniqueInstance();
            theDBController = DBController.GetUniqueInstance();
            theErrorHandler = ViewLibrary.ErrorHandler.GetUniqueInstance();

            theCannula = Cannula.GetUniqueInstance();
            thePipettingPump = PipettingPump.GetUniqueInstance();
            theRinsePump = RinsePump.GetUniqueInstance();
            theWashVirtualDevice = WashVirtualDevice.GetUniqueInstance();

            // Information Needs
            measurementDevice.theCell.OnCellNeedsWash += new CellNeedsWashDelegate(theMrMuscle.CellNeedsWash);


            // Initialize Hardware
            uint rackInsideAnalysisPosition;
            uint rackOutsideAnalysisPosition;
            uint rackLoadPosition;
            uint vialAnalysisPosition;
            uint vialLoadPosition;
            uint vialLockPosition;

            InitializeCommand theCommand;
            // When the database supplies the rack and vial stepper positions, they go into a rack
            // stepper initialize command. Otherwise a plain InitializeCommand is sent.
            if (theDBController.GetRackHolderPositions(out rackInsideAnalysisPosition, out rackOutsideAnalysisPosition, out rackLoadPosition, out vialAnalysisPosition, out vialLoadPosition, out vialLockPosition))
            {
                InitializeCommandRackStepper rackStepperCommand = new InitializeCommandRackStepper();
                rackStepperCommand.reagentMixPosition = rackInsideAnalysisPosition;
                rackStepperCommand.reagentAnalysisPosition = rackOutsideAnalysisPosition;
                rackStepperCommand.reagentLoadPosition = rackLoadPosition;
                rackStepperCommand.vialAnalysisPosition = vialAnalysisPosition;
                rackStepperCommand.vialLoadPosition = vialLoadPosition;
                rackStepperCommand.vialLockPosition = vialLockPosition;
                theCommand = rackStepperCommand;
            }
            else
            {
                // Only to find out if harware is not responding
                theCommand = new InitializeCommand();
            }

            HardwareCommandResult theHardwareCommandResult = HardwareCommandResult.All_OK;
            // The command runs with argument 0. The result variable is passed by reference, but
            // Build does not read it afterwards.
            MachineController.GetUniqueInstance().RunCommand(theCommand, 0, ref theHardwareCommandResult);
        }

        /// <summary>
        /// Gives each lot record an empty lot string and an expiry one month from now.
        /// </summary>
        private void BuildLots()
        {
            ControlSamples = new LotAndExpireDate("", DateTime.Now.AddMonths(1));
            ReagentKit = new LotAndExpireDate("", DateTime.Now.AddMonths(1));
            ReagentGlutamate = new LotAndExpireDate("", DateTime.Now.AddMonths(1));
            ReagentGlucose = new LotAndExpireDate("", DateTime.Now.AddMonths(1));
            ReagentLactate = new LotAndExpireDate("", DateTime.Now.AddMonths(1));
            ReagentPyruvate = new LotAndExpireDate("", DateTime.Now.AddMonths(1));
            ReagentGlycerol = new LotAndExpireDate("", DateTime.Now.AddMonths(1));

            CalibratorA = new LotAndExpireDate("", DateTime.Now.AddMonths(1));
        }

        #region Instance methods
        #region Singleton handling

        private static Machine uniqueInstance = null;

        private Machine()
        {
        }

        /// <summary>
        /// Creates the instance on first call, with every reference still unset. Build must then be
        /// called to connect managers, devices and the database.
        /// </summary>
        internal static Machine GetUniqueInstance()
        {
            if (uniqueInstance == null)
            {
                uniqueInstance = new Machine();
            }
            return uniqueInstance;
        }
        #endregion

        /// <summary>
        /// Reads and writes go to the database through theDBController. Exceptions from
        /// SetMachineSerialNo are caught and not passed on, so the caller gets no signal of a
        /// failed write.
        /// </summary>
        internal string SerialNo
        {
            get { return theDBController.GetMachineSerialNo(); }
            set
            {
                try
                {
                    theDBController.SetMachineSerialNo(value);
                }
                catch
                {
                }
            }
        }

        #region Manager commands

        /// <summary>
        /// Delegates to theGeneralManager.
        /// </summary>
        internal void GetVersion()
        {
            theGeneralManager.GetVersion();
        }

        /// <summary>
        /// Runs GetVersionCommand directly through MachineController, with argument 1, and returns
        /// the version string the command stored.
        /// </summary>
        internal string DoGetVersion()
        {

            GetVersionCommand theCommand = new GetVersionCommand();
            HardwareCommandResult theHardwareCommandResult = HardwareCommandResult.All_OK;
            MachineController.GetUniqueInstance().RunCommand(theCommand, 1, ref theHardwareCommandResult);
            return theCommand.HardwareVersionString;

        }

        #endregion

        #region Rack
        /// <summary>
        /// Each set bit stands for a vial position where the detector currently sees a vial.
        /// </summary>
        internal uint GetVialSensors()
        {
            return theVialDetector.VialsBinary;
        }

        /// <summary>
        /// Get sensor state for one vial position
        /// </summary>
        /// <param name="vialNo">Vial position (1-19)</param>
        /// <returns></returns>
        internal bool GetVialSensor(int vialNo)
        {
            return theVialDetector.VialPresent(vialNo);
        }

        internal uint GetBottleSensors()
        {
            return theVialDetector.BottlesBinary;
        }

        internal bool GetBottleSensor(int bottleNo)
        {
            return theVialDetector.BottlePresent(bottleNo);
        }

        #endregion

        #region Stepper

        // Binary number with set bit for each sensor that should be overridden,
        // and another number with the override value
        uint BinarySensorToModifyPattern;
        uint BinarySensorValuePattern;

        /// <summary>
        /// X ^ uint.MaxValue is the bitwise complement, so "&amp;= pattern ^ uint.MaxValue" clears
        /// the pattern's bits. Overriding the door, wash empty and waste full sensors forces their
        /// bits to 0. Overriding the waste and wash bottle sensors forces their bits to 1. Sensors
        /// not listed are left unchanged.
        /// </summary>
        internal void OverrideSensor(ViewLibrary.Enumerations.SensorEnum theSensor, bool doOverride)
        {
            switch (theSensor)
            {
                case ViewLibrary.Enumerations.SensorEnum.WashWasteDoor:
                    if (doOverride)
                    {
                        BinarySensorToModifyPattern |= Parameters.WASH_WASTE_DOOR_SENSOR_PATTERN;
                        BinarySensorValuePattern &= Parameters.WASH_WASTE_DOOR_SENSOR_PATTERN ^ uint.MaxValue;
                    }
                    else
                    {
                        BinarySensorToModifyPattern &= Parameters.WASH_WASTE_DOOR_SENSOR_PATTERN ^ uint.MaxValue;
                        BinarySensorValuePattern |= Parameters.WASH_WASTE_DOOR_SENSOR_PATTERN;
                    }
                    break;

                case ViewLibrary.Enumerations.SensorEnum.WashEmpty:
                    if (doOverride)
                    {
                        BinarySensorToModifyPattern |= Parameters.WASH_EMPTY_PATTERN;
                        BinarySensorValuePattern &= Parameters.WASH_EMPTY_PATTERN ^ uint.MaxValue;
                    }
                    else
                    {
                        BinarySensorToModifyPattern &= Parameters.WASH_EMPTY_PATTERN ^ uint.MaxValue;
                        BinarySensorValuePattern |= Parameters.WASH_EMPTY_PATTERN;
                    }
                    break;

                case ViewLibrary.Enumerations.SensorEnum.WasteBottle:
                    if (doOverride)
                    {
                        BinarySensorToModifyPattern |= Parameters.WASTE_BOTTLE_PATTERN;
                        BinarySensorValuePattern |= Parameters.WASTE_BOTTLE_PATTERN;
                    }
                    else
                    {
                        BinarySensorToModifyPattern &= Parameters.WASTE_BOTTLE_PATTERN ^ uint.MaxValue;
                        BinarySensorValuePattern &= Parameters.WASTE_BOTTLE_PATTERN ^ uint.MaxValue;
                    }
                    break;

                case ViewLibrary.Enumerations.SensorEnum.WasteFull:
                    if (doOverride)
                    {
                        BinarySensorToModifyPattern |= Parameters.WASTE_FULL_PATTERN;
                        BinarySensorValuePattern &= Parameters.WASTE_FULL_PATTERN ^ uint.MaxValue;
                    }
                    else
                    {
                        BinarySensorToModifyPattern &= Parameters.WASTE_FULL_PATTERN ^ uint.MaxValue;
                        BinarySensorValuePattern |= Parameters.WASTE_FULL_PATTERN;
                    }
                    break;

                case ViewLibrary.Enumerations.SensorEnum.WashBottle:
                    if (doOverride)
                    {
                        BinarySensorToModifyPattern |= Parameters.WASH_BOTTLE_PATTERN;
                        BinarySensorValuePattern |= Parameters.WASH_BOTTLE_PATTERN;
                    }
                    else
                    {
                        BinarySensorToModifyPattern &= Parameters.WASH_BOTTLE_PATTERN ^ uint.MaxValue;
                        BinarySensorValuePattern &= Parameters.WASH_BOTTLE_PATTERN ^ uint.MaxValue;
                    }
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// Reports only whether the sensor's bits are in the modify mask, not the value they are
        /// forced to.
        /// </summary>
        internal bool GetOverriddenSensor(ViewLibrary.Enumerations.SensorEnum theSensor)
        {
            switch (theSensor)
            {
                case ViewLibrary.Enumerations.SensorEnum.WashWasteDoor:
                    return (BinarySensorToModifyPattern & Parameters.WASH_WASTE_DOOR_SENSOR_PATTERN) != 0;

                case ViewLibrary.Enumerations.SensorEnum.WashEmpty:
                    return (BinarySensorToModifyPattern & Parameters.WASH_EMPTY_PATTERN) != 0;

                case ViewLibrary.Enumerations.SensorEnum.WasteBottle:
                    return (BinarySensorToModifyPattern & Parameters.WASTE_BOTTLE_PATTERN) != 0;

                case ViewLibrary.Enumerations.SensorEnum.WasteFull:
                    return (BinarySensorToModifyPattern & Parameters.WASTE_FULL_PATTERN) != 0;

                case ViewLibrary.Enumerations.SensorEnum.WashBottle:
                    return (BinarySensorToModifyPattern & Parameters.WASH_BOTTLE_PATTERN) != 0;

                default:
                    return false;
            }
        }

        /// <summary>
        /// Combines the raw hardware word with the overrides as (raw AND NOT mask) OR (value AND
        /// mask). Example: raw 1010, mask 0011, value 0001 gives 1000 OR 0001 = 1001 in binary.
        /// </summary>
        internal uint GetSensors()
        {

            GetBinaryInCommand theCommand = new GetBinaryInCommand();

            // Uses the same lock object as the uptime methods, so a sensor read and an uptime
            // update do not run at the same time.
            lock (this)
            {
                HardwareCommandResult theHardwareCommandResult = HardwareCommandResult.All_OK;
                theMachineController.RunCommand(theCommand, 1, ref theHardwareCommandResult);
            }

            return (theCommand.ValuePattern & (BinarySensorToModifyPattern ^ uint.MaxValue))
                    | (BinarySensorValuePattern & BinarySensorToModifyPattern);
        }

        /// <summary>
        /// True when any bit of the pattern is set in the overridden sensor word.
        /// </summary>
        internal bool GetSensor(uint pattern)
        {
            return (GetSensors() & pattern) != 0;
        }

        #endregion

        #region System settings
        internal void Restart()
        {
            CoreLoader.GetUniqueInstance().RebuildAndStartOver();
        }

        /// <summary>
        /// The serial port and its thread are closed only when the port is open. The operating
        /// system shutdown, or a restart when restart is true, is then requested either way.
        /// </summary>
        internal void ResetComputer(bool restart = false)
        {
            // close rennodex com port
            if (TalnoVex.RennodexSerialClass.SerialPort.IsOpen)
            {
                TalnoVex.RennodexSerialClass.SerialPort.Close();
                TalnoVex.ThreadRS232.Close();
            }

            OS_Access.Shutdown(restart);
        }
        #endregion

        /// <summary>
        /// Writes a bit column on the machine record, keyed by the serial number read from the
        /// database through SerialNo.
        /// </summary>
        internal void SetUseSimulatorAdapter(bool useSimulatorAdapter)
        {
            theDBController.UpdateMachine(SerialNo, "SimulatorAdapter", System.Data.SqlDbType.Bit, useSimulatorAdapter);
        }

        /// <summary>
        /// The newer hardware versions take the chassis value from the vial detector, and the old
        /// version from the AD converter, with 100 passed to MeasureSingle. Both raw values are
        /// divided by 10, so 253 becomes 25.3. An unknown version leaves ChassisTemperature
        /// unchanged and returns recovered_but_OK.
        /// </summary>
        internal HardwareCommandResult MeasureTemperature()
        {
            HardwareCommandResult hardwareCommandResult = HardwareCommandResult.recovered_but_OK;
            uint measurementValue = 0;

            switch (Hardware)
            {
                case RENNODEXHardwareVersion.hwvFORSCUS:
                case RENNODEXHardwareVersion.hwvNewRENNODEX:
                    ChassisTemperature = theVialDetector.Temperature / 10.0;
                    hardwareCommandResult = HardwareCommandResult.All_OK;
                    break;
                case RENNODEXHardwareVersion.hwvOldRENNODEX:
                    hardwareCommandResult = theADConverter.MeasureSingle(MeasurementSource.chassis_temperature_sensor, ref measurementValue, 100);
                    ChassisTemperature = measurementValue / 10.0;
                    break;
                default:
                    hardwareCommandResult = HardwareCommandResult.recovered_but_OK;
                    break;
            }

            return hardwareCommandResult;
        }

        /// <summary>
        /// On the newer hardware versions the raw AD value is divided by 100 and
        /// CellTemperatureOffset is added. For example, 3725 gives 37.25 - 0.25 = 37.00. The old
        /// version sets the cell temperature to 0 and returns All_OK, and an unknown version
        /// changes nothing.
        /// </summary>
        internal HardwareCommandResult MeasureCellTemperature()
        {
            HardwareCommandResult hardwareCommandResult = HardwareCommandResult.recovered_but_OK;
            uint measurementValue = 0;

            switch (Hardware)
            {
                case RENNODEXHardwareVersion.hwvFORSCUS:
                case RENNODEXHardwareVersion.hwvNewRENNODEX:
                    hardwareCommandResult = theADConverter.MeasureSingle(MeasurementSource.detector_temperature_sensor, ref measurementValue, 100);
                    MeasurementCellTemperature = measurementValue / 100.0 + CellTemperatureOffset;
                    break;
                case RENNODEXHardwareVersion.hwvOldRENNODEX:
                    MeasurementCellTemperature = 0;
                    hardwareCommandResult = HardwareCommandResult.All_OK;
                    break;
                default:
                    hardwareCommandResult = HardwareCommandResult.recovered_but_OK;
                    break;
            }

            return hardwareCommandResult;
        }

        /// <summary>
        /// Writes one tab-separated activity line. Each database value is appended only when not
        /// null, so a missing value shifts the later columns left. If totalStartups is null, the
        /// timestamp is missing as well.
        /// </summary>
        public void AppendActivityInfo()
        {
            TimeSpan uptimeMachine;
            try
            {
                // The ticks go through a string and back, and any exception in that conversion
                // leaves the uptime at zero. Zero uptime means the hours column is left out.
                uptimeMachine = new TimeSpan(Convert.ToInt64(this.TotalUptime.Ticks.ToString()));
            }
            catch
            {
                uptimeMachine = new TimeSpan(0);
            }

            string totalStartups = this.theDBController.GetMachineParameter("TotalStartups");
            string uptimeAnalysisCycles = this.theDBController.GetMachineParameter("UptimeAnalysisCycles");
            string uptimeRinseCycles = this.theDBController.GetMachineParameter("UptimeRinseCycles");
            string uptimeCleaningRacks = this.theDBController.GetMachineParameter("UptimeCleaningRacks");

            string infoLine = "";
            if (totalStartups != null)
            {
                infoLine = string.Format("{0}\t{1}", DateTime.Now.ToString("yyMMdd HHmm"), totalStartups);
            }
            if (uptimeAnalysisCycles != null)
            {
                infoLine += string.Format("\t{0}", uptimeAnalysisCycles);
            }
            if (uptimeRinseCycles != null)
            {
                infoLine += string.Format("\t{0}", uptimeRinseCycles);
            }
            if (uptimeCleaningRacks != null)
            {
                infoLine += string.Format("\t{0}", uptimeCleaningRacks);
            }
            if (uptimeMachine > new TimeSpan(0))
            {
                // F0 rounds to whole hours, so 12.6 hours is written as 13.
                infoLine += string.Format("\t{0:F0}", uptimeMachine.TotalHours);  // hours in 0 decimals
            }

            LogMaster.AppendLog(LogMaster.ActivityLogFileName, infoLine);
        }

        #endregion

        #region Inner classes

        /// <summary>
        /// This will compare the CodeAndShellorder of to rackHolder
        /// and return the lowest or highest off inCloseOrder parameter is set true or false
        /// </summary>
        private class InternalComparer : System.Collections.Generic.IComparer<RackHolder>
        {
            /// <summary>
            /// True for ascending CodeAndShellOrder, false for descending.
            /// </summary>
            bool _inCloseOrder;

            /// <summary>
            /// Initializes a new instance of the InternalComparer class.
            /// </summary>
            /// <param name="inCloseOrder"></param>
            public InternalComparer(bool inCloseOrder)
            {
                _inCloseOrder = inCloseOrder;
            }

            #region IComparer<RackHolder> Members

            /// <summary>
            /// Swapping the operands reverses the order. Example: orders 2 and 5 compare as 2
            /// before 5 in close order and as 5 before 2 otherwise.
            /// </summary>
            public int Compare(RackHolder x, RackHolder y)
            {
                if (_inCloseOrder)
                    return x.CodeAndShellOrder.CompareTo(y.CodeAndShellOrder);
                else
                    return y.CodeAndShellOrder.CompareTo(x.CodeAndShellOrder);

            }

            #endregion
        }

        #endregion

        #region Air gap settings
        public bool ShowAirGapIssues;
        public bool ProcessAirGapIssues;
        #endregion

    }
}
