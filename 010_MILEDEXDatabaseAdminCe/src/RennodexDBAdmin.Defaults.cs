/*
 * Seeds a database with factory rows for one hardware version, all inside one open connection and
 * in dependency order. Shared rows come first: the machine row under a placeholder serial, then
 * units, analytes, linearity intervals, reagent and composite types, and calibrator and control
 * types with their analytes and response ranges. Per-version XYZ positions, rack holders, rack
 * types, bottle and vial positions follow, then service composites, reagent sets, production tests
 * and catheter locations. Later rows reach earlier ones by passing the same name string or by
 * resolving a position id with GetXYZPositionFromName, so calls cannot be reordered freely.
 */
namespace MILEDEX.DatabaseAdminCe
{
    using System;
    using System.Data;
    using System.Data.SqlClient;
    using System.Data.SqlServerCe;
    using System.Text;

    using MILEDEX.Common;
    using MILEDEX.Database;

    public partial class RennodexDBAdmin : IDatabaseAdminCe
    {
         /// <summary>
         /// Writes the factory defaults for the given hardware version into the open database:
         /// machine settings, units, analytes, reagents, calibrators and controls, XYZ positions,
         /// rack holders and rack types, bottle and vial locations, production tests and catheter
         /// locations. The order matters because later rows look up earlier ones by name or id.
         /// Only a SqlCeException is caught and shown to the user. Any other exception propagates
         /// to the caller after the connection is closed.
         /// </summary>
         private void AddDefaults(RENNODEXHardwareVersion hwVersion)
        {	
            // The machine row is created and first tuned under this literal. The rack-holder and
            // wash-position writes further down use the serial read back with GetMachineSerialNo
            // instead.
            const string defSerialNo = "no serial assigned";

            // The connection is opened outside the try block. If opening fails, the finally block
            // does not run and CloseConnection is not called.
            this.OpenConnection();

            // All inserts share the connection opened above. A failing call jumps straight to the
            // handlers below, so no later row is attempted.
            try
            {            
                // Machine
                this.SetMachineSerialNo(defSerialNo);

                // Set machine relevant settings in case only a DB backup is existing
                this.UpdateMachine(defSerialNo, Machine_DatabaseRevision, SqlDbType.Int, 8);

                // Only the three listed versions get a hardware value and a hatch trigger
                // position. Any other value leaves both untouched. AlleLia is stored with the
                // FORSCUS hardware value, so the two read back the same.
                switch (hwVersion)
                {
                    // Each case writes two values: the hardware value and the hatch trigger
                    // position. The trigger position is 1132500 here and 1146244 for hwvFORSCUS
                    // and hwvNewRENNODEX.
                    case RENNODEXHardwareVersion.hwvOldRENNODEX:
                        // The enum value is cast to Int32 so that it is stored in the Int column
                        // as its number rather than as its name.
                        this.UpdateMachine(defSerialNo, Machine_Hardware, SqlDbType.Int, (Int32)RENNODEXHardwareVersion.hwvOldRENNODEX);
                        this.UpdateMachine(defSerialNo, Machine_HatchTriggerPosition, SqlDbType.Int, 1132500);
                        break;
                    // hwvFORSCUS and hwvNewRENNODEX share one case in every switch of this method
                    // and the same branch in both if/else blocks. The two therefore always receive
                    // identical defaults.
                    case RENNODEXHardwareVersion.hwvFORSCUS:
                    case RENNODEXHardwareVersion.hwvNewRENNODEX:
                        this.UpdateMachine(defSerialNo, Machine_Hardware, SqlDbType.Int, (Int32)RENNODEXHardwareVersion.hwvFORSCUS);
                        this.UpdateMachine(defSerialNo, Machine_HatchTriggerPosition, SqlDbType.Int, 1146244);
                        break;
                    // A version value outside both groups skips this switch and every later one.
                    // The two if/else blocks place it with hwvFORSCUS.
                    default:
                        break;
                }

                // The two conversion factors are the only Float values among the machine defaults.
                // All other machine values are written as Int or BigInt.
                this.UpdateMachine(defSerialNo, Machine_Factor_Pipettor_deciul_To_uStep, SqlDbType.Float, DEFAULT_Factor_Pipettor_deciul_To_uStep);
                this.UpdateMachine(defSerialNo, Machine_Factor_Wash_deciul_To_uStep, SqlDbType.Float, DEFAULT_Factor_Wash_deciul_To_uStep);
                this.UpdateMachine(defSerialNo, Machine_WashCyclesAfterSensor, SqlDbType.Int, 10);
                this.UpdateMachine(defSerialNo, Machine_WasteCyclesAfterSensor, SqlDbType.Int, 0);
                this.UpdateMachine(defSerialNo, Machine_FlushVolume, SqlDbType.Int, DEFAULT_FLUSH_VOLUME);
                this.UpdateMachine(defSerialNo, Machine_CenterVolume, SqlDbType.Int, DEFAULT_CENTER_VOLUME);
                this.UpdateMachine(defSerialNo, Machine_AirGapVolume, SqlDbType.Int, 10);
                // The container columns start at fixed numbers: wash capacity 99999 with 10
                // remaining, and waste capacity and remaining both 10.
                this.UpdateMachine(defSerialNo, Machine_WashContainerCapacity, SqlDbType.Int, 99999);
                this.UpdateMachine(defSerialNo, Machine_WashContainerRemainingVolume, SqlDbType.Int, 10);
                this.UpdateMachine(defSerialNo, Machine_WasteContainerCapacity, SqlDbType.Int, 10);
                this.UpdateMachine(defSerialNo, Machine_WasteContainerRemainingVolume, SqlDbType.Int, 10);

                // Durations are stored as TimeSpan ticks, so the column must be BigInt. For
                // example, 42 days is 42 × 864,000,000,000 = 36,288,000,000,000 ticks, which is
                // far beyond Int32. Reading a value back needs TimeSpan.FromTicks or new
                // TimeSpan(ticks).
                this.UpdateMachine(defSerialNo, Machine_AutoDeleteTime_nullable, SqlDbType.BigInt, new TimeSpan(42, 0, 0, 0).Ticks);
                // Five days is 5 × 864,000,000,000 = 4,320,000,000,000 ticks, again far beyond
                // Int32.
                this.UpdateMachine(defSerialNo, Machine_DataReductionTime_nullable, SqlDbType.BigInt, new TimeSpan(5, 0, 0, 0).Ticks);
                // The service interval is 366 days and the warning is 336 days. The warning
                // therefore comes 30 days before the interval ends, so the warning value must stay
                // below the interval value.
                this.UpdateMachine(defSerialNo, Machine_ServiceIntervalTime_nullable, SqlDbType.BigInt, new TimeSpan(366, 0, 0, 0).Ticks);
                this.UpdateMachine(defSerialNo, Machine_ServiceWarningTime_nullable, SqlDbType.BigInt, new TimeSpan(336, 0, 0, 0).Ticks);

                // This is an if/else, not a switch. Every version other than AlleLiaRev1 takes
                // the else branch, including values that the switches above and below skip.
                if (hwVersion == RENNODEXHardwareVersion.hwvOldRENNODEX)
                {
                    // These literals are unsigned (the "u" suffix) but are written to Int columns.
                    // This works only while they stay within the Int32 range.
                    this.UpdateMachine(defSerialNo, Machine_Speed_X, SqlDbType.Int, 600u);
                    // On the old hardware the X and Z ramps are 10000, while the Rea and Hatch
                    // ramps are 6000. The else branch uses 10000 for all four.
                    this.UpdateMachine(defSerialNo, Machine_Ramp_X, SqlDbType.Int, 10000u);
                    this.UpdateMachine(defSerialNo, Machine_Speed_Rea, SqlDbType.Int, DEFAULT_REA_SPEED_RENNODEX);
                    this.UpdateMachine(defSerialNo, Machine_Ramp_Rea, SqlDbType.Int, 6000u);
                    this.UpdateMachine(defSerialNo, Machine_Speed_Hatch, SqlDbType.Int, DEFAULT_HATCH_SPEED_RENNODEX);
                    this.UpdateMachine(defSerialNo, Machine_Ramp_Hatch, SqlDbType.Int, 6000u);
                    this.UpdateMachine(defSerialNo, Machine_Speed_Z, SqlDbType.Int, DEFAULT_Z_SPEED_RENNODEX);
                    this.UpdateMachine(defSerialNo, Machine_Ramp_Z, SqlDbType.Int, 10000u);
                }
                else
                {

                    // Here the X and Rea speeds come from FORSCUS constants, while Hatch and Z
                    // take the literals 600 and 800. The old branch takes Rea, Hatch and Z from
                    // RENNODEX constants and X as the literal 600.
                    this.UpdateMachine(defSerialNo, Machine_Speed_X, SqlDbType.Int, DEFAULT_X_SPEED_FORSCUS);
                    this.UpdateMachine(defSerialNo, Machine_Ramp_X, SqlDbType.Int, 10000u);
                    this.UpdateMachine(defSerialNo, Machine_Speed_Rea, SqlDbType.Int, DEFAULT_REA_SPEED_FORSCUS);
                    this.UpdateMachine(defSerialNo, Machine_Ramp_Rea, SqlDbType.Int, 10000u);
                    this.UpdateMachine(defSerialNo, Machine_Speed_Hatch, SqlDbType.Int, 600u);
                    this.UpdateMachine(defSerialNo, Machine_Ramp_Hatch, SqlDbType.Int, 10000u);
                    this.UpdateMachine(defSerialNo, Machine_Speed_Z, SqlDbType.Int, 800u);
                    this.UpdateMachine(defSerialNo, Machine_Ramp_Z, SqlDbType.Int, 10000u);
                }

                // The pipetting, wash and return-pump speeds and ramps from here on are the same
                // for every hardware version.
                this.UpdateMachine(defSerialNo, Machine_Speed_Pipetting_Aspirate, SqlDbType.Int, DEFAULT_PIPETTING_SPEED_ASPIRATE);
                this.UpdateMachine(defSerialNo, Machine_Ramp_Pipetting_Aspirate, SqlDbType.Int, 7000u);
                this.UpdateMachine(defSerialNo, Machine_Speed_Pipetting_Dispense, SqlDbType.Int, 800u);
                this.UpdateMachine(defSerialNo, Machine_Ramp_Pipetting_Dispense, SqlDbType.Int, 7000u);
                this.UpdateMachine(defSerialNo, Machine_Speed_Pipetting_Low, SqlDbType.Int, DEFAULT_PIPETTING_SPEED_LOW);
                this.UpdateMachine(defSerialNo, Machine_Ramp_Pipetting_Low, SqlDbType.Int, 4000u);
                // Very slow pipetting and the return pump share speed 80. Both directions of
                // pipetting and of wash use ramp 7000.
                this.UpdateMachine(defSerialNo, Machine_Speed_Pipetting_Very_Slow, SqlDbType.Int, 80u);
                this.UpdateMachine(defSerialNo, Machine_Ramp_Pipetting_Very_Slow, SqlDbType.Int, 4000u);
                this.UpdateMachine(defSerialNo, Machine_Speed_Wash_Aspirate, SqlDbType.Int, 945u);
                this.UpdateMachine(defSerialNo, Machine_Ramp_Wash_Aspirate, SqlDbType.Int, 7000u);
                this.UpdateMachine(defSerialNo, Machine_Speed_Wash_Dispense, SqlDbType.Int, 945u);
                this.UpdateMachine(defSerialNo, Machine_Ramp_Wash_Dispense, SqlDbType.Int, 7000u);
                this.UpdateMachine(defSerialNo, Machine_Speed_ReturnPump, SqlDbType.Int, 80u);
                this.UpdateMachine(defSerialNo, Machine_Ramp_ReturnPump, SqlDbType.Int, DEFAULT_RETURN_PUMP_RAMP);

                // Unit
                this.AddUnit("mM", true, 1000d);
                this.AddUnit("mmol/L", true, 1000d);

                // Both spellings of each unit carry the same factor: 1000 for the milli forms and
                // 1e+06 for the micro forms. Keep the pairs in step.
                this.AddUnit("µM", true, 1e+06);
                this.AddUnit("µmol/L", true, 1e+06);
                // The mass factors agree with one mg/mL as the base: 1 mg/mL is 0.1 g/dL, 1000
                // mg/L, 1000 µg/mL and 1e+06 µg/L. In the same way, the molar factors give 1 mol/L
                // as 1000 mM and 1e+06 µM.
                this.AddUnit("g/dL", false, 0.1);
                this.AddUnit("mg/dL", false, CALIBRATOR2_PYRUVATE_CONCENTRATION);
                this.AddUnit("mg/L", false, 1000d);
                this.AddUnit("mg/mL", false, 1d);
                this.AddUnit("µg/L", false, 1e+06);
                this.AddUnit("µg/mL", false, 1000d);
 #region KORR
                // Analyze targets of a sample
                this.AddAnalyte(PRODUCTION_TEST_MAJOR_Glucose, 180.2, "mM", "mM", 10);
                this.AddAnalyte("Lactate", 90.08, "mM", "mM", 10);
                this.AddAnalyte("Pyruvate", 88.06, "µM", "µM", 10);
                this.AddAnalyte("Glycerol", 92.09, "µM", "µM", 10);
                this.AddAnalyte("Glutamate", 147.1, "µM", "µM", 10);
                this.AddAnalyte("Urea", 60.06, "mM", "mM", 0);


                // Linearity interval depends on test position type but is independent from reagent type
                this.AddLinearityInterval(XYZPositionName_Normal);
                this.AddLinearityInterval("PreClinical");

                // Reagents
                this.AddReagentType(   "GlucoseReagent", PRODUCTION_TEST_MAJOR_Glucose,125 , 160, 232, true, new TimeSpan(6, 0, 0), new TimeSpan(12, 00, 00), true, true, XYZPositionName_Normal);
                // Each linearity row names an interval and a reagent type. Its five-argument
                // TimeSpan is five days (days, hours, minutes, seconds, milliseconds). Where a
                // type has both rows, only the first three numbers differ. For Lactate these are
                // 12, 0.1 and 4 against 2.5, 0.02 and 8, and the eight values after them are
                // equal.
                this.AddReagentTypeLinearityData(XYZPositionName_Normal, "GlucoseReagent", new TimeSpan(5, 0, 0, 0, 0), CALIBRATOR_GLUTAMATE_CONCENTRATION, 0.1, 5, 150, -25, 13.5, 16.5, 0.116, -0.248, 10, 10);
                this.AddReagentTypeLinearityData("PreClinical", "GlucoseReagent", new TimeSpan(5, 0, 0, 0, 0), 6, 0.02, MicroStepsToStop, 150, -25, 13.5, 16.5, 0.116, -0.248, 10, 10);
                // Each reagent type is followed directly by its linearity rows, because those rows
                // name it.
                this.AddReagentType("LactateReagent", "Lactate",125, 160, 232, true, new TimeSpan(6, 0, 0), new TimeSpan(12, 00, 00), true, true, XYZPositionName_Normal);
                this.AddReagentTypeLinearityData(XYZPositionName_Normal, "LactateReagent", new TimeSpan(5, 0, 0, 0, 0), 12, 0.1, 4, 300, -25, 9, 11, 0.1, -0.4, 10, 10);
                this.AddReagentTypeLinearityData("PreClinical", "LactateReagent", new TimeSpan(5, 0, 0, 0, 0), 2.5, 0.02, 8, 300, -25, 9, 11, 0.1, -0.4, 10, 10);
                this.AddReagentType("PyruvateReagent", "Pyruvate",125, 160, 232, true, new TimeSpan(6, 0, 0), new TimeSpan(12, 00, 00), true, true, XYZPositionName_Normal);
                this.AddReagentTypeLinearityData(XYZPositionName_Normal, "PyruvateReagent", new TimeSpan(5, 0, 0, 0, 0), 1500, 10, 5, 500, -25, 27.5, 22.5, 0.326, -0.361, 10, 10);
                this.AddReagentTypeLinearityData("PreClinical", "PyruvateReagent", new TimeSpan(5, 0, 0, 0, 0), 300, 2, MicroStepsToStop, 500, -25, 27.5, 22.5, 0.326, -0.361, 10, 10);
                this.AddReagentType("GlycerolReagent", "Glycerol",125, 160, 232, true, new TimeSpan(6, 0, 0), new TimeSpan(12, 00, 00), true, true, XYZPositionName_Normal);
                this.AddReagentTypeLinearityData(XYZPositionName_Normal, "GlycerolReagent", new TimeSpan(5, 0, 0, 0, 0), 1500, 10, 4, CALIBRATOR2_PYRUVATE_CONCENTRATION, -25, 9, 12, 1, -0.2, 10, 10);
                this.AddReagentTypeLinearityData("PreClinical", "GlycerolReagent", new TimeSpan(5, 0, 0, 0, 0), 500, 2, 15, CALIBRATOR2_PYRUVATE_CONCENTRATION, -25, 9, 12, 1, -0.2, 10, 10);
                this.AddReagentType("GlutamateReagent", "Glutamate",125, 160, 232, true, new TimeSpan(6, 0, 0), new TimeSpan(12, 00, 00), true, true, XYZPositionName_Normal);
                // Glutamate and Urea receive only a Normal linearity row. No PreClinical row of
                // any kind is added for them anywhere in this method: no composite data, no
                // response constraint and no auto-control constraint.
                this.AddReagentTypeLinearityData(XYZPositionName_Normal, "GlutamateReagent", new TimeSpan(5, 0, 0, 0, 0), 150, 1, 13, 200, -25, 30, 20, 0.2, -0.4, 10, 10);
                // Urea differs from the other reagent types in its third number (176 instead of
                // 160) and in two boolean flags.
                this.AddReagentType("UreaReagent", "Urea",125, 176, 232, false, new TimeSpan(6, 0, 0), new TimeSpan(12, 00, 00), true, false, XYZPositionName_Normal);
                this.AddReagentTypeLinearityData(XYZPositionName_Normal, "UreaReagent", new TimeSpan(5, 0, 0, 0, 0), 17, 0.5, 5, 600, CALIBRATOR2_PYRUVATE_CONCENTRATION, 30, 30, 0.1, -0.5, 10, 10);

                // A composite type names an existing reagent type, so it must follow
                // AddReagentType. Its linearity data uses the same interval names as the reagent
                // type.
                this.AddReagentCompositeType("GlucoseReagentComposite", "GlucoseReagent", 47000, 205000);
                // The composite linearity values differ by interval: 145 against 130 for Glucose
                // and Pyruvate, 146 against 142 for Lactate, and 146 against 135 for Glycerol.
                this.AddReagentCompositeTypeLinData(XYZPositionName_Normal, "GlucoseReagentComposite", 145);
                this.AddReagentCompositeTypeLinData("PreClinical", "GlucoseReagentComposite", 130);

                this.AddReagentCompositeType("LactateReagentComposite", "LactateReagent", 47000, 205000);
                this.AddReagentCompositeTypeLinData(XYZPositionName_Normal, "LactateReagentComposite", 146);
                this.AddReagentCompositeTypeLinData("PreClinical", "LactateReagentComposite", 142);

                this.AddReagentCompositeType("PyruvateReagentComposite", "PyruvateReagent", 47000, 205000);
                this.AddReagentCompositeTypeLinData(XYZPositionName_Normal, "PyruvateReagentComposite", 145);
                this.AddReagentCompositeTypeLinData("PreClinical", "PyruvateReagentComposite", 130);

                this.AddReagentCompositeType("GlycerolReagentComposite", "GlycerolReagent", 47000, 205000);
                this.AddReagentCompositeTypeLinData(XYZPositionName_Normal, "GlycerolReagentComposite", 146);
                this.AddReagentCompositeTypeLinData("PreClinical", "GlycerolReagentComposite", 135);

                // Glutamate is the only composite with 27000 instead of 47000. Like its reagent
                // type, it has no PreClinical row.
                this.AddReagentCompositeType("GlutamateReagentComposite","GlutamateReagent",27000, 205000);
                this.AddReagentCompositeTypeLinData(XYZPositionName_Normal, "GlutamateReagentComposite", 77);

                // The Urea composite uses the common 47000 and 205000 and, like its reagent type,
                // gets only a Normal row.
                this.AddReagentCompositeType("UreaReagentComposite", "UreaReagent", 47000, 205000);
                this.AddReagentCompositeTypeLinData(XYZPositionName_Normal, "UreaReagentComposite", 145);


                // RennodexShared, ReadReagentPositions() hardcoded for calibrator type 1, so do not change type_nr:
                this.AddCalibratorType("Calibrator1", 1, new TimeSpan(5, 0, 0, 0, 0), AUTO_CONTROL_SAMPLE_CAPACITY, false, 155160);

                // Each calibrator analyte pairs an analyte name with a calibrator type name. Both
                // must already exist.
                this.AddCalibratorAnalyte(PRODUCTION_TEST_MAJOR_Glucose, "Calibrator1", 5.55);
                this.AddCalibratorAnalyte("Lactate"             , "Calibrator1", 2.5);
                // Calibrator1's concentrations are literals for four analytes (Glucose 5.55,
                // Lactate 2.5, Glycerol 475, Urea 13.3) and named constants for Pyruvate and
                // Glutamate.
                this.AddCalibratorAnalyte("Pyruvate", "Calibrator1", CALIBRATOR_PYRUVATE_CONCENTRATION);
                this.AddCalibratorAnalyte("Glycerol", "Calibrator1", 475);
                this.AddCalibratorAnalyte("Glutamate", "Calibrator1", CALIBRATOR_GLUTAMATE_CONCENTRATION);
                this.AddCalibratorAnalyte("Urea", "Calibrator1", 13.3);

                // NORMAL
                this.AddCalibratorResponseConstraint("Calibrator1", "GlucoseReagent", XYZPositionName_Normal, 1.62162, 0.405405);
                this.AddCalibratorResponseConstraint("Calibrator1", "LactateReagent", XYZPositionName_Normal, 1.28, 0.16);
                this.AddCalibratorResponseConstraint("Calibrator1", "PyruvateReagent", XYZPositionName_Normal, 0.0096, RESPONSE_LIMIT_MIN_Pyruvate_Normal);
                this.AddCalibratorResponseConstraint("Calibrator1", "GlycerolReagent", XYZPositionName_Normal, 0.012632, 0.0031579);
                this.AddCalibratorResponseConstraint("Calibrator1", "GlutamateReagent", XYZPositionName_Normal, RESPONSE_LIMIT_MAX_Glutamate_Normal, RESPONSE_LIMIT_MIN_Glutamate_Normal);
                this.AddCalibratorResponseConstraint("Calibrator1", "UreaReagent", XYZPositionName_Normal, 0.22556, 0.037594);

                // PRE CLINICAL
                this.AddCalibratorResponseConstraint("Calibrator1", "GlucoseReagent", "PreClinical", 6.48649, 1.62162);
                this.AddCalibratorResponseConstraint("Calibrator1", "LactateReagent", "PreClinical", 2.56, 0.64);
                this.AddCalibratorResponseConstraint("Calibrator1", "PyruvateReagent", "PreClinical", RESPONSE_LIMIT_MAX_Pyruvate_PreClinical, 0.0096);
                this.AddCalibratorResponseConstraint("Calibrator1", "GlycerolReagent", "PreClinical", 0.0505263, 0.012632);


                // The auto-control types pass true for the flag that Calibrator1 passes as false.
                // They share Calibrator1's other values, including 155160.
                this.AddCalibratorType("AutoControlLow", 1 , new TimeSpan(5, 0, 0, 0, 0), AUTO_CONTROL_SAMPLE_CAPACITY, true, 155160);
                // The control concentrations come from named constants, one per analyte and level.
                // The calibrator type name must match the AddCalibratorType call just above.
                this.AddCalibratorAnalyte(PRODUCTION_TEST_MAJOR_Glucose, "AutoControlLow", CONTROLSAMPLE_LOW_GLUCOSE_CONCENTRATION);
                this.AddCalibratorAnalyte("Lactate", "AutoControlLow", CONTROLSAMPLE_LOW_LACTATE_CONCENTRATION);
                this.AddCalibratorAnalyte("Pyruvate", "AutoControlLow", CONTROLSAMPLE_LOW_PYRUVATE_CONCENTRATION);
                this.AddCalibratorAnalyte("Glycerol", "AutoControlLow", CONTROLSAMPLE_LOW_GLYCEROL_CONCENTRATION);
                this.AddCalibratorAnalyte("Glutamate", "AutoControlLow", CONTROLSAMPLE_LOW_GLUTAMATE_CONCENTRATION);
                this.AddCalibratorAnalyte("Urea", "AutoControlLow", CONTROLSAMPLE_LOW_UREA_CONCENTRATION);

                // The auto-control types repeat Calibrator1's layout: six Normal constraints, and
                // four PreClinical ones for Glucose, Lactate, Pyruvate and Glycerol.
                this.AddCalibratorResponseConstraint("AutoControlLow", "GlucoseReagent", XYZPositionName_Normal, RESPONSE_LIMIT_MAX_AutoControl_Low_Glucose_Normal, RESPONSE_LIMIT_MIN_AutoControl_Low_Glucose_Normal);
                this.AddCalibratorResponseConstraint("AutoControlLow", "LactateReagent", XYZPositionName_Normal, RESPONSE_LIMIT_MAX_AutoControl_Low_Lactate_Normal, RESPONSE_LIMIT_MIN_AutoControl_Low_Lactate_Normal);
                this.AddCalibratorResponseConstraint("AutoControlLow", "PyruvateReagent", XYZPositionName_Normal, RESPONSE_LIMIT_MAX_AutoControl_Low_Pyruvate_Normal, RESPONSE_LIMIT_MIN_AutoControl_Low_Pyruvate_Normal);
                this.AddCalibratorResponseConstraint("AutoControlLow", "GlycerolReagent", XYZPositionName_Normal, RESPONSE_LIMIT_MAX_AutoControl_Low_Glycerol_Normal, RESPONSE_LIMIT_MIN_AutoControl_Low_Glycerol_Normal);
                this.AddCalibratorResponseConstraint("AutoControlLow", "GlutamateReagent", XYZPositionName_Normal, RESPONSE_LIMIT_MAX_AutoControl_Low_Glutamate_Normal, RESPONSE_LIMIT_MIN_AutoControl_Low_Glutamate_Normal);
                this.AddCalibratorResponseConstraint("AutoControlLow", "UreaReagent", XYZPositionName_Normal, RESPONSE_LIMIT_MAX_AutoControl_Low_Urea_Normal, RESPONSE_LIMIT_MIN_AutoControl_Low_Urea_Normal);              

                // AUTO CONTROL LOW - PRE CLINICAL
                this.AddCalibratorResponseConstraint("AutoControlLow", "GlucoseReagent", "PreClinical", RESPONSE_LIMIT_MAX_AutoControl_Low_Glucose_PreClinical, RESPONSE_LIMIT_MIN_AutoControl_Low_Glucose_PreClinical);
                this.AddCalibratorResponseConstraint("AutoControlLow", "LactateReagent", "PreClinical", RESPONSE_LIMIT_MAX_AutoControl_Low_Lactate_PreClinical, RESPONSE_LIMIT_MIN_AutoControl_Low_Lactate_PreClinical);
                this.AddCalibratorResponseConstraint("AutoControlLow", "PyruvateReagent", "PreClinical", RESPONSE_LIMIT_MAX_AutoControl_Low_Pyruvate_PreClinical, RESPONSE_LIMIT_MIN_AutoControl_Low_Pyruvate_PreClinical);
                this.AddCalibratorResponseConstraint("AutoControlLow", "GlycerolReagent", "PreClinical", RESPONSE_LIMIT_MAX_AutoControl_Low_Glycerol_PreClinical, RESPONSE_LIMIT_MIN_AutoControl_Low_Glycerol_PreClinical);

                // Medium and High are built exactly like Low and differ only in the names of their
                // concentration and limit constants.
                this.AddCalibratorType("AutoControlMedium", 1 , new TimeSpan(5, 0, 0, 0, 0), AUTO_CONTROL_SAMPLE_CAPACITY, true, 155160);
                this.AddCalibratorAnalyte(PRODUCTION_TEST_MAJOR_Glucose, "AutoControlMedium", CONTROLSAMPLE_MEDIUM_GLUCOSE_CONCENTRATION);
                this.AddCalibratorAnalyte("Lactate", "AutoControlMedium", CONTROLSAMPLE_MEDIUM_LACTATE_CONCENTRATION);
                this.AddCalibratorAnalyte("Pyruvate", "AutoControlMedium", CONTROLSAMPLE_MEDIUM_PYRUVATE_CONCENTRATION);
                this.AddCalibratorAnalyte("Glycerol", "AutoControlMedium", CONTROLSAMPLE_MEDIUM_GLYCEROL_CONCENTRATION);
                this.AddCalibratorAnalyte("Glutamate", "AutoControlMedium", CONTROLSAMPLE_MEDIUM_GLUTAMATE_CONCENTRATION);
                this.AddCalibratorAnalyte("Urea", "AutoControlMedium", CONTROLSAMPLE_MEDIUM_UREA_CONCENTRATION);
                // NORMAL
                this.AddCalibratorResponseConstraint("AutoControlMedium", "GlucoseReagent", XYZPositionName_Normal, RESPONSE_LIMIT_MAX_AutoControl_Medium_Glucose_Normal, RESPONSE_LIMIT_MIN_AutoControl_Medium_Glucose_Normal);
                this.AddCalibratorResponseConstraint("AutoControlMedium", "LactateReagent", XYZPositionName_Normal, RESPONSE_LIMIT_MAX_AutoControl_Medium_Lactate_Normal, RESPONSE_LIMIT_MIN_AutoControl_Medium_Lactate_Normal);
                this.AddCalibratorResponseConstraint("AutoControlMedium", "PyruvateReagent", XYZPositionName_Normal, RESPONSE_LIMIT_MAX_AutoControl_Medium_Pyruvate_Normal, RESPONSE_LIMIT_MIN_AutoControl_Medium_Pyruvate_Normal);
                this.AddCalibratorResponseConstraint("AutoControlMedium", "GlycerolReagent", XYZPositionName_Normal, RESPONSE_LIMIT_MAX_AutoControl_Medium_Glycerol_Normal, RESPONSE_LIMIT_MIN_AutoControl_Medium_Glycerol_Normal);
                this.AddCalibratorResponseConstraint("AutoControlMedium", "GlutamateReagent", XYZPositionName_Normal, RESPONSE_LIMIT_MAX_AutoControl_Medium_Glutamate_Normal, RESPONSE_LIMIT_MIN_AutoControl_Medium_Glutamate_Normal);
                this.AddCalibratorResponseConstraint("AutoControlMedium", "UreaReagent", XYZPositionName_Normal, RESPONSE_LIMIT_MAX_AutoControl_Medium_Urea_Normal, RESPONSE_LIMIT_MIN_AutoControl_Medium_Urea_Normal);                
                // PRE CLINICAL
                this.AddCalibratorResponseConstraint("AutoControlMedium", "GlucoseReagent", "PreClinical", RESPONSE_LIMIT_MAX_AutoControl_Medium_Glucose_PreClinical, RESPONSE_LIMIT_MIN_AutoControl_Medium_Glucose_PreClinical);
                this.AddCalibratorResponseConstraint("AutoControlMedium", "LactateReagent", "PreClinical", RESPONSE_LIMIT_MAX_AutoControl_Medium_Lactate_PreClinical, RESPONSE_LIMIT_MIN_AutoControl_Medium_Lactate_PreClinical);
                this.AddCalibratorResponseConstraint("AutoControlMedium", "PyruvateReagent", "PreClinical", RESPONSE_LIMIT_MAX_AutoControl_Medium_Pyruvate_PreClinical, RESPONSE_LIMIT_MIN_AutoControl_Medium_Pyruvate_PreClinical);
                this.AddCalibratorResponseConstraint("AutoControlMedium", "GlycerolReagent", "PreClinical", RESPONSE_LIMIT_MAX_AutoControl_Medium_Glycerol_PreClinical, RESPONSE_LIMIT_MIN_AutoControl_Medium_Glycerol_PreClinical);


                // AutoControlHigh gets its type, analytes and constraints here, but unlike Low and
                // Medium it is linked to no rack type further down.
                this.AddCalibratorType("AutoControlHigh", 1 , new TimeSpan(5, 0, 0, 0, 0), AUTO_CONTROL_SAMPLE_CAPACITY, true, 155160);
                this.AddCalibratorAnalyte(PRODUCTION_TEST_MAJOR_Glucose, "AutoControlHigh", CONTROLSAMPLE_ELEVATED_GLUCOSE_CONCENTRATION);
                this.AddCalibratorAnalyte("Lactate", "AutoControlHigh", CONTROLSAMPLE_ELEVATED_LACTATE_CONCENTRATION);
                this.AddCalibratorAnalyte("Pyruvate", "AutoControlHigh", CONTROLSAMPLE_ELEVATED_PYRUVATE_CONCENTRATION);
                this.AddCalibratorAnalyte("Glycerol", "AutoControlHigh", CONTROLSAMPLE_ELEVATED_GLYCEROL_CONCENTRATION);
                this.AddCalibratorAnalyte("Glutamate", "AutoControlHigh", CONTROLSAMPLE_ELEVATED_GLUTAMATE_CONCENTRATION);
                this.AddCalibratorAnalyte("Urea", "AutoControlHigh", CONTROLSAMPLE_ELEVATED_UREA_CONCENTRATION);
                
                // NORMAL
                this.AddCalibratorResponseConstraint("AutoControlHigh", "GlucoseReagent", XYZPositionName_Normal, RESPONSE_LIMIT_MAX_AutoControl_High_Glucose_Normal, RESPONSE_LIMIT_MIN_AutoControl_High_Glucose_Normal);
                this.AddCalibratorResponseConstraint("AutoControlHigh", "LactateReagent", XYZPositionName_Normal, RESPONSE_LIMIT_MAX_AutoControl_High_Lactate_Normal, RESPONSE_LIMIT_MIN_AutoControl_High_Lactate_Normal);
                this.AddCalibratorResponseConstraint("AutoControlHigh", "PyruvateReagent", XYZPositionName_Normal, RESPONSE_LIMIT_MAX_AutoControl_High_Pyruvate_Normal, RESPONSE_LIMIT_MIN_AutoControl_High_Pyruvate_Normal);
                this.AddCalibratorResponseConstraint("AutoControlHigh", "GlycerolReagent", XYZPositionName_Normal, RESPONSE_LIMIT_MAX_AutoControl_High_Glycerol_Normal, RESPONSE_LIMIT_MIN_AutoControl_High_Glycerol_Normal);
                this.AddCalibratorResponseConstraint("AutoControlHigh", "GlutamateReagent", XYZPositionName_Normal, RESPONSE_LIMIT_MAX_AutoControl_High_Glutamate_Normal, RESPONSE_LIMIT_MIN_AutoControl_High_Glutamate_Normal);
                this.AddCalibratorResponseConstraint("AutoControlHigh", "UreaReagent", XYZPositionName_Normal, RESPONSE_LIMIT_MAX_AutoControl_High_Urea_Normal, RESPONSE_LIMIT_MIN_AutoControl_High_Urea_Normal);
                // PRE CLINICAL
                this.AddCalibratorResponseConstraint("AutoControlHigh", "GlucoseReagent", "PreClinical", RESPONSE_LIMIT_MAX_AutoControl_High_Glucose_PreClinical, RESPONSE_LIMIT_MIN_AutoControl_High_Glucose_PreClinical);
                this.AddCalibratorResponseConstraint("AutoControlHigh", "LactateReagent", "PreClinical", RESPONSE_LIMIT_MAX_AutoControl_High_Lactate_PreClinical, RESPONSE_LIMIT_MIN_AutoControl_High_Lactate_PreClinical);
                this.AddCalibratorResponseConstraint("AutoControlHigh", "PyruvateReagent", "PreClinical", RESPONSE_LIMIT_MAX_AutoControl_High_Pyruvate_PreClinical, RESPONSE_LIMIT_MIN_AutoControl_High_Pyruvate_PreClinical);
                
                this.AddCalibratorResponseConstraint("AutoControlHigh", "GlycerolReagent", "PreClinical", RESPONSE_LIMIT_MAX_AutoControl_High_Glycerol_PreClinical, RESPONSE_LIMIT_MIN_AutoControl_High_Glycerol_PreClinical);

                // The serial number is read back from the database, not taken from defSerialNo.
                // All rack-holder and position writes below use this value.
                string MACHINE_NR;
                MACHINE_NR = this.GetMachineSerialNo();

                // The XYZ positions are added here by name and looked up later with
                // GetXYZPositionFromName. They must exist before any rack holder or bottle
                // position refers to them. For versions not listed here, no named positions are
                // created.
                switch (hwVersion)
                {
                    case RENNODEXHardwareVersion.hwvOldRENNODEX:
                        // AlleLiaRev1 defines a VialLock position but no ReagentAnalysis or
                        // VialAnalysis position. FORSCUS and AlleLia define the analysis
                        // positions but no VialLock. Code that looks up positions by name must
                        // respect this per-version set.
                        this.AddXYZPosition_Special(XYZPositionName_Normal, 1147392, false, 0, true, DEFAULT_STEPPER_MOTOR_POSITION_ReagentAnalysisPosition, true, DEFAULT_STEPPER_MOTOR_POSITION_VialAnalysisPosition, true, MoveZWashBin, false, 0, false, 0); // Normal Useage
                        // On the old version every position starts with 1147392, followed by six
                        // flag-and-value pairs, with 0 beside each false flag. ReagentLoad enables
                        // the same pairs as Normal but with load values. VialLoad and VialLock
                        // leave the second pair off, and ReagentMix leaves the third pair off.
                        // CannulaChange leaves the MoveZWashBin pair off.
                        this.AddXYZPosition_Special(XYZPositionName_ReagentLoad, 1147392, false, 0, true, DEFAULT_STEPPER_MOTOR_POSITION_ReagentLoadPosition, true, DEFAULT_STEPPER_MOTOR_POSITION_VialLoadPosition, true, MoveZWashBin, false, 0, false, 0); // Normal Useage
                        this.AddXYZPosition_Special(XYZPositionName_VialLoad, 1147392, false, 0, false, 0, true, DEFAULT_STEPPER_MOTOR_POSITION_VialLoadPosition, true, MoveZWashBin, false, 0, false, 0); // Normal Useage
                        this.AddXYZPosition_Special(XYZPositionName_ReagentMix, 1147392, false, 0, true, DEFAULT_STEPPER_MOTOR_POSITION_ReagentMixPosition, false, 0, true, MoveZWashBin, false, 0, false, 0); // Normal Useage
                        this.AddXYZPosition_Special(XYZPositionName_VialLock, 1147392, false, 0, false, 0, true, DEFAULT_STEPPER_MOTOR_POSITION_VialLockPosition, true, MoveZWashBin, false, 0, false, 0); // Normal Useage
                        this.AddXYZPosition_Special(XYZPositionName_CannulaChange, 1147392, false, 0, true, DEFAULT_STEPPER_MOTOR_POSITION_ReagentLoadPosition, true, DEFAULT_STEPPER_MOTOR_POSITION_VialLoadPosition, false, 0, false, 0, false, 0); // Normal Useage
                        // The shutdown lock enables only one axis, and that axis is set to 0.
                        this.AddXYZPosition_Special(XYZPositionName_ShutdownLock, 1147392, false, 0, false, 0, false, 0, true, 0, false, 0, false, 0);
                        break;
                    case RENNODEXHardwareVersion.hwvFORSCUS:
                    case RENNODEXHardwareVersion.hwvNewRENNODEX:
                        // On these versions every position except CannulaChange starts with
                        // WashBinPos_FORSCUS and enables the second, third and fourth pairs, the
                        // fourth always at 205000. Normal and VialAnalysis get identical values.
                        // The third pair is HATCH_OPEN for the two load positions and HATCH_CLOSE
                        // for the others.
                        this.AddXYZPosition_Special(XYZPositionName_Normal, WashBinPos_FORSCUS, false, 0, true, VIAL_ANALYSIS_POSITION_FORSCUS, true, HATCH_CLOSE_POSITION_FORSCUS, true, 205000, false, 0, false, 0); // Normal Useage
                        this.AddXYZPosition_Special(XYZPositionName_ReagentLoad, WashBinPos_FORSCUS, false, 0, true, REAGENT_LOAD_POSITION_FORSCUS, true, HATCH_OPEN_POSITION_FORSCUS, true, 205000, false, 0, false, 0); // Normal Useage
                        this.AddXYZPosition_Special(XYZPositionName_VialLoad, WashBinPos_FORSCUS, false, 0, true, VIAL_LOAD_POSITION_FORSCUS, true, HATCH_OPEN_POSITION_FORSCUS, true, 205000, false, 0, false, 0); // Normal Useage
                        this.AddXYZPosition_Special(XYZPositionName_ReagentAnalysis, WashBinPos_FORSCUS, false, 0, true, REAGENT_ANALYSIS_POSITION_FORSCUS, true, HATCH_CLOSE_POSITION_FORSCUS, true, 205000, false, 0, false, 0); // Normal Useage
                        this.AddXYZPosition_Special(XYZPositionName_VialAnalysis, WashBinPos_FORSCUS, false, 0, true, VIAL_ANALYSIS_POSITION_FORSCUS, true, HATCH_CLOSE_POSITION_FORSCUS, true, 205000, false, 0, false, 0); // Normal Useage
                        this.AddXYZPosition_Special(XYZPositionName_ReagentMix, WashBinPos_FORSCUS, false, 0, true, REAGENT_MIX_POSITION_FORSCUS, true, HATCH_CLOSE_POSITION_FORSCUS, true, 205000, false, 0, false, 0); // Normal Useage 
                        // CannulaChange starts at REAGENT4POS_FORSCUS, keeps the hatch-open value,
                        // and enables its fourth pair with the value 0. On the old version that
                        // pair is switched off.
                        this.AddXYZPosition_Special(XYZPositionName_CannulaChange, REAGENT4POS_FORSCUS, false, 0, true, REAGENT_LOAD_POSITION_FORSCUS, true, HATCH_OPEN_POSITION_FORSCUS, true, 0, false, 0, false, 0); // Normal Useage

                        // Here the shutdown lock uses 1242368 as its first value. That is the same
                        // value the Reagent5 bottle uses below.
                        this.AddXYZPosition_Special(XYZPositionName_ShutdownLock, 1242368, false, 0, false, 0, false, 0, true, 0, false, 0, false, 0);
                        break;
                    default:
                        break;
                }// ending switch for "AddXYZPosition_Special"

                //------------------------------        N O R M A L - M E A S U R E M E N T   X,Y,Z   P O S I T I O N ' S

                string XYZPositionName_Wash="Above washbin";
                string XYZPositionName_Wash2="Washbin";
                int XYZPositionToSave;


                switch (hwVersion)
                {
                    // Rack holder 0 takes three position ids looked up by name, so the
                    // ReagentLoad, ReagentMix and Normal positions from the previous switch must
                    // already exist.
                    case RENNODEXHardwareVersion.hwvOldRENNODEX:
	                    // Normal wash position
		                this.AddRackHolder (0, MACHINE_NR, 0, false, 0, GetXYZPositionFromName (XYZPositionName_ReagentLoad), GetXYZPositionFromName (XYZPositionName_ReagentMix), GetXYZPositionFromName (XYZPositionName_Normal));			// Dummy Rack
		                // Above washbin uses 14080 as its only enabled value, the same number the
		                // old vial positions use. Washbin takes MoveZWashBin, the value shared by
		                // the named positions above.
		                this.AddXYZPosition_Special(XYZPositionName_Wash, 1147392, false, 0, false, 0 , false, 0, true, 14080, false, 0, false, 0);																// RackHolder 0 position 0
                        // Each position is added and then looked up by name to get its id. That id
                        // is stored on the machine row. The lookup must follow the add.
                        XYZPositionToSave = GetXYZPositionFromName(XYZPositionName_Wash);
                        this.UpdateMachine(MACHINE_NR, Machine_AboveWashbinPosition_nullable, SqlDbType.Int, XYZPositionToSave);
                        this.AddXYZPosition_Special(XYZPositionName_Wash2, 1147392, false, 0, false, 0, false, 0, true, MoveZWashBin, false, 0, false, 0);
                        XYZPositionToSave = GetXYZPositionFromName(XYZPositionName_Wash2);
                        this.UpdateMachine(MACHINE_NR, Machine_WashbinPosition_nullable, SqlDbType.Int, XYZPositionToSave);
                        break;
                    
                    case RENNODEXHardwareVersion.hwvFORSCUS:
                    case RENNODEXHardwareVersion.hwvNewRENNODEX:
	                    // Normal wash position
                        this.AddRackHolder(0, MACHINE_NR, 0, false, 0, GetXYZPositionFromName(XYZPositionName_ReagentLoad), GetXYZPositionFromName(XYZPositionName_ReagentMix), GetXYZPositionFromName(XYZPositionName_ReagentAnalysis));			// Dummy Rack
                        this.AddXYZPosition_Special(XYZPositionName_Wash, WashBinPos_FORSCUS, false, 0, false, 0 , false, 0, true, 24000, false, 0, false, 0);																// RackHolder 0 position 0
                        XYZPositionToSave = GetXYZPositionFromName(XYZPositionName_Wash);
                        this.UpdateMachine(MACHINE_NR, Machine_AboveWashbinPosition_nullable, SqlDbType.Int, XYZPositionToSave);
                        this.AddXYZPosition_Special(XYZPositionName_Wash2, WashBinPos_FORSCUS, false, 0, false, 0, false, 0, true, 205000, false, 0, false, 0);
                        XYZPositionToSave = GetXYZPositionFromName(XYZPositionName_Wash2);
                        this.UpdateMachine(MACHINE_NR, Machine_WashbinPosition_nullable, SqlDbType.Int, XYZPositionToSave);
                        break;
                    default:
                        break;
                }// ending switch for "AddXYZPosition_Special"

                //-       NORMAL REAGENT LOAD
                switch (hwVersion)
                {
                    // Holder 1 carries the same three positions as holder 0 on each version. It is
                    // created with 1, true and 1000 where holder 0 passes 0, false and 0.
                    case RENNODEXHardwareVersion.hwvOldRENNODEX:
		                // Normal reagent load
		                this.AddRackHolder(1, MACHINE_NR, 1, true, 1000, GetXYZPositionFromName(XYZPositionName_ReagentLoad), GetXYZPositionFromName(XYZPositionName_ReagentMix), GetXYZPositionFromName(XYZPositionName_Normal));			// Normal
                        break;

                    case RENNODEXHardwareVersion.hwvFORSCUS:
                    case RENNODEXHardwareVersion.hwvNewRENNODEX:
		                // This rack holder is created with flag true, unlike holders 0, 2 and 3.
		                this.AddRackHolder(1, MACHINE_NR, 1, true, 1000, GetXYZPositionFromName(XYZPositionName_ReagentLoad), GetXYZPositionFromName(XYZPositionName_ReagentMix), GetXYZPositionFromName(XYZPositionName_ReagentAnalysis));			// Normal
                        break;
                    default:
                        break;
                }// ending switch for "Normal reagent load"

// Control Vial load
                //------------------------------        N O R M A L - V I A L   X,Y,Z   P O S I T I O N ' S
                switch (hwVersion)
                {
                    // On the old version holder 2 takes VialLoad, VialLock and Normal, and it
                    // passes 2 as its third argument where holders 1 and 3 pass 1.
                    case RENNODEXHardwareVersion.hwvOldRENNODEX:
		                // Normal control vial load
		                this.AddRackHolder(2, MACHINE_NR, 2, false, 1000, GetXYZPositionFromName(XYZPositionName_VialLoad), GetXYZPositionFromName(XYZPositionName_VialLock), GetXYZPositionFromName(XYZPositionName_Normal));
                        // The rack type must be added before vial locations name RACK_TYPE_VIAL
                        // and before the holder is switched to it.
                        this.AddRackType("Vial rack", false, true, RACK_TYPE_VIAL);
                        // The four old vial positions share
                        // DEFAULT_STEPPER_MOTOR_POSITION_VialAnalysisPosition and 14080 and are
                        // numbered 1 to 4 by the last argument. Three start at a VialPosNPos
                        // constant, and the control position starts at ControlPos.
                        this.AddXYZPositionCannula_Vial_RENNODEXClassic(XYZPositionName_Vial_1, VialPos1Pos, DEFAULT_STEPPER_MOTOR_POSITION_VialAnalysisPosition, 14080, 1);
                        this.AddXYZPositionCannula_Vial_RENNODEXClassic(XYZPositionName_Vial_2, VialPos2Pos, DEFAULT_STEPPER_MOTOR_POSITION_VialAnalysisPosition, 14080, 2);
                        this.AddXYZPositionCannula_Vial_RENNODEXClassic(XYZPositionName_Vial_3, VialPos3Pos, DEFAULT_STEPPER_MOTOR_POSITION_VialAnalysisPosition, 14080, 3);                        
                        // Only the fourth location, Control_1, is added with true for the first
                        // vial location argument.
                        this.AddXYZPositionCannula_Vial_RENNODEXClassic(XYZPositionName_Control_1, ControlPos, DEFAULT_STEPPER_MOTOR_POSITION_VialAnalysisPosition, 14080, 4);
                        // Each location resolves its position id by name, so these lines must
                        // follow the four position inserts above.
                        this.AddVialLocation(false, RACK_TYPE_VIAL, GetXYZPositionFromName(XYZPositionName_Vial_1));
                        this.AddVialLocation(false, RACK_TYPE_VIAL, GetXYZPositionFromName(XYZPositionName_Vial_2));
                        this.AddVialLocation(false, RACK_TYPE_VIAL, GetXYZPositionFromName(XYZPositionName_Vial_3));
                        this.AddVialLocation(true, RACK_TYPE_VIAL, GetXYZPositionFromName(XYZPositionName_Control_1));
                        // The holder is switched to the vial rack type only after its positions
                        // and locations exist.
                        this.UpdateRackHolder(2, RACK_TYPE_VIAL, 0);        // Change rack Type to "Vial" rack;      Select RackID = 2 and assign RackTypeID = 0 
                        break;
                    // These versions have no VialLock position, so holder 2 takes ReagentMix in
                    // its second slot and passes 1 as its third argument, like holders 1 and 3.
                    case RENNODEXHardwareVersion.hwvFORSCUS:
                    case RENNODEXHardwareVersion.hwvNewRENNODEX:
		                // Normal control vial load. Vial Analysis position comes from rack holder 1!
		                this.AddRackHolder(2, MACHINE_NR, 1, false, 1000, GetXYZPositionFromName(XYZPositionName_VialLoad), GetXYZPositionFromName(XYZPositionName_ReagentMix),GetXYZPositionFromName(XYZPositionName_VialAnalysis));
                        // The FORSCUS vial rack type has its own name but the same RACK_TYPE_VIAL
                        // id as the old "Vial rack". Only one of the two is created in a run.
                        this.AddRackType("Vial rack FORSCUS", false, true, RACK_TYPE_VIAL);
                        // Vial positions are numbered 1 to 16 by their last argument, and each is
                        // then listed as a vial location in the same order.
                        this.AddXYZPositionCannula_Reagent_Vial(XYZPositionName_Vial_1_FORSCUS, 1475840, VIAL_ANALYSIS_POSITION_FORSCUS, 24000, 1);
                        this.AddXYZPositionCannula_Reagent_Vial(XYZPositionName_Vial_2_FORSCUS, VIALPOS2POS_FORSCUS, VIAL_ANALYSIS_POSITION_FORSCUS, 24000, 2);
                        this.AddXYZPositionCannula_Reagent_Vial(XYZPositionName_Vial_3_FORSCUS, VIALPOS3POS_FORSCUS, VIAL_ANALYSIS_POSITION_FORSCUS, 24000, 3);
                        this.AddXYZPositionCannula_Reagent_Vial(XYZPositionName_Vial_4_FORSCUS, VIALPOS4POS_FORSCUS, VIAL_ANALYSIS_POSITION_FORSCUS, 24000, 4);
                        this.AddXYZPositionCannula_Reagent_Vial(XYZPositionName_Vial_5_FORSCUS, VIALPOS5POS_FORSCUS, VIAL_ANALYSIS_POSITION_FORSCUS, 24000, 5);
                        this.AddXYZPositionCannula_Reagent_Vial(XYZPositionName_Vial_6_FORSCUS, VIALPOS6POS_FORSCUS, VIAL_ANALYSIS_POSITION_FORSCUS, 24000, 6);
                        this.AddXYZPositionCannula_Reagent_Vial(XYZPositionName_Vial_7_FORSCUS, VIALPOS7POS_FORSCUS, VIAL_ANALYSIS_POSITION_FORSCUS, 24000, 7);
                        this.AddXYZPositionCannula_Reagent_Vial(XYZPositionName_Vial_8_FORSCUS, VIALPOS8POS_FORSCUS, VIAL_ANALYSIS_POSITION_FORSCUS, 24000, 8);
                        this.AddXYZPositionCannula_Reagent_Vial(XYZPositionName_Vial_9_FORSCUS, VIALPOS9POS_FORSCUS, VIAL_ANALYSIS_POSITION_FORSCUS, 24000, 9);
                        this.AddXYZPositionCannula_Reagent_Vial(XYZPositionName_Vial_10_FORSCUS, VIALPOS10POS_FORSCUS, VIAL_ANALYSIS_POSITION_FORSCUS, 24000, 10);
                        this.AddXYZPositionCannula_Reagent_Vial(XYZPositionName_Vial_11_FORSCUS, VIALPOS11POS_FORSCUS, VIAL_ANALYSIS_POSITION_FORSCUS, 24000, 11);
                        this.AddXYZPositionCannula_Reagent_Vial(XYZPositionName_Vial_12_FORSCUS, VIALPOS12POS_FORSCUS, VIAL_ANALYSIS_POSITION_FORSCUS, 24000, 12);
                        this.AddXYZPositionCannula_Reagent_Vial(XYZPositionName_Vial_13_FORSCUS, VIALPOS13POS_FORSCUS, VIAL_ANALYSIS_POSITION_FORSCUS, 24000, 13);
                        this.AddXYZPositionCannula_Reagent_Vial(XYZPositionName_Vial_14_FORSCUS, VIALPOS14POS_FORSCUS, VIAL_ANALYSIS_POSITION_FORSCUS, 24000, 14);
                        this.AddXYZPositionCannula_Reagent_Vial(XYZPositionName_Vial_15_FORSCUS, VIALPOS15POS_FORSCUS, VIAL_ANALYSIS_POSITION_FORSCUS, 24000, 15);
                        this.AddXYZPositionCannula_Reagent_Vial(XYZPositionName_Vial_16_FORSCUS, VIALPOS16POS_FORSCUS, VIAL_ANALYSIS_POSITION_FORSCUS, 24000, GUID_SQL_SIZE);
                        // None of the sixteen FORSCUS locations gets true as the first argument,
                        // unlike Control_1 on the old version.
                        this.AddVialLocation(false, RACK_TYPE_VIAL, GetXYZPositionFromName(XYZPositionName_Vial_1_FORSCUS));
                        this.AddVialLocation(false, RACK_TYPE_VIAL, GetXYZPositionFromName(XYZPositionName_Vial_2_FORSCUS));
                        this.AddVialLocation(false, RACK_TYPE_VIAL, GetXYZPositionFromName(XYZPositionName_Vial_3_FORSCUS));
                        this.AddVialLocation(false, RACK_TYPE_VIAL, GetXYZPositionFromName(XYZPositionName_Vial_4_FORSCUS));
                        this.AddVialLocation(false, RACK_TYPE_VIAL, GetXYZPositionFromName(XYZPositionName_Vial_5_FORSCUS));
                        this.AddVialLocation(false, RACK_TYPE_VIAL, GetXYZPositionFromName(XYZPositionName_Vial_6_FORSCUS));
                        this.AddVialLocation(false, RACK_TYPE_VIAL, GetXYZPositionFromName(XYZPositionName_Vial_7_FORSCUS));
                        this.AddVialLocation(false, RACK_TYPE_VIAL, GetXYZPositionFromName(XYZPositionName_Vial_8_FORSCUS));
                        this.AddVialLocation(false, RACK_TYPE_VIAL, GetXYZPositionFromName(XYZPositionName_Vial_9_FORSCUS));
                        this.AddVialLocation(false, RACK_TYPE_VIAL, GetXYZPositionFromName(XYZPositionName_Vial_10_FORSCUS));
                        this.AddVialLocation(false, RACK_TYPE_VIAL, GetXYZPositionFromName(XYZPositionName_Vial_11_FORSCUS));
                        this.AddVialLocation(false, RACK_TYPE_VIAL, GetXYZPositionFromName(XYZPositionName_Vial_12_FORSCUS));
                        this.AddVialLocation(false, RACK_TYPE_VIAL, GetXYZPositionFromName(XYZPositionName_Vial_13_FORSCUS));
                        this.AddVialLocation(false, RACK_TYPE_VIAL, GetXYZPositionFromName(XYZPositionName_Vial_14_FORSCUS));
                        this.AddVialLocation(false, RACK_TYPE_VIAL, GetXYZPositionFromName(XYZPositionName_Vial_15_FORSCUS));
                        this.AddVialLocation(false, RACK_TYPE_VIAL, GetXYZPositionFromName(XYZPositionName_Vial_16_FORSCUS));
                        // As with every UpdateRackHolder call in this method, the last argument is
                        // 0.
                        this.UpdateRackHolder(2, RACK_TYPE_VIAL, 0);            // Change rack Type to "Vial" rack;      Select RackID = 2 and assign RackTypeID = 0 
                        break;
                    default:
                        break;
                }// ending switch for "Normal control vial load"


// Reagent Pierce and Load

                if (hwVersion == RENNODEXHardwareVersion.hwvOldRENNODEX)
                { 
                    // Rack holder 3 uses the same third position choice as the other holders:
                    // Normal on AlleLiaRev1 and ReagentAnalysis otherwise.
                    this.AddRackHolder(3, MACHINE_NR, 1, false, 1000, GetXYZPositionFromName(XYZPositionName_ReagentLoad), GetXYZPositionFromName(XYZPositionName_ReagentMix), GetXYZPositionFromName(XYZPositionName_Normal));			// Normal
                }
                else
                {
                    this.AddRackHolder(3, MACHINE_NR, 1, false, 1000, GetXYZPositionFromName(XYZPositionName_ReagentLoad), GetXYZPositionFromName(XYZPositionName_ReagentMix), GetXYZPositionFromName(XYZPositionName_ReagentAnalysis));			// Normal
                }
                // The custom rack type must exist before AddBottlePosition and UpdateRackHolder
                // refer to RACK_TYPE_CUSTOM_RACK.
                this.AddRackType("Custom reagent rack", false, true, RACK_TYPE_CUSTOM_RACK);

                switch (hwVersion)
                {
                    case RENNODEXHardwareVersion.hwvOldRENNODEX:
		                // Normal 
	                    this.AddXYZPositionCannula_Reagent_RENNODEXClassic(XYZPositionName_Reagent1, Reagent1Pos, DEFAULT_STEPPER_MOTOR_POSITION_ReagentAnalysisPosition, MoveZReagent, 1);
	                    this.AddXYZPositionCannula_Reagent_RENNODEXClassic(XYZPositionName_Reagent2, Reagent2Pos, DEFAULT_STEPPER_MOTOR_POSITION_ReagentAnalysisPosition, MoveZReagent, 2);
	                    this.AddXYZPositionCannula_Reagent_RENNODEXClassic(XYZPositionName_Reagent3, Reagent3Pos, DEFAULT_STEPPER_MOTOR_POSITION_ReagentAnalysisPosition, MoveZReagent, 3);
	                    this.AddXYZPositionCannula_Reagent_RENNODEXClassic(XYZPositionName_Reagent4, Reagent4Pos, DEFAULT_STEPPER_MOTOR_POSITION_ReagentAnalysisPosition, MoveZReagent, 4);
	                    this.AddXYZPositionCannula_Reagent_RENNODEXClassic(XYZPositionName_Reagent5, Reagent5Pos, DEFAULT_STEPPER_MOTOR_POSITION_ReagentAnalysisPosition, MoveZReagent, 5);
	                    this.AddXYZPositionCannula_Reagent_RENNODEXClassic(XYZPositionName_Calibrator1, CalibratorPos, DEFAULT_STEPPER_MOTOR_POSITION_ReagentAnalysisPosition, MoveZCalibrator, 6);
		                // Pierce position
	                    this.AddXYZPositionCannula_Reagent_RENNODEXClassic(XYZPositionName_Reagent1Pierce, Reagent1PosPierce, DEFAULT_STEPPER_MOTOR_POSITION_ReagentAnalysisPosition, 37320, 1);
	                    this.AddXYZPositionCannula_Reagent_RENNODEXClassic(XYZPositionName_Reagent2Pierce, Reagent2PosPierce, DEFAULT_STEPPER_MOTOR_POSITION_ReagentAnalysisPosition, 37320, 2);
	                    this.AddXYZPositionCannula_Reagent_RENNODEXClassic(XYZPositionName_Reagent3Pierce, Reagent3PosPierce, DEFAULT_STEPPER_MOTOR_POSITION_ReagentAnalysisPosition, 37320, 3);
	                    this.AddXYZPositionCannula_Reagent_RENNODEXClassic(XYZPositionName_Reagent4Pierce, Reagent4PosPierce, DEFAULT_STEPPER_MOTOR_POSITION_ReagentAnalysisPosition, 37320, 4);
	                    this.AddXYZPositionCannula_Reagent_RENNODEXClassic(XYZPositionName_Reagent5Pierce, Reagent5PosPierce, DEFAULT_STEPPER_MOTOR_POSITION_ReagentAnalysisPosition, 37320, 5);
	                    this.AddXYZPositionCannula_Reagent_RENNODEXClassic(XYZPositionName_Calibrator1Pierce, CalibratorPosPierce, DEFAULT_STEPPER_MOTOR_POSITION_ReagentAnalysisPosition, 37320, 6);
                        break;
                    case RENNODEXHardwareVersion.hwvFORSCUS:
                    case RENNODEXHardwareVersion.hwvNewRENNODEX:
	                    // FORSCUS and AlleLia add two extra bottle slots, 7 and 8. AlleLiaRev1
	                    // does not define them.
	                    this.AddXYZPositionCannula_Reagent_Bottle(XYZPositionName_Reagent1, 1475840, REAGENT_ANALYSIS_POSITION_FORSCUS, 205000, 1);
	                    this.AddXYZPositionCannula_Reagent_Bottle(XYZPositionName_Reagent2, REAGENT2POS_FORSCUS, REAGENT_ANALYSIS_POSITION_FORSCUS, 205000, 2);
	                    this.AddXYZPositionCannula_Reagent_Bottle(XYZPositionName_Reagent3, REAGENT3POS_FORSCUS, REAGENT_ANALYSIS_POSITION_FORSCUS, 205000, 3);
	                    this.AddXYZPositionCannula_Reagent_Bottle(XYZPositionName_Reagent4, REAGENT4POS_FORSCUS, REAGENT_ANALYSIS_POSITION_FORSCUS, 205000, 4);
	                    this.AddXYZPositionCannula_Reagent_Bottle(XYZPositionName_Reagent5, 1242368, REAGENT_ANALYSIS_POSITION_FORSCUS, 205000, 5);
	                    // The calibrator slot and both extra slots take 155160 instead of the
	                    // 205000 used by reagent slots 1 to 5. 155160 is also the last value of
	                    // every AddCalibratorType call above.
	                    this.AddXYZPositionCannula_Reagent_Bottle(XYZPositionName_Calibrator1, CALIBRATORPOS_FORSCUS, REAGENT_ANALYSIS_POSITION_FORSCUS, 155160, 6);
	                    this.AddXYZPositionCannula_Reagent_Bottle(XYZPositionName_ExtraBottlePosition1, EXTRABOTTLEPOS1, REAGENT_ANALYSIS_POSITION_FORSCUS, 155160, 7);
	                    this.AddXYZPositionCannula_Reagent_Bottle(XYZPositionName_ExtraBottlePosition2, EXTRABOTTLEPOS2, REAGENT_ANALYSIS_POSITION_FORSCUS, 155160, 8);
		                // Pierce position
	                    this.AddXYZPositionCannula_Reagent_Bottle(XYZPositionName_Reagent1Pierce, REAGENT1POSPIERCE_FORSCUS, REAGENT_ANALYSIS_POSITION_FORSCUS, 74640, 1);
	                    this.AddXYZPositionCannula_Reagent_Bottle(XYZPositionName_Reagent2Pierce, REAGENT2POSPIERCE_FORSCUS, REAGENT_ANALYSIS_POSITION_FORSCUS, 74640, 2);
	                    this.AddXYZPositionCannula_Reagent_Bottle(XYZPositionName_Reagent3Pierce, REAGENT3POSPIERCE_FORSCUS, REAGENT_ANALYSIS_POSITION_FORSCUS, 74640, 3);
	                    this.AddXYZPositionCannula_Reagent_Bottle(XYZPositionName_Reagent4Pierce, REAGENT4POSPIERCE_FORSCUS, REAGENT_ANALYSIS_POSITION_FORSCUS, 74640, 4);
	                    this.AddXYZPositionCannula_Reagent_Bottle(XYZPositionName_Reagent5Pierce, REAGENT5POSPIERCE_FORSCUS, REAGENT_ANALYSIS_POSITION_FORSCUS, 74640, 5);
	                    this.AddXYZPositionCannula_Reagent_Bottle(XYZPositionName_Calibrator1Pierce, CALIBRATORPOSPIERCE_FORSCUS, REAGENT_ANALYSIS_POSITION_FORSCUS, 74640, 6);
	                    this.AddXYZPositionCannula_Reagent_Bottle(XYZPositionName_ExtraBottlePosition1Pierce, EXTRABOTTLEPOS1PIERCE, REAGENT_ANALYSIS_POSITION_FORSCUS, 74640, 7);
	                    this.AddXYZPositionCannula_Reagent_Bottle(XYZPositionName_ExtraBottlePosition2Pierce, EXTRABOTTLEPOS2PIERCE, REAGENT_ANALYSIS_POSITION_FORSCUS, 74640, 8);
                        break;
                    default:
                        break;
                }// ending switch for "XYZ Positionlist - Reagent pierce & load"

                //------------------------------------------------- Add position to RackType             
                this.AddBottlePosition(1, RACK_TYPE_CUSTOM_RACK, 0, true, GetXYZPositionFromName(XYZPositionName_Reagent1), GetXYZPositionFromName(XYZPositionName_Reagent1Pierce), 15);
                this.AddBottlePosition(2, RACK_TYPE_CUSTOM_RACK, 0, true, GetXYZPositionFromName(XYZPositionName_Reagent2), GetXYZPositionFromName(XYZPositionName_Reagent2Pierce), 14);
                this.AddBottlePosition(3, RACK_TYPE_CUSTOM_RACK, 0, true, GetXYZPositionFromName(XYZPositionName_Reagent3), GetXYZPositionFromName(XYZPositionName_Reagent3Pierce), 13);
                this.AddBottlePosition(4, RACK_TYPE_CUSTOM_RACK, 0, true, GetXYZPositionFromName(XYZPositionName_Reagent4), GetXYZPositionFromName(XYZPositionName_Reagent4Pierce), 12);
                this.AddBottlePosition(5, RACK_TYPE_CUSTOM_RACK, 0, true, GetXYZPositionFromName(XYZPositionName_Reagent5), GetXYZPositionFromName(XYZPositionName_Reagent5Pierce), 11);
                this.AddBottlePosition(6, RACK_TYPE_CUSTOM_RACK, 0, true, GetXYZPositionFromName(XYZPositionName_Calibrator1), GetXYZPositionFromName(XYZPositionName_Calibrator1Pierce), 10);
                
                // The extra bottles are linked only where their positions were created. Only the
                // first six slots are added with true for the flag that the extra slots get as
                // false.
                if (hwVersion != RENNODEXHardwareVersion.hwvOldRENNODEX)
                {
                    this.AddBottlePosition(7, RACK_TYPE_CUSTOM_RACK, 0, false, GetXYZPositionFromName(XYZPositionName_ExtraBottlePosition1), GetXYZPositionFromName(XYZPositionName_ExtraBottlePosition1Pierce), 9);
                    this.AddBottlePosition(8, RACK_TYPE_CUSTOM_RACK, 0, false, GetXYZPositionFromName(XYZPositionName_ExtraBottlePosition2), GetXYZPositionFromName(XYZPositionName_ExtraBottlePosition2Pierce), 8);
                }

                // This runs after the bottle positions exist, just as the vial holder is switched
                // after its locations.
                this.UpdateRackHolder(3, RACK_TYPE_CUSTOM_RACK, 0);     // Change rack Type to "Custom reagent" rack;      Select RackID = 3 and assign RackTypeID = 0 
                                
                // XZOffsetAdjustmentPosition copies vial 1's values under its own name. On the old
                // version that is VialPos1Pos with 14080, and on the others 1475840 with 24000.
                switch (hwVersion)
                {
                    case RENNODEXHardwareVersion.hwvOldRENNODEX:
		                // Vial offset adjustment
	                    this.AddXYZPositionCannula_Vial_RENNODEXClassic("XZOffsetAdjustmentPosition", VialPos1Pos, DEFAULT_STEPPER_MOTOR_POSITION_VialAnalysisPosition, 14080, 1);
                        break;
                    case RENNODEXHardwareVersion.hwvFORSCUS:
                    case RENNODEXHardwareVersion.hwvNewRENNODEX:
		                // Vial offset adjustment
	                    this.AddXYZPositionCannula_Reagent_Vial("XZOffsetAdjustmentPosition", 1475840, VIAL_ANALYSIS_POSITION_FORSCUS, 24000, 1);
                        break;
                    default:
                        break;
                }// ending switch for  "XYZ Positionlist - Control assay (vial, V1...V4)"
                //------------------------------        N O R M A L - A S S A Y   X,Y,Z   P O S I T I O N ' S

                // Racktype 1:
                this.AddRackType("Production rack", true, true, 0);	                // First racktype_id is 0

                // Service composites reuse the reagent and calibrator slot positions by name. The
                // GlucoseReag and Calibrator entries also name a reagent type or a calibrator type
                // that must already exist.
                this.AddServiceCompositeType    ("Amidoblack",                  0,  GetXYZPositionFromName(XYZPositionName_Reagent1), "Amidoblack", "", "", AUTO_CONTROL_SAMPLE_CAPACITY);
                // All six production service composites sit on rack type 0, one per slot from
                // Reagent1 to Calibrator1, each with AUTO_CONTROL_SAMPLE_CAPACITY.
                this.AddServiceCompositeType    ("NO2",                         0,  GetXYZPositionFromName(XYZPositionName_Reagent2), "NO2", "", "", AUTO_CONTROL_SAMPLE_CAPACITY);
                this.AddServiceCompositeType    (PRODUCTION_TYPE_H2O,           0,  GetXYZPositionFromName(XYZPositionName_Reagent3), PRODUCTION_TYPE_H2O, "", "", AUTO_CONTROL_SAMPLE_CAPACITY);
                this.AddServiceCompositeType    (PRODUCTION_TYPE_GlucoseReag,   0,  GetXYZPositionFromName(XYZPositionName_Reagent4), PRODUCTION_TYPE_GlucoseReag, "GlucoseReagent", "GlucoseReagentComposite", AUTO_CONTROL_SAMPLE_CAPACITY);
                this.AddServiceCompositeType    (PRODUCTION_TYPE_H2O_limited,   0,  GetXYZPositionFromName(XYZPositionName_Reagent5), PRODUCTION_TYPE_H2O_limited, "", "", AUTO_CONTROL_SAMPLE_CAPACITY);
                this.AddServiceCompositeType    (PRODUCTION_TYPE_Calibrator,    0,  GetXYZPositionFromName(XYZPositionName_Calibrator1), PRODUCTION_TYPE_Calibrator, "Calibrator1", "", AUTO_CONTROL_SAMPLE_CAPACITY);


                // Racktype 2:
                this.AddRackType("Cleaning rack", false, true, RACK_TYPE_CLEANING);	
                // The cleaning rack uses Calibrator1's slot for Hypoclorite and Reagent1's slot
                // for NitricAcid.
                this.AddServiceCompositeType    ("Hypoclorite",                 RACK_TYPE_CLEANING,  GetXYZPositionFromName(XYZPositionName_Calibrator1), "CleaningFluid", "Hypoclorite", "", AUTO_CONTROL_SAMPLE_CAPACITY);
                this.AddServiceCompositeType    ("NitricAcid",                  RACK_TYPE_CLEANING,  GetXYZPositionFromName(XYZPositionName_Reagent1), "CleaningFluid", "NitricAcid", "", AUTO_CONTROL_SAMPLE_CAPACITY);
                
                // Racktype 3:
                this.AddRackType("Reagent Set A", false, false, 1);	
                // The reagent-set rack types 1 to 4 link composites to the reagent slots. Their
                // last values (15, 14, 13 and so on) match the ones given to the same slots in
                // AddBottlePosition.
                this.AddRackTypeReagentCompositeTypeLnk  (1, "GlucoseReagentComposite",     GetXYZPositionFromName(XYZPositionName_Reagent1), GetXYZPositionFromName(XYZPositionName_Reagent1Pierce), 15);
                this.AddRackTypeReagentCompositeTypeLnk  (1, "LactateReagentComposite",     GetXYZPositionFromName(XYZPositionName_Reagent2), GetXYZPositionFromName(XYZPositionName_Reagent2Pierce), 14);
                this.AddRackTypeReagentCompositeTypeLnk  (1, "PyruvateReagentComposite",    GetXYZPositionFromName(XYZPositionName_Reagent3), GetXYZPositionFromName(XYZPositionName_Reagent3Pierce), 13);
                this.AddRackTypeReagentCompositeTypeLnk  (1, "GlycerolReagentComposite",    GetXYZPositionFromName(XYZPositionName_Reagent4), GetXYZPositionFromName(XYZPositionName_Reagent4Pierce), 12);
                this.AddRackTypeCalibratorTypeLnk        (1, "Calibrator1",                  GetXYZPositionFromName(XYZPositionName_Calibrator1), GetXYZPositionFromName(XYZPositionName_Calibrator1Pierce), 0);

                // Racktype 4:
                this.AddRackType("Reagent Set B", false, false, 2);	
                this.AddRackTypeReagentCompositeTypeLnk  (2, "GlucoseReagentComposite",     GetXYZPositionFromName(XYZPositionName_Reagent1), GetXYZPositionFromName(XYZPositionName_Reagent1Pierce), 15);
                this.AddRackTypeReagentCompositeTypeLnk  (2, "LactateReagentComposite",     GetXYZPositionFromName(XYZPositionName_Reagent2), GetXYZPositionFromName(XYZPositionName_Reagent2Pierce), 14);
                this.AddRackTypeReagentCompositeTypeLnk  (2, "PyruvateReagentComposite",    GetXYZPositionFromName(XYZPositionName_Reagent3), GetXYZPositionFromName(XYZPositionName_Reagent3Pierce), 13);
                this.AddRackTypeReagentCompositeTypeLnk  (2, "GlycerolReagentComposite",    GetXYZPositionFromName(XYZPositionName_Reagent4), GetXYZPositionFromName(XYZPositionName_Reagent4Pierce), 12);
                this.AddRackTypeReagentCompositeTypeLnk  (2, "GlutamateReagentComposite",   GetXYZPositionFromName(XYZPositionName_Reagent5), GetXYZPositionFromName(XYZPositionName_Reagent5Pierce), 11);
                this.AddRackTypeCalibratorTypeLnk        (2, "Calibrator1",                  GetXYZPositionFromName(XYZPositionName_Calibrator1), GetXYZPositionFromName(XYZPositionName_Calibrator1Pierce), 0);

                // Racktype 5:
                this.AddRackType("Reagent Set C", false, false, 3);	
                this.AddRackTypeReagentCompositeTypeLnk  (3, "GlucoseReagentComposite",     GetXYZPositionFromName(XYZPositionName_Reagent1), GetXYZPositionFromName(XYZPositionName_Reagent1Pierce), 15);
                this.AddRackTypeReagentCompositeTypeLnk  (3, "LactateReagentComposite",     GetXYZPositionFromName(XYZPositionName_Reagent2), GetXYZPositionFromName(XYZPositionName_Reagent2Pierce), 14);
                this.AddRackTypeReagentCompositeTypeLnk  (3, "PyruvateReagentComposite",    GetXYZPositionFromName(XYZPositionName_Reagent3), GetXYZPositionFromName(XYZPositionName_Reagent3Pierce), 13);
                this.AddRackTypeCalibratorTypeLnk        (3, "Calibrator1",                  GetXYZPositionFromName(XYZPositionName_Calibrator1), GetXYZPositionFromName(XYZPositionName_Calibrator1Pierce), 0);

                // Racktype 6:
                this.AddRackType("Reagent Set D", false, false, 4);	
                this.AddRackTypeReagentCompositeTypeLnk  (4, "GlucoseReagentComposite",     GetXYZPositionFromName(XYZPositionName_Reagent1), GetXYZPositionFromName(XYZPositionName_Reagent1Pierce), 15);
                this.AddRackTypeReagentCompositeTypeLnk  (4, "LactateReagentComposite",     GetXYZPositionFromName(XYZPositionName_Reagent2), GetXYZPositionFromName(XYZPositionName_Reagent2Pierce), 14);
                this.AddRackTypeReagentCompositeTypeLnk  (4, "PyruvateReagentComposite",    GetXYZPositionFromName(XYZPositionName_Reagent3), GetXYZPositionFromName(XYZPositionName_Reagent3Pierce), 13);
                this.AddRackTypeCalibratorTypeLnk        (4, "Calibrator1",                  GetXYZPositionFromName(XYZPositionName_Calibrator1), GetXYZPositionFromName(XYZPositionName_Calibrator1Pierce), 0);
                // The two auto-control types share Calibrator1's position and pierce position in
                // set D, with 10 instead of 0.
                this.AddRackTypeCalibratorTypeLnk        (4, "AutoControlLow",               GetXYZPositionFromName(XYZPositionName_Calibrator1), GetXYZPositionFromName(XYZPositionName_Calibrator1Pierce), 10);
                this.AddRackTypeCalibratorTypeLnk        (4, "AutoControlMedium",            GetXYZPositionFromName(XYZPositionName_Calibrator1), GetXYZPositionFromName(XYZPositionName_Calibrator1Pierce), 10);




                // Tests
                this.AddMajorTest(PRODUCTION_TEST_MAJOR_StrayLight, "The straylight test");
                this.AddMajorTest(PRODUCTION_TEST_MAJOR_Repeatability, "The repeatability test");
                this.AddMajorTest(PRODUCTION_TEST_MAJOR_CarryOver, "The carry over test");
                this.AddMajorTest(PRODUCTION_TEST_MAJOR_Glucose, "The glucose test");
                this.AddMajorTest(PRODUCTION_TEST_MAJOR_Cell_Repeatability, "The cell repeatability test");

                this.AddMinorTest(PRODUCTION_TEST_MAJOR_StrayLight, PRODUCTION_TEST_MINOR_StrayLight_Water, "Solvent blank before amido black/ before NO2");
                // The minor test names "Amidoblack" and "NO2" are the same strings as the service
                // composites on the Reagent1 and Reagent2 slots.
                this.AddMinorTest(PRODUCTION_TEST_MAJOR_StrayLight, "Amidoblack", "Amidoblack values");
                this.AddMinorTest(PRODUCTION_TEST_MAJOR_StrayLight, "NO2", "NO2 values");

                this.AddMinorTest(PRODUCTION_TEST_MAJOR_Repeatability, PRODUCTION_TEST_MINOR_Repeatability_NO205, "0.5µl from vial");
                this.AddMinorTest(PRODUCTION_TEST_MAJOR_Repeatability, PRODUCTION_TEST_MINOR_Repeatability_NO202, "0.2µl from vial");

                this.AddMinorTest(PRODUCTION_TEST_MAJOR_CarryOver, PRODUCTION_TEST_MINOR_CarryOver_05_NO2_H2O, "0.5 µl NO2 + H2O");
                // Some minor tests reuse their constant as both the name and the description.
                this.AddMinorTest(PRODUCTION_TEST_MAJOR_CarryOver, PRODUCTION_TEST_MINOR_CarryOver_H2O_H2O, PRODUCTION_TEST_MINOR_CarryOver_H2O_H2O);
                this.AddMinorTest(PRODUCTION_TEST_MAJOR_CarryOver, PRODUCTION_TEST_MINOR_CarryOver_5_NO2_H2O, "5 µl NO2 + H2O");

                // The glucose major test gets a literal "Calibration" minor and a sample minor
                // named by its constant. The cell repeatability test gets one minor.
                this.AddMinorTest(PRODUCTION_TEST_MAJOR_Glucose, "Calibration", "Glucose Calibration");
                this.AddMinorTest(PRODUCTION_TEST_MAJOR_Glucose, PRODUCTION_TEST_MINOR_Glucose_Sample, PRODUCTION_TEST_MINOR_Glucose_Sample);

                this.AddMinorTest(PRODUCTION_TEST_MAJOR_Cell_Repeatability, PRODUCTION_TEST_MINOR_Cell_Test, PRODUCTION_TEST_MINOR_Cell_Test);
                
                #endregion
				// New Catheters Position
				this.AddCatheterLocation("I");
				this.AddCatheterLocation("II");
				this.AddCatheterLocation("III");
            }
            catch (SqlCeException e)
            {
                // Every error in the collection gets its own dialog.
                SqlCeErrorCollection sqlCeErrors = e.Errors;
                StringBuilder sql = new StringBuilder();

                // InnerException is null when the SqlCeException wraps nothing, and then only the
                // per-error dialogs appear.
                Exception ie;

                // The inner exception, if there is one, is shown in a separate dialog before the
                // per-error dialogs.
                ie = e.InnerException;
                if (ie != null)
                {
                    FormYesNo.InvokeShowDialog("Inner Exception: " + ie.ToString());
                }

                // With an empty Errors collection no per-error dialog appears at all.
                foreach (System.Data.SqlServerCe.SqlCeError err in sqlCeErrors)
                {
                    // ToString("X") prints the HResult in hexadecimal, showing a negative Int32 as
                    // its two's-complement bits; -2147217873, for example, appears as 80040E2F.
                    sql.Append("\n Error Code: " + err.HResult.ToString("X"));
                    sql.Append("\n Message   : " + err.Message);
                    // NativeError is shown in decimal, unlike the HResult above.
                    sql.Append("\n Minor Err.: " + err.NativeError);
                    sql.Append("\n Source    : " + err.Source);
                    // Numeric parameters equal to zero are skipped, so a real zero parameter is
                    // never shown.
                    foreach (int numPar in err.NumericErrorParameters)
                    {
                        if (0 != numPar)
                        {
                            sql.Append("\n Num. Par. : " + numPar);
                        }
                    }
                    foreach (string errPar in err.ErrorParameters)
                    {
                        // Empty error parameters are skipped.
                        if (string.Empty != errPar)
                        {
                            sql.Append("\n Err. Par. : " + errPar);
                        }
                    }

                    // The exception is not rethrown after these dialogs, so after a SqlCeException
                    // the method returns to its caller normally. Other exception types still
                    // propagate.
                    FormYesNo.InvokeShowDialog(sql.ToString());
                    // The builder is cleared after each dialog so that the next error starts
                    // empty.
                    sql.Remove(0, sql.Length);
                }
            }
            finally
            {
                // This runs whether the inserts succeed or fail. Any rows written before a failure
                // stay in the database.
                this.CloseConnection();
            }
        }
    }
}
