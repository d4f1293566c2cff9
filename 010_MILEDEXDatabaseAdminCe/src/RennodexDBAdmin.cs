/*
 * Holds the fixed settings and shared instance state of a database administration class built on a
 * SQL Server Compact database file. It covers where the database, its backups and its SQL log
 * live, the connection fields, and default motion and pump values for two machine variants. It
 * also holds calibrator concentrations and response-limit ranges for the analytes, and string
 * constants that name the schema's tables and columns. Most members are compile-time constants,
 * and several are derived from others. Changing a base value, such as a microstep-per-millimetre
 * factor or a calibrator-to-calibrator factor, therefore moves every constant built on it. The
 * mutable members (connection fields, auto-control limits, the static instance field and a
 * cancellation flag) start at their type's default until assigned.
 */
using System;
using System.Data.SqlServerCe;
using MILEDEX.Database;
using MILEDEX.Common;
using System.Windows.Forms;

namespace MILEDEX.DatabaseAdminCe
{
    public partial class RennodexDBAdmin : IDatabaseAdminCe
    {
        // Database file
        private const string DATABASE_FULL_FILE_NAME = @"C:\PELNOVIK\MCU\RennodexDB.sdf";

        // Database backup
        private const string DB_BACKUP_HANDLING_PATH = @"C:\MDIA\MCU\DBBackupHandling.txt";
        /// <summary>
        /// The quarantine, local backup and SD-card backup names share the base name RennodexDB and
        /// differ only by extension or folder.
        /// </summary>
        private const string DB_BACKUP_FULL_FILENAME_quarantine = @"C:\PELNOVIK\MCU\RennodexDB.000";
        /// <summary>
        /// All the file path constants are verbatim strings, so each backslash is kept literally
        /// and no escaping is needed. The local backup lives in the same folder as the database
        /// file, while the SD-memory copy below sits in a separate Backup subfolder. The
        /// backup-handling text file and the SQL log sit under a different root folder from all of
        /// these.
        /// </summary>
        private const string DB_BACKUP_FULL_FILENAME = @"C:\PELNOVIK\MCU\RennodexDB.bak";
        /// <summary>
        /// Kept on the SD memory path, a separate location from the C:\PELNOVIK\MCU backup.
        /// </summary>
        private const string DB_BACKUP_FULL_FILENAME_SDMEM = @"C:\PELNOVIK\SDMEMORY\Backup\RennodexDB.bak";

        // Database connection string
        private const string DATABASE_CONNECTION_STRING = "Data Source = " + DATABASE_FULL_FILE_NAME;
        /// <summary>
        /// Null until assigned. The connection string constant above is a concatenation of two
        /// constants, so it is folded at compile time into "Data Source = " followed by the
        /// database path; renaming the database file constant changes both at once.
        /// </summary>
        private SqlCeConnection mainConnection;
        /// <summary>
        /// An int counter that starts at 0 when the instance is created.
        /// </summary>
        int openConnectionCalls;
        /// <summary>
        /// Both connection flags are plain bools and start as false.
        /// </summary>
        bool dbConnectionIsOpen;
        bool dbConnectionIsLocked;
        /// <summary>
        /// Starts at DateTime.MinValue until a value is stored.
        /// </summary>
        DateTime latestCloseRequest;
        /// <summary>
        /// Expressed in seconds: 5 * 60 = 300, that is five minutes.
        /// </summary>
        private const int IDLE_TIME_BEFORE_CLOSE_SECONDS = 5 * 60;


        /// <summary>
        /// Each machine code is a single distinct bit (1, 2 and 4), so any combination of the three
        /// fits in one uint without two codes overlapping.
        /// </summary>
        private const uint MACHINE_CODE_Old_RENNODEX = 0x01;
        private const uint MACHINE_CODE_FORSCUS = 0x02;
        private const uint MACHINE_CODE_New_RENNODEX = 0x04;

        /// <summary>
        /// Rack holder codes run 0 to 2 here. The custom reagent holder takes 3 further down, so
        /// the four holder codes form the unbroken range 0 to 3.
        /// </summary>
        private const int RACK_HOLDER_CODE_WASHBIN = 0;
        private const int RACK_HOLDER_CODE_REAGENT = 1;
        private const int RACK_HOLDER_CODE_VIAL = 2;
        /// <summary>
        /// The motor codes reuse the numbers 0 to 2 as the holder codes do. They are a separate
        /// numbering, so a motor code must not be compared with a holder code.
        /// </summary>
        private const int MOTORCODE_Unused = 0;
        private const int MOTORCODE_REA = 1;
        private const int MOTORCODE_Hatch = 2;
        /// <summary>
        /// Declared after the motor codes but belongs with the rack holder codes above, completing
        /// them as 0 to 3.
        /// </summary>
        private const int RACK_HOLDER_CODE_CUSTOM_REAGENT = 3;

        // pre-defined rack types
        private const int RACK_TYPE_WASH = 1000;
        /// <summary>
        /// The predefined rack types 1000 to 1002 lie above 255, so they cannot collide with the
        /// set and cleaning rack types below, which all fit in 0 to 255.
        /// </summary>
        private const int RACK_TYPE_VIAL = 1001;
        private const int RACK_TYPE_CUSTOM_RACK = 1002;

        /// <summary>
        /// The production rack and sets A to E use the consecutive values 0 to 5.
        /// </summary>
        private const int RACK_TYPE_PRODUCTION = 0;
        private const int RACK_TYPE_SET_A = 1;
        private const int RACK_TYPE_SET_B = 2;
        private const int RACK_TYPE_SET_C = 3;
        private const int RACK_TYPE_SET_D = 4;
        private const int RACK_TYPE_SET_E = 5;
        /// <summary>
        /// The cleaning rack uses 255, the top of a byte range, well apart from the sets 0 to 5.
        /// </summary>
        private const int RACK_TYPE_CLEANING = 255;

        // Reagent XYZ positions for Isens Container

        private const string XYZPositionName_Vial_1 = "Vial 1";
        /// <summary>
        /// The position names are matched by their exact text, including the space before the
        /// digit, even though the constant identifiers use underscores.
        /// </summary>
        private const string XYZPositionName_Vial_2 = "Vial 2";
        private const string XYZPositionName_Vial_3 = "Vial 3";
        private const string XYZPositionName_Control_1 = "Control 1";
        /// <summary>
        /// Five reagent names plus one calibrator name are paired one-to-one with the Pierce names
        /// below.
        /// </summary>
        private const string XYZPositionName_Reagent1 = "Reagent 1";
        private const string XYZPositionName_Reagent2 = "Reagent 2";
        private const string XYZPositionName_Reagent3 = "Reagent 3";
        private const string XYZPositionName_Reagent4 = "Reagent 4";
        private const string XYZPositionName_Reagent5 = "Reagent 5";
        private const string XYZPositionName_Calibrator1 = "Calibrator 1";

        /// <summary>
        /// Each pierce name is the matching base name with "Pierce" appended and no space between
        /// them. For example, "Reagent 1" becomes "Reagent 1Pierce" and "Calibrator 1" becomes
        /// "Calibrator 1Pierce".
        /// </summary>
        private const string XYZPositionName_Reagent1Pierce = "Reagent 1Pierce";
        private const string XYZPositionName_Reagent2Pierce = "Reagent 2Pierce";
        private const string XYZPositionName_Reagent3Pierce = "Reagent 3Pierce";
        private const string XYZPositionName_Reagent4Pierce = "Reagent 4Pierce";
        private const string XYZPositionName_Reagent5Pierce = "Reagent 5Pierce";
        private const string XYZPositionName_Calibrator1Pierce = "Calibrator 1Pierce";

        /// <summary>
        /// These names label holder stages rather than bottle slots. The matching numeric defaults
        /// appear further down as the stepper-motor and FORSCUS load, analysis, mix and lock
        /// positions.
        /// </summary>
        private const string XYZPositionName_Normal = "Normal";
        private const string XYZPositionName_PreClinical = "PreClinical";
        private const string XYZPositionName_ReagentAnalysis = "ReagentAnalysis";
        private const string XYZPositionName_VialAnalysis = "VialAnalysis";
        private const string XYZPositionName_ReagentLoad = "ReagentLoad";
        private const string XYZPositionName_VialLoad = "VialLoad";
        private const string XYZPositionName_ReagentMix = "ReagentMix";
        private const string XYZPositionName_VialLock = "VialLock";
        /// <summary>
        /// CannulaChange and ShutdownLock complete the stage names. A shutdown lock X value exists
        /// for each variant: SHUTDOWN_LOCK_POS_RENNODEX and SHUTDOWN_LOCK_POS_FORSCUS.
        /// </summary>
        private const string XYZPositionName_CannulaChange = "CannulaChange";
        private const string XYZPositionName_ShutdownLock = "ShutdownLock";

        // Reagent XYZ positions for FORSCUS Container

        private const string XYZPositionName_Vial_1_FORSCUS = "Vial 1 FORSCUS";
        /// <summary>
        /// There are sixteen FORSCUS vial names, each suffixed " FORSCUS" so they stay distinct
        /// from the three plain vial names. They match the sixteen VIALPOS*_FORSCUS X constants one
        /// for one.
        /// </summary>
        private const string XYZPositionName_Vial_2_FORSCUS = "Vial 2 FORSCUS";
        private const string XYZPositionName_Vial_3_FORSCUS = "Vial 3 FORSCUS";
        private const string XYZPositionName_Vial_4_FORSCUS = "Vial 4 FORSCUS";
        private const string XYZPositionName_Vial_5_FORSCUS = "Vial 5 FORSCUS";
        private const string XYZPositionName_Vial_6_FORSCUS = "Vial 6 FORSCUS";
        private const string XYZPositionName_Vial_7_FORSCUS = "Vial 7 FORSCUS";
        private const string XYZPositionName_Vial_8_FORSCUS = "Vial 8 FORSCUS";
        private const string XYZPositionName_Vial_9_FORSCUS = "Vial 9 FORSCUS";
        private const string XYZPositionName_Vial_10_FORSCUS = "Vial 10 FORSCUS";
        private const string XYZPositionName_Vial_11_FORSCUS = "Vial 11 FORSCUS";
        private const string XYZPositionName_Vial_12_FORSCUS = "Vial 12 FORSCUS";
        private const string XYZPositionName_Vial_13_FORSCUS = "Vial 13 FORSCUS";
        private const string XYZPositionName_Vial_14_FORSCUS = "Vial 14 FORSCUS";
        private const string XYZPositionName_Vial_15_FORSCUS = "Vial 15 FORSCUS";
        private const string XYZPositionName_Vial_16_FORSCUS = "Vial 16 FORSCUS";

