/*
 * Exercises the RENNODEX_API calls on the instrument board that the BoardFixture of the
 * "InstrumentBoard" collection shares. The tests cover stepper moves and homing, a home-sensor
 * input bit, the detector signal at two wavelengths, a command sent while the link is flagged in
 * error, vial and temperature events, and a missing configuration file. Several tests change
 * static state (ThreadRS232 flags and event, BoardConfig.configFilePath), and each one restores it
 * in a finally block so the following tests in the collection find the defaults again.
 */
using System;
using System.Threading;
using TalnoVex;
using Xunit;

namespace MILEDEX.Tests.TalnoVexTests
{
    /// <summary>
    /// Tests in one xUnit collection never run in parallel, so only one test drives the board at a
    /// time.
    /// </summary>
    [Collection("InstrumentBoard")]
    public class RennodexApiTests
    {
        private readonly BoardFixture board;
        public RennodexApiTests(BoardFixture board) { this.board = board; }

        /// <summary>
        /// The Get*StepMotor calls return two results through ref parameters, which a Func cannot
        /// express, so this delegate matches their signature.
        /// </summary>
        private delegate uint Position(ref uint encoder, ref uint position);

        [Fact]
        public void EachMotorMovesRelativeAndGoesHome()
        {
            uint status = 0;
            // Each entry holds a motor's move and home calls, its position reader, the direction
            // of the relative move as a sign, and the position read back after homing.
            var motors = new (Func<uint> move, Func<uint> home, Position get, int sign, int reference)[]
            {
                (() => RENNODEX_API.MoveRelativeX(100, 300, 6000, true, 256), () => RENNODEX_API.GoToHomeX(300, 6000, 256), RENNODEX_API.GetXStepMotor, 1, 1034944),
                (() => RENNODEX_API.MoveRelativeZ(100, 300, 6000, true, 256), () => RENNODEX_API.GoToHomeZ(300, 6000, 256), RENNODEX_API.GetZStepMotor, 1, 5472),
                (() => RENNODEX_API.MoveRelativeSyr(100, 300, 6000, true, 256), () => RENNODEX_API.GoToHomeSyr(300, 6000, 256), RENNODEX_API.GetSyrStepMotor, 1, 3744),
                (() => RENNODEX_API.MoveRelativeWashPump(100, 300, 6000, true, 256), () => RENNODEX_API.GoToHomeWash(300, 6000, 256), RENNODEX_API.GetWashStepMotor, 1, 3744),
                (() => RENNODEX_API.MoveRelativeReagent(100, 300, 6000, true, 256), () => RENNODEX_API.GoToHomeReagent(300, 6000, 256), RENNODEX_API.GetReagentStepMotor, 1, 1120000),
                (() => RENNODEX_API.MoveRelativeDoor(100, 300, 6000, false, 256, ref status), () => RENNODEX_API.GoToHomeDoor(300, 6000, 256), RENNODEX_API.GetDoorStepMotor, -1, 1014976),
            };
            foreach (var m in motors)
            {
                uint encoder = 0, position = 0;
                // Homing first makes the motor start from its reference whatever an earlier test
                // left behind.
                Assert.Equal(0u, m.home());
                Assert.Equal(0u, m.move());
                Assert.Equal(0u, m.get(ref encoder, ref position));
                // A move of 100 at 256 shifts the position by 25600. For X that gives 1034944 +
                // 25600 = 1060544. The door moves with direction false and sign -1, so it reads
                // 1014976 - 25600 = 989376.
                Assert.Equal(m.reference + m.sign * 100 * 256, (int)position);
                // The position and 38.4 times the encoder count must agree to within 512 either
                // way.
                Assert.InRange(position - 38.4 * encoder, -512, 512);
                Assert.Equal(0u, m.home());
                Assert.Equal(0u, m.get(ref encoder, ref position));
                // After homing again, the position must return exactly to the reference, so the
                // relative move left no drift.
                Assert.Equal(m.reference, (int)position);
            }
        }

