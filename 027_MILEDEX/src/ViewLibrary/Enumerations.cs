namespace MILEDEX.ViewLibrary.Enumerations
{
    /// <summary>The machine layout the core reports (ViewFacade.GetHardware); the first is the default.</summary>
    public enum MachineHardwareEnum { RENNODEX, FORSCUS, FORSCUS_w_extended_x }

    /// <summary>
    /// Verdict of an auto control sample against its limits; NotMeasuredYet when the measurement
    /// gave no valid value.
    /// </summary>
    public enum AutoControlResultEnum { NotSet, NotMeasuredYet, OK, TooLow, TooHigh }

    /// <summary>
    /// Outcome of a calibration or a calibration check. Approved comes first: default(CalibrationOutcome)
    /// stands for OK (TimeDependentCalibration).
    /// </summary>
    public enum CalibrationOutcome
    {
        Approved,
        CheckFailure,
        TimeZeroOffsetFailure,
        LegacyLevel,
        Res2SumToHigh,
        Res2SumNormToHigh,
        MaxMinSlopeRatioFailed,
        BlankSlopeTooAbove,
        BlankSlopeTooBelow,
        InitialBlankAbsorbanceTooAbove,
        InitialBlankAbsorbanceTooBelow,
        CalibratorResponseTooHigh,
        CalibratorResponseTooLow,
        CalibratorHasCrookedWell,
        CalibratorInjectionsDeviateTooMuch,
        CalibrationsDeviateTooMuch
    }

    /// <summary>The protocol of the remote data client (DataHandler.SetRemoteClient).</summary>
    public enum ExportProtocolEnum { XML, ASTM, MILEDEX_EXT, None }

    /// <summary>Instrument parameters the core keeps in the database (ViewFacade.Get/SetMachineParameter).</summary>
    public enum MachineParameter
    {
        AIR_GAP_SIZE, SENSOR_OFFSET_CHROMACOL, SENSOR_OFFSET_ETH, SPEED_REA, DATE_OF_MANUFACTURE,
        DATE_OF_SHIPMENT, SERVICE_LAST_SERVICE, SERVICE_WARNING_TIME, SERVICE_INTERVAL_TIME,
        SERVICE_WARNING_USE, SERVICE_INTERVAL_USE, UPTIME_ANALYSIS_CYCLES, UPTIME_RINSE_CYCLES,
        UPTIME_CLEANING, UPTIME_TOTAL, STARTUP_TOTAL, PIPETTING_PUMP_DECILLITERS_PER_STEP,
        WASH_PUMP_DECILLITERS_PER_STEP, TIP_VOLUME, X_OFFSET, WASH_CYCLES_PER_MAXTUBE,
        WASH_CYCLES_PER_MID_TUBE, WASH_CONTAINER_CAPACITY, WASH_CONTAINER_REMAINING_VOLUME,
        WASH_CYCLES_AFTER_EMPTY_SENSOR, WASTE_CONTAINER_CAPACITY, WASTE_CONTAINER_REMAINING_VOLUME,
        WASTE_CYCLES_AFTER_EMPTY_SENSOR, Y_OFFSET, Y_OFFSET_UV, DB_CODE, SIMULATOR_USB_ADAPTER_INSTALLED,
        FLUSH_VOLUME, AUTO_DELETE_TIME, Z_SENSOR_OFFSET, REMOTE_DATA_CLIENT_PORT,
        REMOTE_DATA_CLIENT_PROTOCOL, REMOTE_DATA_CLIENT, SPEED_X, RAMP_X, SPEED_Z, RAMP_Z,
        SPEED_SYRINGE_ASPIRATE, RAMP_SYRINGE_ASPIRATE, SPEED_SYRINGE_DISPENSE, RAMP_SYRINGE_DISPENSE,
        SPEED_SYRINGE_LOW, RAMP_SYRINGE_LOW, SPEED_SYRINGE_VERYLOW, RAMP_SYRINGE_VERYLOW,
        SPEED_PARK_SYRINGE_ASPIRATE, RAMP_PARK_SYRINGE_ASPIRATE, SPEED_PARK_SYRINGE_DISPENSE,
        RAMP_PARK_SYRINGE_DISPENSE, SPEED_RETURN_PUMP, RAMP_RETURN_PUMP, Z_SENSOR_EMPTY_POS
    }

    /// <summary>The wash/waste sensors that can be overridden (Machine.OverrideSensor).</summary>
    public enum SensorEnum { WashEmpty, WasteFull, WashBottle, WasteBottle, WashWasteDoor }

    /// <summary>
    /// The transport mode steps: TM_SUSPEND (request, waiting for the racks to be removed),
    /// TM_SHIPPING (locked for shipping), TM_UNSHIELDING (back to operation).
    /// </summary>
    public enum TransportModeEnum { TM_SUSPEND, TM_SHIPPING, TM_UNSHIELDING }

    /// <summary>
    /// The usage filter stored in the Machine table. 0 (a blank database) is no filter, so the
    /// values start at 1 (ViewFacade.GetUsageFilter).
    /// The names after those two are the other filters the GUIs ask about (GetUsageFilter itself only
    /// returns the first two).
    /// </summary>
    public enum UsageFilter
    {
        NonEuropean = 1, NonEuropeanChinese = 2, Glucose, StatusMenu, Unused, ProfClia, ProfCliaAsNF,
        Show_All, BGA_and_35_Electrolytes, Domiciliary, University, reSimulator, Res030, algorithm
    }

    /// <summary>The vial type in the vial rack; it sets the sensor offset (ViewFacade.SetVialType).</summary>
    public enum VialTypeEnum { Microvial, Chromacol, ETH }

    /// <summary>The auto control state of a reagent position on the status screen.</summary>
    public enum AutoControlStatusEnum { Unknown, OK, Bad, Disabled }

    public enum VialPositionTypeEnum { VialPositionPatientSample, VialPositionControlSample }

    public enum RackModule { Reagent = 1, Vial = 2 }

    /// <summary>The stepper motor positions that can be adjusted (ApplyStepperMotorPositionWP).</summary>
    public enum StepperMotorPosition
    {
        ReagentAnalysis, ReagentLoad, ReagentMix, VialAnalysis, VialLoad, VialLock,
        ReagentAnalysisHatch, ReagentLoadHatch, VialLoadHatch
    }

    public enum XZOffsetAdjustMode { WashBin, VialAnalysis, GlucoseAnalysis }

    /// <summary>The absorption curves the service graph can show (ViewFacade.GetAbsorptionCurve).</summary>
    public enum AbsorptionCurveEnum { MDSample, ControlSamples, CalibrationLow, CalibrationHi }
}