        /// <summary>
        /// There are two extra bottle positions, each with a pierce name built the same way as the
        /// reagent ones. Their X values are EXTRABOTTLEPOS1/2 and EXTRABOTTLEPOS1/2PIERCE.
        /// </summary>
        private const string XYZPositionName_ExtraBottlePosition1 = "ExtraBottlePosition1";
        private const string XYZPositionName_ExtraBottlePosition2 = "ExtraBottlePosition2";
        private const string XYZPositionName_ExtraBottlePosition1Pierce = "ExtraBottlePosition1Pierce";
        private const string XYZPositionName_ExtraBottlePosition2Pierce = "ExtraBottlePosition2Pierce";

        // Default constants for some schema columns
        private const int NVARCHAR_DEFAULT_SIZE = 50;
        /// <summary>
        /// A Guid is 16 bytes, so 16 is the size for a GUID column. NVARCHAR_DEFAULT_SIZE gives 50
        /// characters for text columns that use the default.
        /// </summary>
        private const int GUID_SQL_SIZE = 16;

        /// <summary>
        /// The production types are plain strings. "Amidoblack" and "NO2" reappear with the same
        /// text as minor stray-light test names below.
        /// </summary>
        private const string PRODUCTION_TYPE_Amidoblack = "Amidoblack";
        private const string PRODUCTION_TYPE_NO2 = "NO2";
        private const string PRODUCTION_TYPE_H2O = "H2O";
        private const string PRODUCTION_TYPE_GlucoseReag = "GlucoseReag";
        private const string PRODUCTION_TYPE_H2O_limited = "H2O_limited";
        private const string PRODUCTION_TYPE_Calibrator = "Calibrator";
        /// <summary>
        /// Major test names. The cell repeatability test is stored under the short text "Cell", not
        /// "Cell_Repeatability".
        /// </summary>
        private const string PRODUCTION_TEST_MAJOR_StrayLight = "StrayLight";
        private const string PRODUCTION_TEST_MAJOR_Repeatability = "Repeatability";
        private const string PRODUCTION_TEST_MAJOR_CarryOver = "CarryOver";
        private const string PRODUCTION_TEST_MAJOR_Glucose = "Glucose";
        private const string PRODUCTION_TEST_MAJOR_Cell_Repeatability = "Cell";

        /// <summary>
        /// Minor test names are grouped by the major test in their identifier. Two of them repeat
        /// production type texts exactly, so a lookup by text alone cannot tell which table a value
        /// came from.
        /// </summary>
        private const string PRODUCTION_TEST_MINOR_StrayLight_Water = "Water";
        private const string PRODUCTION_TEST_MINOR_StrayLight_AmidoBlack = "Amidoblack";
        private const string PRODUCTION_TEST_MINOR_StrayLight_NO2 = "NO2";

        /// <summary>
        /// The repeatability minor tests differ only by the volume in their text, 0.5 against 0.2.
        /// </summary>
        private const string PRODUCTION_TEST_MINOR_Repeatability_NO205 = "0.5ul from vial";
        private const string PRODUCTION_TEST_MINOR_Repeatability_NO202 = "0.2ul from vial";

        /// <summary>
        /// Carry-over names give the first and second liquid joined by " + ". The two NO2 variants
        /// differ only by the leading volume, 0.5 against 5.
        /// </summary>
        private const string PRODUCTION_TEST_MINOR_CarryOver_05_NO2_H2O = "0.5 ul NO2 + H2O";
        private const string PRODUCTION_TEST_MINOR_CarryOver_H2O_H2O = "H2O + H2O";
        private const string PRODUCTION_TEST_MINOR_CarryOver_5_NO2_H2O = "5 ul NO2 + H2O";

        /// <summary>
        /// Glucose has a calibration case and a sample case, and the cell major test has a single
        /// case.
        /// </summary>
        private const string PRODUCTION_TEST_MINOR_Glucose_Calibration = "Calibration";
        private const string PRODUCTION_TEST_MINOR_Glucose_Sample = "Glucose sample";
        private const string PRODUCTION_TEST_MINOR_Cell_Test = "Cell test";

        // Priority positions
        internal const byte PRIORITY_POSITION_1_ReagentSet = 15;
        /// <summary>
        /// There are eight priority positions, numbered from 15 down to 8. Positions 1 to 6 (15 to
        /// 10) serve reagent sets, and 7 and 8 (9 and 8) are extras, so a higher number means an
        /// earlier position.
        /// </summary>
        internal const byte PRIORITY_POSITION_2_ReagentSet = 14;
        internal const byte PRIORITY_POSITION_3_ReagentSet = 13;
        internal const byte PRIORITY_POSITION_4_ReagentSet = 12;
        internal const byte PRIORITY_POSITION_5_ReagentSet = 11;
        internal const byte PRIORITY_POSITION_6_ReagentSet = 10;
        /// <summary>
        /// The two extra slots continue the descending run from 9 to 8, directly below the last
        /// reagent-set value of 10.
        /// </summary>
        internal const byte PRIORITY_POSITION_7_Extra = 9;
        internal const byte PRIORITY_POSITION_8_Extra = 8;

        // Priority positions depending on analyte
        private const byte GLUCOSE_PRIORITY = 15;
        /// <summary>
        /// The analyte priorities reuse the position values: glucose 15 is position 1, lactate 14
        /// is position 2, pyruvate 13, glycerol 12, glutamate 11 and auto control 10 is position 6.
        /// Urea at 9 lands on extra position 7, so auto control ranks above urea.
        /// </summary>
        private const byte LACTATE_PRIORITY = 14;
        private const byte PYRUVATE_PRIORITY = 13;
        private const byte GLYCEROL_PRIORITY = 12;
        private const byte GLUTAMATE_PRIORITY = 11;
        /// <summary>
        /// Urea is declared before auto control but has the lower value, 9 against 10.
        /// </summary>
        private const byte UREA_PRIORITY = 9;
        private const byte AUTO_CONTROL_PRIORITY = 10;

        // Positions for Mechanics

        private const int CONST_MICROSTEPS = 256;

        // Mechanics - x axis constants
        private const int MICROSTEPS_PER_MM_X = 2560;

        //Volage readings
        private const uint Volt402 = 27764;
        private const uint WaterLevelNoFilter = 15563;
        private const uint WaterLevelVisual = 27800;
        private const uint WaterLevelUV = 27700;
        private const uint Volt24 = 22785;
        private const uint Volt5 = 30776;

        // Positions - in micro steps
        private const int XHomePos = 1034944;
        /// <summary>
        /// On RENNODEX, reagents 1 to 5 are exactly 58368 microsteps apart, which is the same step
        /// as REAGENT_POS_DELTA. For example, 1480060 - 1421692 = 58368.
        /// </summary>
        private const int Reagent1Pos = 1480060;
        private const int Reagent2Pos = 1421692;
        private const int Reagent3Pos = 1363324;
        private const int Reagent4Pos = 1304956;
        private const int Reagent5Pos = 1246588;
        /// <summary>
        /// The calibrator does not follow the reagent step: 1246588 - 1194600 = 51988, not 58368.
        /// </summary>
        private const int CalibratorPos = 1194600;
        /// <summary>
        /// The wash bin sits 47208 microsteps below the calibrator (1194600 - 1147392) and has the
        /// same value as the RENNODEX shutdown lock.
        /// </summary>
        private const int WashBinPos = 1147392;
        /// <summary>
        /// Same value as WashBinPos (1147392), so on RENNODEX the X axis parks over the wash bin.
        /// </summary>
        private const int SHUTDOWN_LOCK_POS_RENNODEX = 1147392;      // Park the X axis here when shutting off the analyzer
        /// <summary>
        /// The vial positions are written in millimetres and converted with MICROSTEPS_PER_MM_X.
        /// For example, 437 * 2560 = 1118720, 425 * 2560 = 1088000 and 413 * 2560 = 1057280, so the
        /// vials are 12 mm, or 30720 microsteps, apart.
        /// </summary>
        private const int VialPos1Pos = 437 * MICROSTEPS_PER_MM_X;
        private const int VialPos2Pos = 425 * MICROSTEPS_PER_MM_X;
        private const int VialPos3Pos = 413 * MICROSTEPS_PER_MM_X;
        /// <summary>
        /// The control position is the only vial-area X given directly in microsteps rather than in
        /// millimetres times the factor.
        /// </summary>
        private const int ControlPos = 1026050;

        /// <summary>
        /// A uint upper bound of 100000000, far above the largest X constant declared here
        /// (1480060).
        /// </summary>
        private const uint PosMax = 100000000;

        // Offset for Pierce positions (must be enough to avoid interference)
        private const int PiercePositionOffsetX = 2560;

        /// <summary>
        /// Every RENNODEX pierce X is the base position moved by PiercePositionOffsetX (1 mm).
        /// Reagent 1 subtracts it, giving 1477500, while reagents 2 to 5 and the calibrator add it;
        /// for example, reagent 2 gives 1421692 + 2560 = 1424252.
        /// </summary>
        private const int Reagent1PosPierce = Reagent1Pos - PiercePositionOffsetX;
        private const int Reagent2PosPierce = Reagent2Pos + PiercePositionOffsetX;
        private const int Reagent3PosPierce = Reagent3Pos + PiercePositionOffsetX;
        private const int Reagent4PosPierce = Reagent4Pos + PiercePositionOffsetX;
        private const int Reagent5PosPierce = Reagent5Pos + PiercePositionOffsetX;
        /// <summary>
        /// The calibrator pierce is 1194600 + 2560 = 1197160.
        /// </summary>
        private const int CalibratorPosPierce = CalibratorPos + PiercePositionOffsetX;

        // Mechanics - z axis constants
        private const int MICROSTEPS_PER_MM_Z = 1280;

        /// <summary>
        /// MicroStepsToStop is a bare count of 20. StopDistance is 4 mm on Z, that is 4 * 1280 =
        /// 5120 microsteps.
        /// </summary>
        private const int MicroStepsToStop = 20;
        private const int StopDistance = 4 * MICROSTEPS_PER_MM_Z;

        /// <summary>
        /// Z depths given in millimetres use 1280 microsteps per mm. The vial depth is 14080, the
        /// wash bin 106240 and above the wash bin 14080, so the vial depth and the above-wash-bin
        /// depth are equal.
        /// </summary>
        private const int MoveZVial = 11 * MICROSTEPS_PER_MM_Z;
        /// <summary>
        /// The calibrator and reagent depths are internal and visible across the assembly, while
        /// the vial and wash-bin depths stay private.
        /// </summary>
        internal const int MoveZCalibrator = 77580;
        internal const int MoveZReagent = 105380;
        /// <summary>
        /// The calibrator and reagent pierce depths are both 37320, well short of the full
        /// calibrator (77580) and reagent (105380) depths.
        /// </summary>
        internal const int MoveZCalibratorPierce = 37320;
        private const int MoveZReagentPierce = 37320;
        private const int MoveZWashBin = 83 * MICROSTEPS_PER_MM_Z;
        private const int MoveZWashBinAboveWashbin = 11 * MICROSTEPS_PER_MM_Z;

