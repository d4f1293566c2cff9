using System;
using MILEDEX.ViewLibrary.Enumerations;

namespace MILEDEX.RunInformation
{
    /// <summary>What a device of the instrument is doing now.</summary>
    public class SimpleStatusRI : StatusInformationRI
    {
        public enum StatusString
        {
            empty, MOVING_ARM, AspiratingPipetting, DispensingPipetting, samplerAtJ1_rinseenabled,
            StartingWashingCannula, StartingWashingWaste, adMeasuring, adReady, Failure
        }
        public StatusString Status;
    }

    /// <summary>The chassis temperature and its band (TemperatureAdjustmentWP.GetState).</summary>
    public class TemperatureRI : RunInfo
    {
        public enum TemperatureState
        {
            TEMPERATURE_STATE_TOO_LOW, TEMPERATURE_STATE_LOW, TEMPERATURE_STATE_MEDIUM,
            TEMPERATURE_STATE_HIGH, TEMPERATURE_STATE_TOO_HIGH
        }
        public double ChassisTemperature;
        public TemperatureState State;

        public double TemperatureInFahrenheit
        {
            get { return 1.8 * ChassisTemperature + 32; }
        }

        public TemperatureRI(double chassisTemperature, TemperatureState state)
        {
            ChassisTemperature = chassisTemperature;
            State = state;
        }
    }

    /// <summary>The transport mode step the instrument has reached.</summary>
    public class TransportModeRI : RunInfo
    {
        public TransportModeEnum transportMode;
        public TransportModeRI(TransportModeEnum aTransportMode)
        {
            transportMode = aTransportMode;
        }
    }

    /// <summary>The transport mode step failed.</summary>
    public class TransportModeErrorRI : RunInfo
    {
        public TransportModeEnum transportMode;
        public TransportModeErrorRI(TransportModeEnum aTransportMode)
        {
            transportMode = aTransportMode;
        }
    }

    /// <summary>The state of the syringe replacement (ReplaceSyringeWP).</summary>
    public class ReplaceSyringeRI : StatusInformationRI
    {
        public enum ReplacementState
        {
            wpsPreparingReplace, wpsReplace, wpsPreparingAdjust, wpsAdjust, wpsEnding, wpsReplacementCompleted
        }
        public ReplacementState State;
        public ReplaceSyringeRI(ReplacementState state)
        {
            State = state;
        }
    }

    /// <summary>Too few vials gave a value above the detection limit in a row.</summary>
    public class EmptyVialsWarningRI : RunInfo
    {
        public int UnderDetectionCount;
    }

    /// <summary>The wash bin was not empty after this many return pump runs.</summary>
    public class ReturnPumpRI : RunInfo
    {
        public uint NoOfConsecutiveNonEmptyWashBin;
        public ReturnPumpRI(uint noOfConsecutiveNonEmptyWashBin)
        {
            NoOfConsecutiveNonEmptyWashBin = noOfConsecutiveNonEmptyWashBin;
        }
    }

    /// <summary>The return pump did not empty the wash bin in time.</summary>
    public class ReturnPumpTimeoutRI : RunInfo
    {
    }

    /// <summary>When the next service is due.</summary>
    public class ServiceStatusRI : RunInfo
    {
        public DateTime NextServiceDate;
        public DateTime NextServiceDay;
        public TimeSpan NextReminder;
        public ServiceStatusRI(DateTime nextServiceDate, DateTime nextServiceDay, TimeSpan nextReminder)
        {
            NextServiceDate = nextServiceDate;
            NextServiceDay = nextServiceDay;
            NextReminder = nextReminder;
        }
    }

    /// <summary>Progress of an export to removable media.</summary>
    public class RemovableMediaProgressRI : RunInfo
    {
        public int Position;
        public int EstimatedTotal;
        public RemovableMediaProgressRI(int position, int estimatedTotal)
        {
            Position = position;
            EstimatedTotal = estimatedTotal;
        }
    }

    /// <summary>The versions of the controller board and the software.</summary>
    public class VersionInfoRI : RunInfo
    {
        public string HardwareVersion;
        public string SoftwareVersion;
    }
}
