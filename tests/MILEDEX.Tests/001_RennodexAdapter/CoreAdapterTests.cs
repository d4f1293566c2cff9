using System.Threading;
using MILEDEX.Commands;
using MILEDEX.Common;
using RennodexAdapter;
using Xunit;

namespace MILEDEX.Tests.RennodexAdapterTests
{
    /// <summary>CoreAdapter against the controller-board stand-in (015's BoardFixture).</summary>
    [Collection("InstrumentBoard")]
    public class CoreAdapterTests
    {
        private readonly CoreAdapter adapter = new CoreAdapter();

        /// <summary>
        /// Returns the same instance it was given, so a test can build a command, run it and read
        /// its result fields in one expression.
        /// </summary>
        private T Run<T>(T aCommand) where T : Command
        {
            adapter.RunCommand(aCommand);
            return aCommand;
        }

        [Fact]
        public void AMoveChangesThePositionReadBack()
        {
            Assert.Equal(0u, Run(new GoToHomeCannulaCommand { direction = MovementDirection.DirectionX, Speed = 300, Ramp = 6000 }).errorcode);
            Assert.Equal(0u, Run(new MoveCannulaRelativeCommand { direction = MovementDirection.DirectionX, Distance = 25600, Speed = 300, Ramp = 6000 }).errorcode);
            GetMotorPositionCommand read = Run(new GetMotorPositionCommand { motor = Motors.DirectionXMotor });
            Assert.Equal(0u, read.errorcode);
            // The expected value is a fixed base plus the 25600 steps moved. A move that was
            // ignored or applied twice would therefore fail this check.
            Assert.Equal(1034944u + 25600u, read.Position);
        }

        [Fact]
        public void AspiratingFillsTheSyringeAndDispensingEmptiesIt()
        {
            Assert.Equal(0u, Run(new GoToHomeSyringeCommand { theSyringeMotor = SyringeMotor.pipettingSyringe, Speed = 300, Ramp = 6000 }).errorcode);
            Assert.Equal(0u, Run(new AspirateCommand { theSyringeMotor = SyringeMotor.pipettingSyringe, Steps = 25600, Speed = 300, Ramp = 6000 }).errorcode);
            Assert.Equal(3744u + 25600u, Run(new GetMotorPositionCommand { motor = Motors.PipettingSyringeMotor }).Position);
            Assert.Equal(0u, Run(new DispenseCommand { theSyringeMotor = SyringeMotor.pipettingSyringe, Steps = 25600, Speed = 300, Ramp = 6000 }).errorcode);
            // Dispensing the same 25600 steps must bring the syringe back to exactly the base it
            // had after homing.
            Assert.Equal(3744u, Run(new GetMotorPositionCommand { motor = Motors.PipettingSyringeMotor }).Position);
        }

        [Fact]
        public void TheFiveVoltRailReadsFiveVolts()
        {
            Thread.Sleep(300); // the ADC refuses a reading within 250 ms of the last one
            GetMeasurementCommand measurement = Run(new GetMeasurementCommand { theMeasurementSource = MeasurementSource.voltage_5 });
            Assert.Equal(0u, measurement.errorcode);
            // VoltFromADCounts turns the first raw count into volts, and the result is compared to
            // 5.0 at two decimal places.
            Assert.Equal(5.0, CoreAdapter.VoltFromADCounts(measurement.Values[0]), 2);
        }

        [Fact]
        public void ARackPositionTheRackDoesNotHaveIsRefused()
        {
            Assert.Equal(Command.PARAMETERS_OUT_OF_RANGE, Run(new MoveRackCommand { RackNo = 2, theRackPosition = RackPosition_enum.mix_position }).errorcode);
        }
    }
}