        // Default constant values in database
        private const int DEFAULT_CENTER_VOLUME = 1035;
        /// <summary>
        /// Default volume figures, with an air gap of 10 and a centre volume of 1035.
        /// </summary>
        private const int DEFAULT_AIR_GAP = 10;
        // System setting for database MILEDEX/ISENS VERSION 1.0
        private const double DEFAULT_Factor_Pipettor_deciul_To_uStep = 725.6692914;
        /// <summary>
        /// The pipettor factor is exactly twice the wash factor. So 10 deciul gives about 7256.69
        /// uStep on the pipettor but about 3628.35 on the wash pump.
        /// </summary>
        private const double DEFAULT_Factor_Wash_deciul_To_uStep = 362.8346457;

        /// <summary>
        /// The reagent rack home is 1120000 and the vial rack home is 1014976. Both lie inside the
        /// span of the RENNODEX stepper-motor defaults below.
        /// </summary>
        private const int REAGENT_RACK_HOME_POSITION = 1120000;
        private const int VIAL_RACK_HOME_POSITION = 1014976;
        /// <summary>
        /// RENNODEX rack motor positions. The vial lock position 959476 is the lowest, and the reagent
        /// load position 1140000 is the highest.
        /// </summary>
        private const int DEFAULT_STEPPER_MOTOR_POSITION_ReagentLoadPosition = 1140000;
        /// <summary>
        /// In descending order: reagent load 1140000, reagent analysis 1125000, vial load 1070000,
        /// mix 1030000, vial analysis 997976, vial lock 959476. Reagent analysis sits 5000 above
        /// the reagent rack home.
        /// </summary>
        private const int DEFAULT_STEPPER_MOTOR_POSITION_ReagentAnalysisPosition = 1125000;
        private const int DEFAULT_STEPPER_MOTOR_POSITION_ReagentMixPosition = 1030000;
        private const int DEFAULT_STEPPER_MOTOR_POSITION_VialLoadPosition = 1070000;
        private const int DEFAULT_STEPPER_MOTOR_POSITION_VialAnalysisPosition = 997976;
        private const int DEFAULT_STEPPER_MOTOR_POSITION_VialLockPosition = 959476;

        // Wash station / waste container
        private const int DEFAULT_WASH_CYCLES_AFTER_SENSOR = 10;
        /// <summary>
        /// Wash gets 10 cycles after its sensor and waste gets 0.
        /// </summary>
        private const int DEFAULT_WASTE_CYCLES_AFTER_SENSOR = 0;
        private const int DEFAULT_FLUSH_VOLUME = 3000;     // flushSyringe – rinse cannula.

        // Mechanical constants
        private const int DEFAULT_WASH_CONTAINER_CAPACITY = 99999;
        /// <summary>
        /// Both containers default to a capacity of 99999 and a remaining volume of 10.
        /// </summary>
        private const int DEFAULT_WASH_CONTAINER_REMAINING_VOLUME = 10;
        private const int DEFAULT_WASTE_CONTAINER_CAPACITY = 99999;
        private const int DEFAULT_WASTE_CONTAINER_REMAINING_VOLUME = 10;

        /// <summary>
        /// The rack holder speeds are the same, 1000, for both variants and both holders.
        /// </summary>
        private const int DEFAULT_SPEED_REAGENT_HOLDER_FORSCUS = 1000;
        private const int DEFAULT_SPEED_REAGENT_HOLDER_RENNODEX = 1000;
        private const int DEFAULT_SPEED_VIAL_HOLDER_FORSCUS = 1000;
        private const int DEFAULT_SPEED_VIAL_HOLDER_RENNODEX = 1000;

        /// <summary>
        /// The FORSCUS X speed is 900, paired with its ramp below.
        /// </summary>
        private const uint DEFAULT_X_SPEED_FORSCUS = 900;
        /// <summary>
        /// RENNODEX X speed 600 against FORSCUS 900, using the same ramp of 10000.
        /// </summary>
        private const uint DEFAULT_X_SPEED_RENNODEX = 600;

        /// <summary>
        /// The X ramps are equal, so only the speed differs between the variants on this axis.
        /// </summary>
        private const uint DEFAULT_X_RAMP_FORSCUS = 10000;
        private const uint DEFAULT_X_RAMP_RENNODEX = 10000;

        /// <summary>
        /// The FORSCUS reagent motor runs at 500 with a 10000 ramp.
        /// </summary>
        private const uint DEFAULT_REA_SPEED_FORSCUS = 500;
        /// <summary>
        /// The RENNODEX reagent motor runs at 75 against 500 on FORSCUS, and also uses a softer ramp
        /// (6000 against 10000).
        /// </summary>
        private const uint DEFAULT_REA_SPEED_RENNODEX = 75;

        private const uint DEFAULT_REA_RAMP_FORSCUS = 10000;
        private const uint DEFAULT_REA_RAMP_RENNODEX = 6000;

        private const uint DEFAULT_HATCH_SPEED_FORSCUS = 600;
        /// <summary>
        /// The hatch follows the same pattern as the reagent motor: RENNODEX is slower (150 against
        /// 600) and has a softer ramp (6000 against 10000).
        /// </summary>
        private const uint DEFAULT_HATCH_SPEED_RENNODEX = 150;

        private const uint DEFAULT_HATCH_RAMP_FORSCUS = 10000;
        private const uint DEFAULT_HATCH_RAMP_RENNODEX = 6000;

        /// <summary>
        /// The Z speed is 800 on FORSCUS against 200 on RENNODEX. All four FORSCUS ramps (X,
        /// reagent, hatch, Z) are 10000.
        /// </summary>
        private const uint DEFAULT_Z_SPEED_FORSCUS = 800;
        private const uint DEFAULT_Z_SPEED_RENNODEX = 200;

        private const uint DEFAULT_Z_RAMP_FORSCUS = 10000;
        private const uint DEFAULT_Z_RAMP_RENNODEX = 10000;

        /// <summary>
        /// The pipetting speeds descend from dispense 800 through aspirate 567 and low 283 to very
        /// slow 80. Low is 567 / 2 rounded down, and the two slow modes share the 4000 ramp.
        /// </summary>
        private const uint DEFAULT_PIPETTING_SPEED_ASPIRATE = 567;
        private const uint DEFAULT_PIPETTING_RAMP_ASPIRATE = 7000;

        private const uint DEFAULT_PIPETTING_SPEED_DISPENSE = 800;
        private const uint DEFAULT_PIPETTING_RAMP_DISPENSE = 7000;

        /// <summary>
        /// Low pipetting speed, paired with the 4000 ramp shared by both slow modes.
        /// </summary>
        private const uint DEFAULT_PIPETTING_SPEED_LOW = 283;
        private const uint DEFAULT_PIPETTING_RAMP_LOW = 4000;

        /// <summary>
        /// Very slow pipetting, the slowest of the four pipetting speeds.
        /// </summary>
        private const uint DEFAULT_PIPETTING_SPEED_VERY_SLOW = 80;
        private const uint DEFAULT_PIPETTING_RAMP_VERY_SLOW = 4000;

        /// <summary>
        /// The wash pump aspirate and dispense settings are identical, 945 with a 7000 ramp.
        /// </summary>
        private const uint DEFAULT_WASH_PUMP_SPEED_ASPIRATE = 945;
        private const uint DEFAULT_WASH_PUMP_RAMP_ASPIRATE = 7000;

        private const uint DEFAULT_WASH_PUMP_SPEED_DISPENSE = 945;
        private const uint DEFAULT_WASH_PUMP_RAMP_DISPENSE = 7000;

        /// <summary>
        /// The return pump is the slowest pump here, 80 with a 1000 ramp.
        /// </summary>
        private const uint DEFAULT_RETURN_PUMP_SPEED = 80;
        private const uint DEFAULT_RETURN_PUMP_RAMP = 1000;

        // Forscus positions Microsteps
        private const int WashBinPos_FORSCUS = 1015552;
        /// <summary>
        /// The FORSCUS wash-bin depth 205000 and above-wash-bin depth 24000 reappear below as the
        /// FORSCUS reagent and vial depths.
        /// </summary>
        private const int MoveZWashBin_FORSCUS = 205000;
        private const int MoveZWashBinAboveWashbin_FORSCUS = 24000;
        /// <summary>
        /// The FORSCUS reagent load is 62152 above reagent analysis, and vial load is 75012 above
        /// vial analysis.
        /// </summary>
        private const int REAGENT_LOAD_POSITION_FORSCUS = 1192848;
        private const int REAGENT_ANALYSIS_POSITION_FORSCUS = 1130696;
        private const int VIAL_LOAD_POSITION_FORSCUS = 1161792;
        private const int VIAL_ANALYSIS_POSITION_FORSCUS = 1086780;
        private const int REAGENT_MIX_POSITION_FORSCUS = 1056784;
        /// <summary>
        /// The FORSCUS hatch opens at the lower value, 940000, and closes at 1010000, 70000
        /// microsteps higher.
        /// </summary>
        private const int HATCH_OPEN_POSITION_FORSCUS = 940000;
        private const int HATCH_CLOSE_POSITION_FORSCUS = 1010000;
        /// <summary>
        /// Equals REAGENT5POS_FORSCUS, so on FORSCUS the X axis parks over reagent 5.
        /// </summary>
        private const int SHUTDOWN_LOCK_POS_FORSCUS = 1242368;      // park the X axis here when shutting off the analyzer

        // Reagent microsteps
        private const int REAGENT_POS_DELTA = 58368;
        /// <summary>
        /// Between the calibrator and extra bottle 1, the usual step grows by this gap: 1184000 -
        /// 1117440 = 66560 = 58368 + 8192.
        /// </summary>
        private const int REAGENT_POS_GAP_EXTRA_Bottle67 = 8192;
        /// <summary>
        /// FORSCUS reagent 1 to 5, the calibrator and extra bottle 2 after extra bottle 1 are each
        /// exactly REAGENT_POS_DELTA apart. For example, 1475840 - 1417472 = 58368.
        /// </summary>
        private const int REAGENT1POS_FORSCUS = 1475840;
        private const int REAGENT2POS_FORSCUS = 1417472;
        private const int REAGENT3POS_FORSCUS = 1359104;
        private const int REAGENT4POS_FORSCUS = 1300736;
        private const int REAGENT5POS_FORSCUS = 1242368;
        private const int CALIBRATORPOS_FORSCUS = 1184000;
        /// <summary>
        /// The extra bottle positions are internal, unlike the other FORSCUS reagent positions.
        /// </summary>
        internal const int EXTRABOTTLEPOS1 = 1117440;
        internal const int EXTRABOTTLEPOS2 = 1059072;

