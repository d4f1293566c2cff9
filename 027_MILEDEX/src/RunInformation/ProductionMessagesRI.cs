using MILEDEX.ViewLibrary.Enumerations;

namespace MILEDEX.RunInformation
{
    /// <summary>A module test has ended (Message says why it failed).</summary>
    public class ModuleTestEndedRI : ProductionTestRI
    {
        public string ModuleTest;
        public bool Passed;
    }

    /// <summary>A reading of the detector LED level (LedAmplificationTestWP).</summary>
    public class LedLevelRI : ProductionTestRI
    {
        public uint Count;
        public double Voltage;
    }

    /// <summary>The measured detector offset (MeasureOffsetWP).</summary>
    public class FindOffsetRI : ProductionTestRI
    {
        public uint Offset_count;
        public double Offset_voltage;
    }

    /// <summary>The residual sum of a calibration was above its level.</summary>
    public class Res2SumRI : ProductionTestRI
    {
        public double Res2Sum;
        public double Res2SumLevel;
        public double Res2SumLevelHigh;
        public string Reagent;
        public Res2SumRI(double res2Sum, double res2SumLevel, double res2SumLevelHigh, string reagent)
        {
            Res2Sum = res2Sum;
            Res2SumLevel = res2SumLevel;
            Res2SumLevelHigh = res2SumLevelHigh;
            Reagent = reagent;
        }
    }

    /// <summary>Manual control was started (true) or stopped (false).</summary>
    public class ManualControl_StartStopRI : ManualControlRI
    {
        public bool Started;
        public ManualControl_StartStopRI(bool started)
        {
            Started = started;
        }
    }

    /// <summary>A stepper motor position can now be adjusted.</summary>
    public class StepperMotorPositionReadyToAdjustRI : ProductionTestRI
    {
        public StepperMotorPosition theMotorPosition;
    }

    /// <summary>A stepper motor position was changed to Offset during adjustment.</summary>
    public class StepperMotorPositionChangedRI : ProductionTestRI
    {
        public StepperMotorPosition theMotorPosition;
        public int Offset;
        public StepperMotorPositionChangedRI(StepperMotorPosition motorPosition, int offset)
        {
            theMotorPosition = motorPosition;
            Offset = offset;
        }
    }

    /// <summary>A stepper motor position adjustment was measured: Offset is the found offset.</summary>
    public class StepperMotorPositionAdjustedRI : ProductionTestRI
    {
        public StepperMotorPosition theMotorPosition;
        public int Offset;
    }
}
