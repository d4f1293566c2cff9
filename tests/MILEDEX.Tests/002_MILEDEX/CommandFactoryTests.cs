/*
 * Checks that CommandFactory carries commands through Serialize and DeSerialize unchanged. Each
 * command is encoded together with an item id and then decoded. RoundTrip asserts that the same id
 * and the exact command type come back before a test reads any fields.
 */
using System;
using MILEDEX.Commands;
using Xunit;

namespace MILEDEX.Tests.CommandsTests
{
    public class CommandFactoryTests
    {
        private static T RoundTrip<T>(T aCommand, int itemId = 7) where T : Command
        {
            Command decoded = CommandFactory.DeSerialize(CommandFactory.Serialize(aCommand, itemId), out int id);
            Assert.Equal(itemId, id);
            return Assert.IsType<T>(decoded);
        }

        [Fact]
        public void AMeasurementComesBackFromItsTunnelDocument()
        {
            var sent = new GetMeasurementCommand { NoOfReadings = 3, theMeasurementSource = MeasurementSource.voltage_24, errorcode = 0, MethodNo = 0x64 };
            // Only some array entries are set, so the assertions show that each index keeps its
            // own value and that the unset ones stay zero.
            sent.Values[2] = 2400000;
            sent.Times[1] = 125;
            var answer = new GetMeasurementCommand();
            // The decoded command is copied into a fresh one with Assign, so the checked fields
            // have passed through both decoding and Assign.
            answer.Assign(RoundTrip(sent));
            Assert.Equal(new uint[] { 0, 0, 2400000 }, answer.Values);
            Assert.Equal(new uint[] { 0, 125, 0 }, answer.Times);
            Assert.Equal(MeasurementSource.voltage_24, answer.theMeasurementSource);
            Assert.True(answer.success);
        }

        [Fact]
        public void EveryCommandTheCoreSendsIsKnownByName()
        {
            RoundTrip(new RunWastePumpCommandWithoutCheck { Ramp = 500 });
            // The returned command keeps its concrete type, so the nested enum field can be
            // compared directly.
            var update = RoundTrip(new UpdateStepperMotorPositionCommand { MotorPositionToChange = UpdateStepperMotorPositionCommand.MotorPosition.vialLockPosition, NewValue = 12 });
            Assert.Equal(UpdateStepperMotorPositionCommand.MotorPosition.vialLockPosition, update.MotorPositionToChange);
            Assert.Equal(Motors.VialHolderMotor, RoundTrip(new MotorSetIdleCommand { motor = Motors.VialHolderMotor }).motor);
            Assert.Equal(MovementDirection.DirectionHatchMotor, RoundTrip(new MoveCannulaRelativeCommand { direction = MovementDirection.DirectionHatchMotor, Distance = -5 }).direction);
        }

        [Fact]
        public void AVersionKeepsItsNumbers()
        {
            var sent = new GetVersionCommand();
            new ushort[] { 1, 0, 2, 0, 3, 4 }.CopyTo(sent.HardwareVersion, 0);
            // The formatted version strings are compared, so all six numbers must survive in their
            // order.
            Assert.Equal(sent.HardwareVersionString, RoundTrip(sent).HardwareVersionString);
        }
    }
}