        /// <summary>
        /// Each FORSCUS pierce X is its base position minus 2560, which equals
        /// PiercePositionOffsetX, for all eight bottles. For example, 1475840 - 2560 = 1473280.
        /// </summary>
        private const int REAGENT1POSPIERCE_FORSCUS = 1473280;
        private const int REAGENT2POSPIERCE_FORSCUS = 1414912;
        private const int REAGENT3POSPIERCE_FORSCUS = 1356544;
        private const int REAGENT4POSPIERCE_FORSCUS = 1298176;
        private const int REAGENT5POSPIERCE_FORSCUS = 1239808;
        private const int CALIBRATORPOSPIERCE_FORSCUS = 1181440;
        internal const int EXTRABOTTLEPOS1PIERCE = 1114880;
        internal const int EXTRABOTTLEPOS2PIERCE = 1056512;

        // Vial microsteps
        private const int VIALPOS_DELTA = 11 * MICROSTEPS_PER_MM_X;

        /// <summary>
        /// Vial 1 shares X 1475840 with reagent 1, and each later vial is 28160 (11 mm,
        /// VIALPOS_DELTA) lower. Vial 16 works out to 1475840 - 15 * 28160 = 1053440.
        /// </summary>
        private const int VIALPOS1POS_FORSCUS = 1475840;
        private const int VIALPOS2POS_FORSCUS = 1447680;
        private const int VIALPOS3POS_FORSCUS = 1419520;
        private const int VIALPOS4POS_FORSCUS = 1391360;
        private const int VIALPOS5POS_FORSCUS = 1363200;
        private const int VIALPOS6POS_FORSCUS = 1335040;
        private const int VIALPOS7POS_FORSCUS = 1306880;
        private const int VIALPOS8POS_FORSCUS = 1278720;
        private const int VIALPOS9POS_FORSCUS = 1250560;
        private const int VIALPOS10POS_FORSCUS = 1222400;
        private const int VIALPOS11POS_FORSCUS = 1194240;
        private const int VIALPOS12POS_FORSCUS = 1166080;
        private const int VIALPOS13POS_FORSCUS = 1137920;
        private const int VIALPOS14POS_FORSCUS = 1109760;
        private const int VIALPOS15POS_FORSCUS = 1081600;
        /// <summary>
        /// Vial 16, the last in the sequence, 422400 microsteps below vial 1.
        /// </summary>
        private const int VIALPOS16POS_FORSCUS = 1053440;


        // Vial Z-pos

        private const int SHORTER_Z_PCB_FORSCUS_DELTA = 0 * MICROSTEPS_PER_MM_Z;
        /// <summary>
        /// Several FORSCUS Z depths are exactly twice the RENNODEX ones: calibrator 155160 = 2 *
        /// 77580, pierce 74640 = 2 * 37320. The vial depth 24000 equals the above-wash-bin depth,
        /// and the reagent depth 205000 equals the wash-bin depth.
        /// </summary>
        private const int MOVEZVIAL_FORSCUS = 24000;
        /// <summary>
        /// Calibrator depth 155160. The FORSCUS reagent depth 205000 is the deepest Z value
        /// declared here.
        /// </summary>
        private const int MOVEZCALIBRATOR_FORSCUS = 155160;
        /// <summary>
        /// The auto-control depth equals the calibrator depth, 155160.
        /// </summary>
        private const int MOVEZAUTOCONTROL_FORSCUS = 155160;
        private const int MOVEZREAGENT_FORSCUS = 205000;
        private const int MOVEZCALIBRATORPIERCE_FORSCUS = 74640;
        private const int MOVEZREAGENTPIERCE_FORSCUS = 74640;

        // Analysis definitions

        // CALIBRATOR
        private const double CALIBRATOR_GLUCOSE_CONCENTRATION = 5.55;
        /// <summary>
        /// Calibrator 1 concentrations per analyte. The second calibrator below differs from these
        /// only for pyruvate and glutamate.
        /// </summary>
        private const double CALIBRATOR_LACTATE_CONCENTRATION = 2.5;
        private const double CALIBRATOR_PYRUVATE_CONCENTRATION = 250;
        private const double CALIBRATOR_GLYCEROL_CONCENTRATION = 475;
        private const double CALIBRATOR_GLUTAMATE_CONCENTRATION = 25;
        private const double CALIBRATOR_UREA_CONCENTRATION = 13.3;

        // INTERVALS UNIT mM
        private const double RESPONSE_LIMIT_MAX_Glucose_Normal = 1.62162;         
        /// <summary>
        /// The upper glucose limit is exactly four times the lower one (1.62162 / 0.405405 = 4).
        /// </summary>
        private const double RESPONSE_LIMIT_MIN_Glucose_Normal = 0.405405;
        private const double RESPONSE_LIMIT_MAX_Lactate_Normal = 1.28;
        private const double RESPONSE_LIMIT_MIN_Lactate_Normal = 0.16;
        /// <summary>
        /// Unlike the other limits, the pyruvate limits are public. A public const is copied into
        /// any assembly that references it when that assembly is compiled, so a change here reaches
        /// it only after it is rebuilt.
        /// </summary>
        public const double RESPONSE_LIMIT_MAX_Pyruvate_Normal = 0.0096;
        public const double RESPONSE_LIMIT_MIN_Pyruvate_Normal = 0.0016;
        /// <summary>
        /// The upper glycerol limit is about four times the lower one.
        /// </summary>
        private const double RESPONSE_LIMIT_MAX_Glycerol_Normal = 0.012632;
        private const double RESPONSE_LIMIT_MIN_Glycerol_Normal = 0.0031579;
        private const double RESPONSE_LIMIT_MAX_Glutamate_Normal = 0.04;
        private const double RESPONSE_LIMIT_MIN_Glutamate_Normal = 0.006;
        /// <summary>
        /// Urea and glutamate have Normal limits only. The PreClinical groups cover four analytes.
        /// </summary>
        private const double RESPONSE_LIMIT_MAX_Urea_Normal = 0.22556;
        private const double RESPONSE_LIMIT_MIN_Urea_Normal = 0.037594;

        //PRECLIINICAL
        // INTERVALS UNIT mM
        private const double RESPONSE_LIMIT_MAX_Glucose_PreClinical = 6.48649;
        /// <summary>
        /// The PreClinical minimum for glucose equals the Normal maximum (1.62162), so the two
        /// ranges meet without a gap. The same holds for pyruvate (0.0096) and glycerol (0.012632),
        /// but not for lactate (1.28 against 0.64).
        /// </summary>
        private const double RESPONSE_LIMIT_MIN_Glucose_PreClinical = 1.62162;
        private const double RESPONSE_LIMIT_MAX_Lactate_PreClinical = 2.56;
        private const double RESPONSE_LIMIT_MIN_Lactate_PreClinical = 0.64;
        /// <summary>
        /// These are also public, so the same recompile rule as the Normal pyruvate limits applies.
        /// </summary>
        public const double RESPONSE_LIMIT_MAX_Pyruvate_PreClinical = 0.0576;
        public const double RESPONSE_LIMIT_MIN_Pyruvate_PreClinical = 0.0096;
        private const double RESPONSE_LIMIT_MAX_Glycerol_PreClinical = 0.0505263;
        private const double RESPONSE_LIMIT_MIN_Glycerol_PreClinical = 0.012632;

        /// <summary>
        /// Glucose, lactate, glycerol and urea keep the calibrator 1 values.
        /// </summary>
        private const double CALIBRATOR2_GLUCOSE_CONCENTRATION = 5.55;
        private const double CALIBRATOR2_LACTATE_CONCENTRATION = 2.5;
        /// <summary>
        /// Pyruvate drops from 250 to 100, a ratio of 0.4.
        /// </summary>
        private const double CALIBRATOR2_PYRUVATE_CONCENTRATION = 100;
        private const double CALIBRATOR2_GLYCEROL_CONCENTRATION = 475;
        /// <summary>
        /// Glutamate doubles from 25 to 50.
        /// </summary>
        private const double CALIBRATOR2_GLUTAMATE_CONCENTRATION = 50;
        private const double CALIBRATOR2_UREA_CONCENTRATION = 13.3;

        /// <summary>
        /// Each CALIBRATOR1TO2 factor equals the calibrator 2 concentration divided by the
        /// calibrator 1 concentration, so a changed concentration needs its factor changed too. For
        /// glucose it is 5.55 / 5.55 = 1.0.
        /// </summary>
        private const double CALIBRATOR1TO2_GLUCOSE_FACTOR = 1.0;
        private const double RESPONSE2_LIMIT_MAX_Glucose_Normal = 1.62162;
        private const double RESPONSE2_LIMIT_MIN_Glucose_Normal = 0.405405;
        private const double CALIBRATOR1TO2_LACTATE_FACTOR = 1.0;
        private const double RESPONSE2_LIMIT_MAX_Lactate_Normal = 1.28;
        private const double RESPONSE2_LIMIT_MIN_Lactate_Normal = 0.16;
        /// <summary>
        /// Written as 2.0 / 5 so that the division is done in double and gives 0.4. With two
        /// integers it would give 0.
        /// </summary>
        private const double CALIBRATOR1TO2_PYRUVATE_FACTOR = 2.0 / 5;
        /// <summary>
        /// The second-calibrator pyruvate limits are the Normal ones scaled by 0.4: 0.0096 * 0.4 =
        /// 0.00384 and 0.0016 * 0.4 = 0.00064.
        /// </summary>
        private const double RESPONSE2_LIMIT_MAX_Pyruvate_Normal = 0.0096 * CALIBRATOR1TO2_PYRUVATE_FACTOR;
        private const double RESPONSE2_LIMIT_MIN_Pyruvate_Normal = 0.0016 * CALIBRATOR1TO2_PYRUVATE_FACTOR;
        private const double CALIBRATOR1TO2_GLYCEROL_FACTOR = 1.0;
        private const double RESPONSE2_LIMIT_MAX_Glycerol_Normal = 0.012632;
        private const double RESPONSE2_LIMIT_MIN_Glycerol_Normal = 0.0031579;
        /// <summary>
        /// 1.0 * 2 = 2.0, the glutamate concentration ratio 50 / 25. The limits become 0.04 * 2 =
        /// 0.08 and 0.006 * 2 = 0.012.
        /// </summary>
        private const double CALIBRATOR1TO2_GLUTAMATE_FACTOR = 1.0 * 2;
        private const double RESPONSE2_LIMIT_MAX_Glutamate_Normal = 0.04 * CALIBRATOR1TO2_GLUTAMATE_FACTOR;
        private const double RESPONSE2_LIMIT_MIN_Glutamate_Normal = 0.006 * CALIBRATOR1TO2_GLUTAMATE_FACTOR;
        private const double CALIBRATOR1TO2_UREA_FACTOR = 1.0;
        /// <summary>
        /// A urea factor of 1.0 leaves the limits equal to the calibrator 1 values.
        /// </summary>
        private const double RESPONSE2_LIMIT_MAX_Urea_Normal = 0.22556;
        private const double RESPONSE2_LIMIT_MIN_Urea_Normal = 0.037594;