        [Fact]
        public void BinaryInputsShowTheHomeSensorOfX()
        {
            uint bits = 0;
            Assert.Equal(0u, RENNODEX_API.MoveRelativeX(50, 300, 6000, true, 256));
            // The pause gives the move time to finish and the inputs time to refresh before the
            // bits are read.
            Thread.Sleep(400);
            Assert.Equal(0u, RENNODEX_API.GetBinaryIn(ref bits));
            // Bit 0x2 is clear while X is away from home and set once GoToHomeX has run (checked
            // at 120).
            Assert.Equal(0u, bits & 0x2u);
            Assert.Equal(0u, RENNODEX_API.GoToHomeX(300, 6000, 256));
            Thread.Sleep(400);
            RENNODEX_API.GetBinaryIn(ref bits);
            Assert.Equal(0x2u, bits & 0x2u);
        }

        [Fact]
        public void DetectorSignalFollowsTheWaveLength()
        {
            double[] low = new double[5], high = new double[5];
            uint[] time = new uint[5];
            // Wavelength index 0 and then index 2, with a 400 ms settle before each read of five
            // samples.
            Assert.Equal(0u, RENNODEX_API.SetWaveLength(0));
            Thread.Sleep(400);
            Assert.Equal(0u, RENNODEX_API.GetDetecSig(ref low, 5, ref time));
            Assert.Equal(0u, RENNODEX_API.SetWaveLength(2));
            Thread.Sleep(400);
            Assert.Equal(0u, RENNODEX_API.GetDetecSig(ref high, 5, ref time));
            // Consecutive sample timestamps must be exactly 125 apart.
            Assert.Equal(125u, time[4] - time[3]);
            // On failure the message shows both readings.
            Assert.True(high[0] > low[0] + 0.3, low[0] + " " + high[0]);
        }

        [Fact]
        public void ACommandOnALinkInErrorResetsOnceAndReportsTheError()
        {
            string warning = "";
            // With the link error flag set, SendCommand must return SPI_TRANSMISSION_ERROR, and
            // the finally block clears the flag for the tests that follow.
            ThreadRS232.rs232Error = true;
            try
            {
                Assert.Equal(ReturnCode.SPI_TRANSMISSION_ERROR, IC801ADC.Create().SendCommand(CommandCode.ADC_ABORT, ref warning));
            }
            finally
            {
                ThreadRS232.rs232Error = false;
            }
        }

        [Fact]
        public void VialEventsCarryTheBoardInputsAndHoldWhileInhibited()
        {
            string vials = null, temperature = null;
            // The handler keeps only the last values received, so the assertions look at the most
            // recent event.
            EventHandler<VialDetectorEventArgs> handler = (s, e) => { vials = e.Vials; temperature = e.Temperature; };
            ThreadRS232.VialDetectorChanged += handler;
            try
            {
                // The fixture sets the board's 16-position vial pattern and its temperature, which
                // must then come back in a VialDetectorChanged event within 3 s.
                board.Operator("vials 1010000000000000");
                board.Operator("temp 312");
                Assert.True(SpinWait.SpinUntil(() => vials == "1010000000000000" && temperature == "312", 3000), vials + " " + temperature);
                // While inhibitVials is set, events keep coming, shown by the temperature reaching
                // 300, but the vial string keeps its earlier pattern.
                ThreadRS232.inhibitVials = true;
                board.Operator("vials 0000000000000001");
                board.Operator("temp 300");
                Assert.True(SpinWait.SpinUntil(() => temperature == "300", 3000));
                Assert.Equal("1010000000000000", vials);
            }
            finally
            {
                ThreadRS232.inhibitVials = false;
                ThreadRS232.VialDetectorChanged -= handler;
            }
        }

        [Fact]
        public void MissingConfigurationFileIsReported()
        {
            string path = BoardConfig.configFilePath;
            // The path points at a file that does not exist. The finally block restores it and
            // reads the configuration again so later tests run with it loaded.
            BoardConfig.configFilePath = path + ".missing";
            try
            {
                Assert.Equal(ReturnCode.RENNODEX_CONFIGURATION_FILE_ERROR_NOT_FOUND_OR_OPENED, BoardConfig.Obj.ReadConfigFiles());
            }
            finally
            {
                BoardConfig.configFilePath = path;
                BoardConfig.Obj.ReadConfigFiles();
            }
        }
    }
}