        //PRECLINICAL
        // INTERVALS UNIT mM
        private const double RESPONSE2_LIMIT_MAX_Glucose_PreClinical = 6.48649;
        /// <summary>
        /// Glucose, lactate and glycerol PreClinical limits repeat the calibrator 1 values, because
        /// their factors are 1.0.
        /// </summary>
        private const double RESPONSE2_LIMIT_MIN_Glucose_PreClinical = 1.62162;
        private const double RESPONSE2_LIMIT_MAX_Lactate_PreClinical = 2.56;
        private const double RESPONSE2_LIMIT_MIN_Lactate_PreClinical = 0.64;
        /// <summary>
        /// 0.0576 * 0.4 = 0.02304 and 0.0096 * 0.4 = 0.00384. The minimum still equals the scaled
        /// Normal maximum, so the two second-calibrator ranges meet as the first ones do.
        /// </summary>
        private const double RESPONSE2_LIMIT_MAX_Pyruvate_PreClinical = 0.0576 * CALIBRATOR1TO2_PYRUVATE_FACTOR;
        private const double RESPONSE2_LIMIT_MIN_Pyruvate_PreClinical = 0.0096 * CALIBRATOR1TO2_PYRUVATE_FACTOR;
        /// <summary>
        /// The glycerol PreClinical limits are unscaled, since the glycerol factor is 1.0.
        /// </summary>
        private const double RESPONSE2_LIMIT_MAX_Glycerol_PreClinical = 0.0505263;
        private const double RESPONSE2_LIMIT_MIN_Glycerol_PreClinical = 0.012632;

        // END Analysis definitions

        // AUTO CONTROL
        private const int AUTO_CONTROL_SAMPLE_CAPACITY = 53000;

        /// <summary>
        /// Auto-control limits are mutable instance fields rather than constants. Each starts at
        /// 0.0 until assigned, and is grouped as High, Medium and Low, then Normal or PreClinical.
        /// </summary>
        private double RESPONSE_LIMIT_MAX_AutoControl_High_Glucose_Normal;
        private double RESPONSE_LIMIT_MIN_AutoControl_High_Glucose_Normal;
        private double RESPONSE_LIMIT_MAX_AutoControl_High_Lactate_Normal;
        private double RESPONSE_LIMIT_MIN_AutoControl_High_Lactate_Normal;
        private double RESPONSE_LIMIT_MAX_AutoControl_High_Pyruvate_Normal;
        private double RESPONSE_LIMIT_MIN_AutoControl_High_Pyruvate_Normal;
        private double RESPONSE_LIMIT_MAX_AutoControl_High_Glycerol_Normal;
        private double RESPONSE_LIMIT_MIN_AutoControl_High_Glycerol_Normal;
        private double RESPONSE_LIMIT_MAX_AutoControl_High_Glutamate_Normal;
        private double RESPONSE_LIMIT_MIN_AutoControl_High_Glutamate_Normal;
        private double RESPONSE_LIMIT_MAX_AutoControl_High_Urea_Normal;
        private double RESPONSE_LIMIT_MIN_AutoControl_High_Urea_Normal;

        /// <summary>
        /// The PreClinical groups hold glucose, lactate, pyruvate and glycerol only, matching the
        /// constant PreClinical limits above.
        /// </summary>
        private double RESPONSE_LIMIT_MAX_AutoControl_High_Glucose_PreClinical;
        private double RESPONSE_LIMIT_MIN_AutoControl_High_Glucose_PreClinical;
        private double RESPONSE_LIMIT_MAX_AutoControl_High_Lactate_PreClinical;
        private double RESPONSE_LIMIT_MIN_AutoControl_High_Lactate_PreClinical;
        private double RESPONSE_LIMIT_MAX_AutoControl_High_Pyruvate_PreClinical;
        private double RESPONSE_LIMIT_MIN_AutoControl_High_Pyruvate_PreClinical;
        private double RESPONSE_LIMIT_MAX_AutoControl_High_Glycerol_PreClinical;
        private double RESPONSE_LIMIT_MIN_AutoControl_High_Glycerol_PreClinical;

        /// <summary>
        /// The Medium level repeats the High layout: six Normal pairs and four PreClinical pairs.
        /// </summary>
        private double RESPONSE_LIMIT_MAX_AutoControl_Medium_Glucose_Normal;
        private double RESPONSE_LIMIT_MIN_AutoControl_Medium_Glucose_Normal;
        private double RESPONSE_LIMIT_MAX_AutoControl_Medium_Lactate_Normal;
        private double RESPONSE_LIMIT_MIN_AutoControl_Medium_Lactate_Normal;
        private double RESPONSE_LIMIT_MAX_AutoControl_Medium_Pyruvate_Normal;
        private double RESPONSE_LIMIT_MIN_AutoControl_Medium_Pyruvate_Normal;
        private double RESPONSE_LIMIT_MAX_AutoControl_Medium_Glycerol_Normal;
        private double RESPONSE_LIMIT_MIN_AutoControl_Medium_Glycerol_Normal;
        private double RESPONSE_LIMIT_MAX_AutoControl_Medium_Glutamate_Normal;
        private double RESPONSE_LIMIT_MIN_AutoControl_Medium_Glutamate_Normal;
        private double RESPONSE_LIMIT_MAX_AutoControl_Medium_Urea_Normal;
        private double RESPONSE_LIMIT_MIN_AutoControl_Medium_Urea_Normal;

        private double RESPONSE_LIMIT_MAX_AutoControl_Medium_Glucose_PreClinical;
        private double RESPONSE_LIMIT_MIN_AutoControl_Medium_Glucose_PreClinical;
        private double RESPONSE_LIMIT_MAX_AutoControl_Medium_Lactate_PreClinical;
        private double RESPONSE_LIMIT_MIN_AutoControl_Medium_Lactate_PreClinical;
        private double RESPONSE_LIMIT_MAX_AutoControl_Medium_Pyruvate_PreClinical;
        private double RESPONSE_LIMIT_MIN_AutoControl_Medium_Pyruvate_PreClinical;
        private double RESPONSE_LIMIT_MAX_AutoControl_Medium_Glycerol_PreClinical;
        private double RESPONSE_LIMIT_MIN_AutoControl_Medium_Glycerol_PreClinical;

        /// <summary>
        /// The Low level has the same layout again, six Normal analytes each with a MAX and MIN
        /// field.
        /// </summary>
        private double RESPONSE_LIMIT_MAX_AutoControl_Low_Glucose_Normal;
        private double RESPONSE_LIMIT_MIN_AutoControl_Low_Glucose_Normal;
        private double RESPONSE_LIMIT_MAX_AutoControl_Low_Lactate_Normal;
        private double RESPONSE_LIMIT_MIN_AutoControl_Low_Lactate_Normal;
        private double RESPONSE_LIMIT_MAX_AutoControl_Low_Pyruvate_Normal;
        private double RESPONSE_LIMIT_MIN_AutoControl_Low_Pyruvate_Normal;
        private double RESPONSE_LIMIT_MAX_AutoControl_Low_Glycerol_Normal;
        private double RESPONSE_LIMIT_MIN_AutoControl_Low_Glycerol_Normal;
        private double RESPONSE_LIMIT_MAX_AutoControl_Low_Glutamate_Normal;
        private double RESPONSE_LIMIT_MIN_AutoControl_Low_Glutamate_Normal;
        private double RESPONSE_LIMIT_MAX_AutoControl_Low_Urea_Normal;
        private double RESPONSE_LIMIT_MIN_AutoControl_Low_Urea_Normal;

        /// <summary>
        /// The Low PreClinical pairs, again limited to the four analytes that have PreClinical
        /// ranges.
        /// </summary>
        private double RESPONSE_LIMIT_MAX_AutoControl_Low_Glucose_PreClinical;
        private double RESPONSE_LIMIT_MIN_AutoControl_Low_Glucose_PreClinical;
        private double RESPONSE_LIMIT_MAX_AutoControl_Low_Lactate_PreClinical;
        private double RESPONSE_LIMIT_MIN_AutoControl_Low_Lactate_PreClinical;
        private double RESPONSE_LIMIT_MAX_AutoControl_Low_Pyruvate_PreClinical;
        private double RESPONSE_LIMIT_MIN_AutoControl_Low_Pyruvate_PreClinical;
        private double RESPONSE_LIMIT_MAX_AutoControl_Low_Glycerol_PreClinical;
        private double RESPONSE_LIMIT_MIN_AutoControl_Low_Glycerol_PreClinical;
        // END AUTO CONTROL

        #region Table Admission
        // Table
        private const string TABLENAME_Admission = "Admission";
        //Columns
        private const string Admission_ID = "ID";
        /// <summary>
        /// A _nullable suffix appears only in the constant identifier and never in the column text.
        /// For example, Admission_Patient_nullable names the column "Patient".
        /// </summary>
        private const string Admission_Machine = "Machine";
        private const string Admission_Patient_nullable = "Patient";
        private const string Admission_AdmissionDate = "AdmissionDate";
        private const string Admission_AdmissionMachine_nullable = "AdmissionMachine";
        private const string Admission_UniqueID = "UniqueID";
        private const string Admission_Note_nullable = "Note";
        /// <summary>
        /// The identifier says AdmissionEndDate, but the column text is just "EndDate".
        /// </summary>
        private const string Admission_AdmissionEndDate_nullable = "EndDate";
        private const string Admission_MDDataReduced_nullable = "MDDataReduced";
        #endregion
        #region Table Analyte
        // Table
        private const string TABLENAME_Analyte = "Analyte";
        //Columns
        private const string Analyte_AnalyteName = "AnalyteName";
        /// <summary>
        /// Analyte columns, with AnalyteName as the first-listed column.
        /// </summary>
        private const string Analyte_StorageUnit = "StorageUnit";
        private const string Analyte_PresentationUnit = "PresentationUnit";
        private const string Analyte_MolarWeight = "MolarWeight";
        private const string Analyte_UsageFilter = "UsageFilter";
        private const string Analyte_AnalysisInjections = "AnalysisInjections";
        #endregion
        #region Table BottlePosition
        // Table
        private const string TABLENAME_BottlePosition = "BottlePosition";
        //Columns
        private const string BottlePosition_PositionNo = "PositionNo";
        /// <summary>
        /// BottlePosition has both XYZPosition and PierceXYZPosition columns, matching the paired
        /// base and pierce position names declared earlier.
        /// </summary>
        private const string BottlePosition_RackType = "RackType";
        private const string BottlePosition_StartUsage_nullable = "StartUsage";
        private const string BottlePosition_CompositeType_nullable = "CompositeType";
        private const string BottlePosition_CalibratorType_nullable = "CalibratorType";
        private const string BottlePosition_RemainingVolume = "RemainingVolume";
        /// <summary>
        /// The three _nullable BottlePosition columns are StartUsage, CompositeType and
        /// CalibratorType.
        /// </summary>
        private const string BottlePosition_BlockedByReagentSet = "BlockedByReagentSet";
        private const string BottlePosition_XYZPosition = "XYZPosition";
        private const string BottlePosition_PierceXYZPosition = "PierceXYZPosition";
        private const string BottlePosition_Priority = "Priority";
        private const string BottlePosition_HasBeenPierced = "HasBeenPierced";
        #endregion
        #region Table Calibration
        // Table
        private const string TABLENAME_Calibration = "Calibration";
        //Columns
        private const string Calibration_ID = "ID";
        /// <summary>
        /// The rack reference is split over three nullable columns, RackRackType,
        /// RackIndividualCode and RackExpireDate. The same triple of type, individual code and
        /// expire date shows up in RackHolder, ReagentComposite and SynthesizedSolution.
        /// </summary>
        private const string Calibration_ReagentType = "ReagentType";
        private const string Calibration_LinearityInterval = "LinearityInterval";
        private const string Calibration_RackRackType_nullable = "RackRackType";
        private const string Calibration_RackIndividualCode_nullable = "RackIndividualCode";
        private const string Calibration_RackExpireDate_nullable = "RackExpireDate";
        private const string Calibration_CalibrationTime = "CalibrationTime";
        private const string Calibration_CalibrationOrder = "CalibrationOrder";
        private const string Calibration_Success_nullable = "Success";
        #endregion
        #region Table CalibrationInjection
        // Table
        private const string TABLENAME_CalibrationInjection = "CalibrationInjection";
        //Columns
        private const string CalibrationInjection_ID = "ID";
        /// <summary>
        /// CalibrationInjection, ControlSample and MDMeasurement each carry columns named A, B, C
        /// and D, alongside water and offset columns.
        /// </summary>
        private const string CalibrationInjection_Calibration = "Calibration";
        private const string CalibrationInjection_Blank = "Blank";
        private const string CalibrationInjection_InjectionTime = "InjectionTime";
        private const string CalibrationInjection_WaterValue = "WaterValue";
        private const string CalibrationInjection_Offset = "Offset";
        private const string CalibrationInjection_Approved = "Approved";
        private const string CalibrationInjection_A = "A";
        private const string CalibrationInjection_B = "B";
        private const string CalibrationInjection_C = "C";
        private const string CalibrationInjection_D = "D";
        private const string CalibrationInjection_Res2Sum = "Res2Sum";
        #endregion
        #region Table CalibrationInjectionPoint
        // Table
        private const string TABLENAME_CalibrationInjectionPoint = "CalibrationInjectionPoint";
        //Columns
        private const string CalibrationInjectionPoint_CalibrationInjection = "CalibrationInjection";
        /// <summary>
        /// Point tables (CalibrationInjectionPoint, ControlSamplePoint, MDMeasurementPoint) share
        /// the TimeInMs and SampleValue column names. Only the column naming the parent row
        /// differs.
        /// </summary>
        private const string CalibrationInjectionPoint_TimeInMs = "TimeInMs";
        private const string CalibrationInjectionPoint_SampleValue = "SampleValue";
        #endregion
        #region Table CalibratorAnalyte
        // Table
        private const string TABLENAME_CalibratorAnalyte = "CalibratorAnalyte";
        //Columns
        private const string CalibratorAnalyte_CalibratorType = "CalibratorType";
        /// <summary>
        /// The calibrator concentration is stored per pair of calibrator type and analyte.
        /// </summary>
        private const string CalibratorAnalyte_Analyte = "Analyte";
        private const string CalibratorAnalyte_Concentration = "Concentration";
        #endregion
        #region Table CalibratorResponseConstraint
        // Table
        private const string TABLENAME_CalibratorResponseConstraint = "CalibratorResponseConstraint";
        //Columns
        private const string CalibratorResponseConstraint_CalibratorType = "CalibratorType";
        /// <summary>
        /// The constraint is keyed by calibrator type, reagent type and linearity interval, and
        /// holds a max and min response limit.
        /// </summary>
        private const string CalibratorResponseConstraint_ReagentType = "ReagentType";
        private const string CalibratorResponseConstraint_LinearityInterval = "LinearityInterval";
        private const string CalibratorResponseConstraint_ResponseLimitMax = "ResponseLimitMax";
        private const string CalibratorResponseConstraint_ResponseLimitMin = "ResponseLimitMin";
        #endregion
        #region Table CalibratorType
        // Table
        private const string TABLENAME_CalibratorType = "CalibratorType";
        //Columns
        private const string CalibratorType_CalibratorTypeName = "CalibratorTypeName";
        /// <summary>
        /// The same "Capacity" and "StepsAfterSensor" column texts also appear in
        /// ReagentCompositeType.
        /// </summary>
        private const string CalibratorType_Life = "Life";
        private const string CalibratorType_Capacity = "Capacity";
        private const string CalibratorType_NoOfCalibratorInjections = "NoOfCalibratorInjections";
        private const string CalibratorType_IsAutoControl = "IsAutoControl";
        private const string CalibratorType_StepsAfterSensor = "StepsAfterSensor";
        #endregion
        #region Table CatheterLocation
        // Table
        private const string TABLENAME_CatheterLocation = "CatheterLocation";
        //Columns
        private const string CatheterLocation_Name = "Name";
        #endregion
        #region Table ControlSample
        /// <summary>
        /// ControlSample is the only table listed here with both a nullable CalibratorType and a
        /// nullable AutoControlResult.
        /// </summary>
        private const string TABLENAME_ControlSample = "ControlSample";
        //Columns
        private const string ControlSample_ID = "ID";
        /// <summary>
        /// Calibration is optional here, unlike the required Calibration column of
        /// CalibrationInjection.
        /// </summary>
        private const string ControlSample_Calibration_nullable = "Calibration";
        private const string ControlSample_Analyte = "Analyte";
        private const string ControlSample_ControlSampleTime = "ControlSampleTime";
        private const string ControlSample_Concentration = "Concentration";
        private const string ControlSample_WaterLevel = "WaterLevel";
        private const string ControlSample_Offset = "Offset";
        private const string ControlSample_MeasurementStatus = "MeasurementStatus";
        private const string ControlSample_Attempt = "Attempt";
        private const string ControlSample_AutoControl = "AutoControl";
        private const string ControlSample_CalibratorType_nullable = "CalibratorType";
        private const string ControlSample_AutoControlResult_nullable = "AutoControlResult";
        private const string ControlSample_A = "A";
        private const string ControlSample_B = "B";
        private const string ControlSample_C = "C";
        private const string ControlSample_D = "D";
        #endregion
        #region Table ControlSamplePoint
        // Table
        private const string TABLENAME_ControlSamplePoint = "ControlSamplePoint";
        //Columns
        private const string ControlSamplePoint_ControlSample = "ControlSample";
        private const string ControlSamplePoint_TimeInMs = "TimeInMs";
        private const string ControlSamplePoint_SampleValue = "SampleValue";
        #endregion
        #region Table Events
        /// <summary>
        /// Events belong to an Admission and carry a time and free text.
        /// </summary>
        private const string TABLENAME_Events = "Events";
        //Columns
        private const string Events_ID = "ID";
        private const string Events_Admission = "Admission";
        private const string Events_EventTime = "EventTime";
        private const string Events_Text = "Text";
        #endregion
        #region Table LinearityInterval
        /// <summary>
        /// The table and its single column share the name "LinearityInterval".
        /// </summary>
        private const string TABLENAME_LinearityInterval = "LinearityInterval";
        //Columns
        private const string LinearityInterval_LinearityInterval = "LinearityInterval";
        #endregion
        #region Table Machine
        /// <summary>
        /// Machine holds the per-machine configuration columns, and many of them mirror the
        /// DEFAULT_* constants above.
        /// </summary>
        private const string TABLENAME_Machine = "Machine";
        // Columns
        private const string Machine_SerialNo = "SerialNo";
        /// <summary>
        /// The constant says DatabaseRevision, but the column text is "DBRevision".
        /// DATABASE_REVISION below is an int constant.
        /// </summary>
        private const string Machine_DatabaseRevision = "DBRevision";
        private const string Machine_Hardware = "Hardware";
        private const string Machine_UsageFilter = "UsageFilter";
        private const string Machine_GuiCode = "GuiCode";
        private const string Machine_SimulatorAdapter = "SimulatorAdapter";
        private const string Machine_DataReductionTime_nullable = "DataReductionTime";
        private const string Machine_AutoDeleteTime_nullable = "AutoDeleteTime";
        private const string Machine_WarmupDelayInSeconds = "WarmupDelayInSeconds";
        /// <summary>
        /// The column texts drop the underscores of the constant identifiers, for example
        /// "FactorPipettordeciulTouStep".
        /// </summary>
        private const string Machine_Factor_Pipettor_deciul_To_uStep = "FactorPipettordeciulTouStep";
        private const string Machine_Factor_Wash_deciul_To_uStep = "FactorWashdeciulTouStep";
        private const string Machine_FlushVolume = "FlushVolume";
        private const string Machine_CenterVolume = "CenterVolume";
        private const string Machine_AirGapVolume = "AirGapVolume";
        private const string Machine_ZSensorEmptyPos = "ZSensorEmptyPos";
        /// <summary>
        /// The identifier ends in Position, but the column text ends in "Pos".
        /// </summary>
        private const string Machine_HatchTriggerPosition = "HatchTriggerPos";
        private const string Machine_Speed_X = "SpeedX";
        private const string Machine_Speed_Rea = "SpeedRea";
        private const string Machine_Speed_Z = "SpeedZ";
        private const string Machine_Speed_Pipetting_Aspirate = "SpeedPipettingAspirate";
        private const string Machine_Speed_Pipetting_Dispense = "SpeedPipettingDispense";
        private const string Machine_Speed_Pipetting_Low = "SpeedPipettingLow";
        private const string Machine_Speed_Pipetting_Very_Slow = "SpeedPipettingVerySlow";
        private const string Machine_Speed_Wash_Aspirate = "SpeedWashAspirate";
        private const string Machine_Speed_Wash_Dispense = "SpeedWashDispense";
        private const string Machine_Speed_ReturnPump = "SpeedReturnPump";
        /// <summary>
        /// Each ramp column pairs with the speed column of the same suffix above. Hatch speed and
        /// ramp are listed separately at the end of the table.
        /// </summary>
        private const string Machine_Ramp_X = "RampX";
        private const string Machine_Ramp_Rea = "RampRea";
        private const string Machine_Ramp_Z = "RampZ";
        private const string Machine_Ramp_Pipetting_Aspirate = "RampPipettingAspirate";
        private const string Machine_Ramp_Pipetting_Dispense = "RampPipettingDispense";
        private const string Machine_Ramp_Pipetting_Low = "RampPipettingLow";
        private const string Machine_Ramp_Pipetting_Very_Slow = "RampPipettingVerySlow";
        private const string Machine_Ramp_Wash_Aspirate = "RampWashAspirate";
        private const string Machine_Ramp_Wash_Dispense = "RampWashDispense";
        private const string Machine_Ramp_ReturnPump = "RampReturnPump";
        private const string Machine_ManufactureDate_nullable = "ManufactureDate";
        private const string Machine_ShipmentDate_nullable = "ShipmentDate";
        private const string Machine_ServiceLastService_nullable = "ServiceLastService";
        private const string Machine_ServiceWarningTime_nullable = "ServiceWarningTime";
        private const string Machine_ServiceIntervalTime_nullable = "ServiceIntervalTime";
        private const string Machine_ServiceWarningUse_nullable = "ServiceWarningUse";
        private const string Machine_ServiceIntervalUse_nullable = "ServiceIntervalUse";
        private const string Machine_UptimeAnalysisCycles = "UptimeAnalysisCycles";
        private const string Machine_UptimeRinseCycles = "UptimeRinseCycles";
        private const string Machine_UptimeCleaningRacks = "UptimeCleaningRacks";
        private const string Machine_TotalUptime_nullable = "TotalUptime";
        private const string Machine_TotalStartups_nullable = "TotalStartups";
        /// <summary>
        /// Both wash-bin position columns are nullable, while the container capacity and cycle
        /// columns after them are not.
        /// </summary>
        private const string Machine_WashbinPosition_nullable = "WashbinPosition";
        private const string Machine_AboveWashbinPosition_nullable = "AboveWashbinPosition";
        private const string Machine_WasteContainerCapacity = "WasteContainerCapacity";
        private const string Machine_WasteContainerRemainingVolume = "WasteContainerRemainingVolume";
        private const string Machine_WasteCyclesAfterSensor = "WasteCyclesAfterSensor";
        private const string Machine_WashContainerCapacity = "WashContainerCapacity";
        private const string Machine_WashContainerRemainingVolume = "WashContainerRemainingVolume";
        private const string Machine_WashCyclesAfterSensor = "WashCyclesAfterSensor";
        private const string Machine_OffsetX = "OffsetX";
        private const string Machine_OffsetVIS = "OffsetVIS";
        private const string Machine_OffsetUV = "OffsetUV";
        private const string Machine_ZSensorOffset = "ZSensorOffset";
        private const string Machine_RemoteDataClientPort = "RemoteDataClientPort";
        private const string Machine_RemoteDataClient = "RemoteDataClient";
        /// <summary>
        /// Stored under the short text "RMSaveRoot".
        /// </summary>
        private const string Machine_RemovableMediaSaveRoot_nullable = "RMSaveRoot";
        private const string Machine_Serial_BaudRate_nullable = "BaudRate";
        private const string Machine_Speed_Hatch = "SpeedHatch";
        private const string Machine_Ramp_Hatch = "RampHatch";
        /// <summary>
        /// ShutdownTimestamp is nullable, so a machine row can exist without one.
        /// </summary>
        private const string Machine_ShutdownTimestamp_nullable = "ShutdownTimestamp";
        /// <summary>
        /// The two sensor offset columns are stored as "SensorOffsetETH" and
        /// "SensorOffsetChromacol", shorter than their identifiers.
        /// </summary>
        private const string Machine_SensorOffset_PreclinicalVials_ETH = "SensorOffsetETH";
        private const string Machine_SensorOffset_PreclinicalVials_Chromacol = "SensorOffsetChromacol";
        private const string Machine_RemoteDataClientExportProtocol = "RemoteDataClientExportProtocol";
        #endregion
        #region Table MajorTest
        // Table
        private const string TABLENAME_MajorTest = "MajorTest";
        //Columns
        private const string MajorTest_Name = "Name";
        /// <summary>
        /// MajorTest is keyed by Name, and MinorTest refers to it through its MajorTest column.
        /// </summary>
        private const string MajorTest_Description = "Description";
        #endregion
        #region Table MDMeasurement
        // Table
        private const string TABLENAME_MDMeasurement = "MDMeasurement";
        //Columns
        private const string MDMeasurement_ID = "ID";
        /// <summary>
        /// The HasCurveData identifier maps to the column text "CurveData".
        /// </summary>
        private const string MDMeasurement_Recording = "Recording";
        private const string MDMeasurement_Calibration_nullable = "Calibration";
        private const string MDMeasurement_MeasurementTimestamp = "MeasurementTimestamp";
        private const string MDMeasurement_Attempt = "Attempt";
        private const string MDMeasurement_Concentration = "Concentration";
        private const string MDMeasurement_MeasurementStatus = "MeasurementStatus";
        private const string MDMeasurement_WaterValue = "WaterValue";
        private const string MDMeasurement_Offset = "Offset";
        private const string MDMeasurement_HasCurveData = "CurveData";
        private const string MDMeasurement_Hidden = "Hidden";
        private const string MDMeasurement_VialID_nullable = "VialID";
        private const string MDMeasurement_InjectionTime = "InjectionTime";
        private const string MDMeasurement_A = "A";
        private const string MDMeasurement_B = "B";
        private const string MDMeasurement_C = "C";
        private const string MDMeasurement_D = "D";
        #endregion
        #region Table MDMeasurementPoint
        // Table
        private const string TABLENAME_MDMeasurementPoint = "MDMeasurementPoint";
        //Columns
        private const string MDMeasurementPoint_MDMeasurementID = "MDMeasurementID";
        /// <summary>
        /// The parent link column here is "MDMeasurementID", unlike the other point tables, which
        /// use the bare parent table name.
        /// </summary>
        private const string MDMeasurementPoint_TimeInMs = "TimeInMs";
        private const string MDMeasurementPoint_SampleValue = "SampleValue";
        #endregion
        #region Table MinorTest
        // Table
        private const string TABLENAME_MinorTest = "MinorTest";
        //Columns
        private const string MinorTest_Name = "Name";
        /// <summary>
        /// MinorTest has a name, a MajorTest link and a description.
        /// </summary>
        private const string MinorTest_MajorTest = "MajorTest";
        private const string MinorTest_Description = "Description";
        #endregion
        #region Table Patient
        // Table
        private const string TABLENAME_Patient = "Patient";
        //Columns
        private const string Patient_PatientID = "PatientID";
        /// <summary>
        /// FirstName and LastName are required, while Sex and DateOfBirth are nullable.
        /// </summary>
        private const string Patient_FirstName = "FirstName";
        private const string Patient_LastName = "LastName";
        private const string Patient_Sex_nullable = "Sex";
        private const string Patient_DateOfBirth_nullable = "DateOfBirth";
        #endregion
        #region Table ProductionTest
        /// <summary>
        /// A ProductionTest has a required start and a nullable end.
        /// </summary>
        private const string TABLENAME_ProductionTest = "ProductionTest";
        // Columns
        private const string ProductionTest_ID = "ID";
        private const string ProductionTest_Machine = "Machine";
        private const string ProductionTest_TestStart = "TestStart";
        private const string ProductionTest_TestEnd_nullable = "TestEnd";
        #endregion
        #region Table ProductionTestCase
        // Table
        private const string TABLENAME_ProductionTestCase = "ProductionTestCase";
        //Columns
        private const string ProductionTestCase_ID = "ID";
        /// <summary>
        /// Each case links a ProductionTest to a MinorTest with batch and number. All its result
        /// columns are nullable.
        /// </summary>
        private const string ProductionTestCase_ProductionTest = "ProductionTest";
        private const string ProductionTestCase_MinorTest = "MinorTest";
        private const string ProductionTestCase_Batch = "Batch";
        private const string ProductionTestCase_Number = "Number";
        private const string ProductionTestCase_Success_nullable = "Success";
        private const string ProductionTestCase_PostAnalysisOK_nullable = "PostAnalysisOK";
        private const string ProductionTestCase_ResultValue_nullable = "ResultValue";
        private const string ProductionTestCase_WaterValue_nullable = "WaterValue";
        private const string ProductionTestCase_Offset_nullable = "Offset";
        private const string ProductionTestCase_FailReason_nullable = "FailReason";
        private const string ProductionTestCase_Comment_nullable = "Comment";
        #endregion
        #region Table Rack
        // Table
        private const string TABLENAME_Rack = "Rack";
        //Columns
        private const string Rack_RackType = "RackType";
        /// <summary>
        /// A rack is identified by the three columns RackType, IndividualCode and ExpireDate, which
        /// other tables carry as prefixed copies.
        /// </summary>
        private const string Rack_IndividualCode = "IndividualCode";
        private const string Rack_ExpireDate = "ExpireDate";
        private const string Rack_Machine = "Machine";
        private const string Rack_StartUsage = "StartUsage";
        private const string Rack_HasBeenMixed = "HasBeenMixed";
        private const string Rack_HasBeenPierced = "HasBeenPierced";
        #endregion
        #region Table RackHolder
        // Table
        private const string TABLENAME_RackHolder = "RackHolder";
        // Columns
        private const string RackHolder_Code = "Code";
        /// <summary>
        /// RackHolder stores Speed and the LoadPos, BackPos and NormalPos columns. The rack it
        /// holds is referenced through three nullable columns.
        /// </summary>
        private const string RackHolder_Machine = "Machine";
        private const string RackHolder_MotorCode = "MotorCode";
        private const string RackHolder_RackTypeCode_nullable = "RackTypeCode";
        private const string RackHolder_RackIndividualCode_nullable = "RackIndividualCode";
        private const string RackHolder_RackExpireDate_nullable = "RackExpireDate";
        private const string RackHolder_RackCanBeRemoved = "RackCanBeRemoved";
        private const string RackHolder_Speed = "Speed";
        private const string RackHolder_LoadPos = "LoadPos";
        private const string RackHolder_BackPos = "BackPos";
        private const string RackHolder_NormalPos = "NormalPos";
        #endregion
        #region Table RackType
        // Table
        private const string TABLENAME_RackType = "RackType";
        //Columns
        private const string RackType_TypeCode = "Code";
        /// <summary>
        /// The type code column text is "Code", not "TypeCode". MILEDEXReference is the only
        /// nullable column here.
        /// </summary>
        private const string RackType_MILEDEXReference_nullable = "MILEDEXReference";
        private const string RackType_Reusable = "Reusable";
        private const string RackType_ProductionRack = "ProductionRack";
        #endregion
        #region Table RackTypeCalibratorTypeLnk
        // Table
        private const string TABLENAME_RackTypeCalibratorTypeLnk = "RackTypeCalibratorTypeLnk";
        //Columns
        private const string RackTypeCalibratorTypeLnk_RackType = "RackType";
        /// <summary>
        /// The calibrator link carries the same XYZPosition, PierceXYZPosition and Priority columns
        /// as the reagent composite link below.
        /// </summary>
        private const string RackTypeCalibratorTypeLnk_CalibratorType = "CalibratorType";
        private const string RackTypeCalibratorTypeLnk_XYZPosition = "XYZPosition";
        private const string RackTypeCalibratorTypeLnk_PierceXYZPosition = "PierceXYZPosition";
        private const string RackTypeCalibratorTypeLnk_Priority = "Priority";
        #endregion
        #region Table RackTypeReagentCompositeTypeLnk
        // Table
        private const string TABLENAME_RackTypeReagentCompositeTypeLnk = "RackTypeReagentCompositeTypeLnk";
        //Columns
        private const string RackTypeReagentCompositeTypeLnk_RackType = "RackType";
        /// <summary>
        /// Mirrors the calibrator link table, with ReagentCompositeType in place of CalibratorType.
        /// </summary>
        private const string RackTypeReagentCompositeTypeLnk_ReagentCompositeType = "ReagentCompositeType";
        private const string RackTypeReagentCompositeTypeLnk_XYZPosition = "XYZPosition";
        private const string RackTypeReagentCompositeTypeLnk_PierceXYZPosition = "PierceXYZPosition";
        private const string RackTypeReagentCompositeTypeLnk_Priority = "Priority";
        #endregion
        #region Table ReagentComposite
        // Table
        private const string TABLENAME_ReagentComposite = "ReagentComposite";
        //Columns
        private const string ReagentComposite_CompositeType = "CompositeType";
        /// <summary>
        /// A reagent composite is tied to one rack through type code, individual code and expire
        /// date, and tracks its remaining volume.
        /// </summary>
        private const string ReagentComposite_RackTypeCode = "RackTypeCode";
        private const string ReagentComposite_RackIndividualCode = "RackIndividualCode";
        private const string ReagentComposite_RackExpireDate = "RackExpireDate";
        private const string ReagentComposite_RemainingVolume = "RemainingVolume";
        #endregion
        #region Table ReagentCompositeType
        private const string TABLENAME_ReagentCompositeType = "ReagentCompositeType";
        //Columns
        private const string ReagentCompositeType_Name = "ReagentCompositeTypeName";
        /// <summary>
        /// The name column text is "ReagentCompositeTypeName", longer than the identifier.
        /// </summary>
        private const string ReagentCompositeType_ReagentType = "ReagentType";
        private const string ReagentCompositeType_Capacity = "Capacity";
        private const string ReagentCompositeType_StepsAfterSensor = "StepsAfterSensor";
        #endregion
        #region Table ReagentCompositeTypeLinData
        // Table
        private const string TABLENAME_ReagentCompositeTypeLinData = "ReagentCompositeTypeLinData";
        //Columns
        private const string ReagentCompositeTypeLinData_ReagentCompositeTypeName = "ReagentCompositeTypeName";
        /// <summary>
        /// Volume per injection is stored per pair of composite type and linearity interval.
        /// </summary>
        private const string ReagentCompositeTypeLinData_LinearityInterval = "LinearityInterval";
        private const string ReagentCompositeTypeLinData_VolumePerInjection = "VolumePerInjection";
        #endregion
        #region Table ReagentType
        // Table
        private const string TABLENAME_ReagentType = "ReagentType";
        //Columns
        private const string ReagentType_ReagentTypeName = "ReagentTypeName";
        /// <summary>
        /// ReagentType links to an Analyte and holds timing, wavelength and calibration interval
        /// settings.
        /// </summary>
        private const string ReagentType_Analyte = "Analyte";
        private const string ReagentType_IntervalInMilliseconds = "IntervalInMilliseconds";
        private const string ReagentType_DelayTimeInIntervals = "DelayTimeInIntervals";
        private const string ReagentType_NoOfMeasurements = "NoOfMeasurements";
        private const string ReagentType_WavelengthVIS = "WavelengthVIS";
        private const string ReagentType_CalibrationInterval = "CalibrationInterval";
        private const string ReagentType_MaxAllowedCalibrationInterval = "MaxAllowedCalibrationInterval";
        private const string ReagentType_UseBlank = "UseBlank";
        private const string ReagentType_UseExtremeMax = "UseExtremeMax";
        private const string ReagentType_CurrentLinearityInterval = "CurrentLinearityInterval";
        #endregion
        #region Table ReagentTypeLinearityData
        // Table
        private const string TABLENAME_ReagentTypeLinearityData = "ReagentTypeLinearityData";
        //Columns
        private const string ReagentTypeLinearityData_LinearityInterval = "LinearityInterval";
        /// <summary>
        /// Linearity data is keyed by linearity interval and reagent type name and holds the limits
        /// and blank checks for that pair.
        /// </summary>
        private const string ReagentTypeLinearityData_ReagentTypeName = "ReagentTypeName";
        private const string ReagentTypeLinearityData_Life = "Life";
        private const string ReagentTypeLinearityData_LinearityLimit = "LinearityLimit";
        private const string ReagentTypeLinearityData_DetectionLimit = "DetectionLimit";
        private const string ReagentTypeLinearityData_SampleVolume = "SampleVolume";
        private const string ReagentTypeLinearityData_InitialAbsorbanceBlankMax = "InitialAbsorbanceBlankMax";
        private const string ReagentTypeLinearityData_InitialAbsorbanceBlankMin = "InitialAbsorbanceBlankMin";
        private const string ReagentTypeLinearityData_TimeZeroOffset = "TimeZeroOffset";
        private const string ReagentTypeLinearityData_TimeZeroOffsetDeviationLimit = "TimeZeroOffsetDeviationLimit";
        private const string ReagentTypeLinearityData_BlankSlopeMax = "BlankSlopeMax";
        private const string ReagentTypeLinearityData_BlankSlopeMin = "BlankSlopeMin";
        private const string ReagentTypeLinearityData_SampleTimeZeroOffset = "SampleTimeZeroOffset";
        private const string ReagentTypeLinearityData_SampleTimeZeroDeviationLimit = "SampleTimeZeroDeviationLimit";
        #endregion
        #region Table Recording
        // Table
        private const string TABLENAME_Recording = "Recording";
        //Columns
        private const string Recording_ID = "ID";
        /// <summary>
        /// A Recording belongs to an Admission and records catheter location, analyte and start
        /// time.
        /// </summary>
        private const string Recording_Admission = "Admission";
        private const string Recording_CatheterLocation = "CatheterLocation";
        private const string Recording_Analyte = "Analyte";
        private const string Recording_Start = "Start";
        #endregion
        #region Table Sample
        // Table
        private const string TABLENAME_Sample = "Sample";
        //Columns
        private const string Sample_ProductionTestCase = "ProductionTestCase";
        /// <summary>
        /// Sample rows belong to a ProductionTestCase and are ordered by Number and TimeInMs.
        /// </summary>
        private const string Sample_Number = "Number";
        private const string Sample_TimeInMs = "TimeInMs";
        private const string Sample_SampleValue = "SampleValue";
        #endregion
        #region Table ServiceCompositeType
        // Table
        private const string TABLENAME_ServiceCompositeType = "ServiceCompositeType";
        //Columns
        private const string ServiceCompositeType_Name = "Name";
        /// <summary>
        /// Both extra type columns and Capacity are nullable.
        /// </summary>
        private const string ServiceCompositeType_RackType = "RackType";
        private const string ServiceCompositeType_XYZPosition = "XYZPosition";
        private const string ServiceCompositeType_CompositeType = "CompositeType";
        private const string ServiceCompositeType_TypeExtra1_nullable = "TypeExtra1";
        private const string ServiceCompositeType_TypeExtra2_nullable = "TypeExtra2";
        private const string ServiceCompositeType_Capacity_nullable = "Capacity";
        #endregion
        #region Table SynthesizedSolution
        // Table
        private const string TABLENAME_SynthesizedSolution = "SynthesizedSolution";
        //Columns
        private const string SynthesizedSolution_RackType = "RackType";
        /// <summary>
        /// A synthesized solution uses the same rack triple as Rack and references a
        /// CalibratorType.
        /// </summary>
        private const string SynthesizedSolution_IndividualCode = "IndividualCode";
        private const string SynthesizedSolution_ExpireDate = "ExpireDate";
        private const string SynthesizedSolution_CalibratorType = "CalibratorType";
        private const string SynthesizedSolution_RemainingVolume = "RemainingVolume";
        #endregion
        #region Table Unit
        // Table
        private const string TABLENAME_Unit = "Unit";
        //Columns
        private const string Unit_UnitName = "UnitName";
        /// <summary>
        /// A unit has a name, a molar flag and a slope.
        /// </summary>
        private const string Unit_IsMolar = "IsMolar";
        private const string Unit_Slope = "Slope";
        #endregion
        #region Table VialLocation
        // Table
        private const string TABLENAME_VialLocation = "VialLocation";
        //Columns
        private const string VialLocation_ID = "ID";
        /// <summary>
        /// A vial location names its rack type and XYZ position and flags whether it is a control.
        /// </summary>
        private const string VialLocation_RackType = "RackType";
        private const string VialLocation_XYZPosition = "XYZPosition";
        private const string VialLocation_IsControl = "IsControl";
        #endregion
        #region Table XYZPosition
        // Table
        private const string TABLENAME_XYZPosition = "XYZPosition";
        //Columns
        private const string XYZPosition_ID = "ID";
        /// <summary>
        /// Only ID and XPos are required. The name, Z, reagent and hatch positions, steps after
        /// sensor and both position links are nullable.
        /// </summary>
        private const string XYZPosition_Name_nullable = "Name";
        private const string XYZPosition_XPos = "XPos";
        private const string XYZPosition_ZPos_nullable = "ZPos";
        private const string XYZPosition_ReaPos_nullable = "ReaPos";
        private const string XYZPosition_HatchPos_nullable = "HatchPos";
        private const string XYZPosition_StepsAfterSensor_nullable = "StepsAfterSensor";
        private const string XYZPosition_BottlePosition_nullable = "BottlePosition";
        private const string XYZPosition_VialPosition_nullable = "VialPosition";
        #endregion

        #region Unique instance
        /// <summary>
        /// A static field shared by all instances, and null until assigned.
        /// </summary>
        private static RennodexDBAdmin uniqueInstance;
        #endregion

        // SQL create log file
        private const string SAVEFILENAME = @"C:\MDIA\MCU\SqlCreateLog.sql";

        // Backup handling requests
        private const string REQUEST_TO_BACKUP = "backup";
        /// <summary>
        /// The request texts are lowercase single words.
        /// </summary>
        private const string REQUEST_TO_RESTORE = "restore";
        private const string REQUEST_TO_DELETE = "delete";

        // Usage filters
        private const int USAGE_FILTER_ALL_MARKETS = 10;
        /// <summary>
        /// The three usage filters are 10, 0 and int.MinValue, so none of them collide.
        /// </summary>
        private const int USAGE_FILTER_NON_US = 0;
        /// <summary>
        /// int.MinValue lies outside any range that counting up from 0 or 10 could reach.
        /// </summary>
        private const int USAGE_FILTER_NON_US_INCLUDING_UREA = int.MinValue;

        /// <summary>
        /// An int constant. The Machine table stores a revision under the "DBRevision" column.
        /// </summary>
        private const int DATABASE_REVISION = 8;

        /// <summary>
        /// A bool that starts as false.
        /// </summary>
        private bool sendDatabaseToServerCanceled;
    }
}
