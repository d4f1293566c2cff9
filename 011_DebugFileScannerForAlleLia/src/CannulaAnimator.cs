/*
 * Maps raw Z and X motor positions onto named cannula stations, and moves two PowerPacks LineShape
 * objects to matching pixel coordinates on a form. GetPosZ and GetPosX turn a position into a PosZ
 * or PosX value by comparing it with fixed step constants inside a tolerance window. The two
 * MoveToReagent overloads take those values and rewrite the line endpoints. Both shapes must be
 * assigned through their properties before either MoveToReagent call, because each call writes to
 * the cannula line and then makes the PEEK line's free end follow it.
 */
using Microsoft.VisualBasic.PowerPacks;
using System.Windows.Forms;

namespace DebugFileScannerForAlleLia {
    class CannulaAnimator {
        /// <summary>
        /// Pixel spacing between adjacent reagent slots in the drawing; the GUI X positions below
        /// are multiples of it from GlucoseX.
        /// </summary>
        private const int distance = 50;

        public enum PosX { Home, GLU, LAC, PYR, GLY, GLT, CAL, LOW, ELE, WB, Unknown};
        public enum PosZ { Home, Sensor, Down, Unknown };

        // PosX
        public static uint PosXHome = 1030669u;
        public static uint PosXGLU = 1475840u;
        public static uint PosXLAC = 1417472u;
        public static uint PosXPYR = 1369104u;
        public static uint PosXGLY = 1300736u;
        public static uint PosXGLT = 1242368u;
        public static uint PosXCal = 1184000u;
        public static uint PosXLOW = 1117440u;
        public static uint PosXELE = 1059072u;
        public static uint PosXWB = 1002323u;
        // PosZ
        public static uint PosZHome = 1011256u;
        public static uint PosZSensor = 1041963u;
        public static uint PosZDown = 1248499u;

        public uint currentZ;
        public uint currentX;

        // GUI positions
        public static int GlucoseX = 168;
        public static int LactateX = GlucoseX + distance;
        public static int PyruvateX = GlucoseX + 2 * distance;
        public static int GlycerolX = GlucoseX + 3 * distance;
        public static int GlutamateX = GlucoseX + 4 * distance;
        public static int CalibratorX = GlucoseX + 5 * distance;
        public static int ACLowX = GlucoseX + 6 * distance;
        public static int ACElevatedX = GlucoseX + 7 * distance;
        /// <summary>
        /// HomeX works out to 543 pixels, 25 past ACElevatedX (518) and 25 short of WashBinX (568),
        /// so the home spot is drawn between those two slots.
        /// </summary>
        public static int HomeX = GlucoseX + 7 * distance + 25;
        public static int WashBinX = GlucoseX + 8 * distance;
        /// <summary>
        /// Y values for the cannula's lower end: 430 when raised and 460 in the Down position.
        /// </summary>
        public static int upYPos = 430;
        public static int downYPos = 460;

        private LineShape _thePEEK;
        public LineShape thePEEK
        {
            // Null is ignored, so a shape that has been assigned cannot be cleared through this
            // setter.
            set { if (value != null) { _thePEEK = value; } }
            get { return _thePEEK; }
        }
        private LineShape _theCannulaShape;

        /// <summary>
        /// Tolerance windows: a position counts as a station only if it lies strictly within this
        /// many steps of that station's constant.
        /// </summary>
        private const uint deviationZ = 50000;
        private const uint deviationX = 20000;

        public LineShape theCannulaShape
        {
            set { if (value != null) { _theCannulaShape = value; } }
            get { return _theCannulaShape; }
        }

        /// <summary>
        /// Picks whichever of the three Z constants is nearest, then accepts it only if that
        /// distance is under deviationZ; otherwise returns Unknown. Example: 1051963 is 40707 from
        /// Home, 10000 from Sensor and 196536 from Down, so Sensor is nearest, and because 10000
        /// &lt; 50000 the method returns Sensor.
        /// </summary>
        public PosZ GetPosZ(uint position) {
            // Positions are cast to int before subtracting so the difference can go negative; a
            // uint subtraction would wrap around instead.
            uint distHome = (uint)System.Math.Abs((int)position - (int)PosZHome);
            uint distDown = (uint)System.Math.Abs((int)position - (int)PosZDown);
            uint distSensor = (uint)System.Math.Abs((int)position - (int)PosZSensor);
            if (distHome < distDown) {
                if (distHome < distSensor) {
                    if (distHome < deviationZ) {
                        return PosZ.Home;
                    }
                }
                else if (distSensor < deviationZ) {
                    return PosZ.Sensor;
                }
            }
            else if (distSensor < distDown) {
                if (distSensor < deviationZ) {
                    return PosZ.Sensor;
                }
            }
            else if (distDown < deviationZ) {
                return PosZ.Down;
            }
            return PosZ.Unknown;
        }
        /// <summary>
        /// Tests each station in a fixed order and returns the first whose window contains the
        /// position, which is not always the nearest one. Neighbouring windows overlap when their
        /// constants are under 40000 apart. For example, 1016500 lies 14177 from PosXWB and 14169
        /// from PosXHome, yet it returns WB because WB is tested first.
        /// </summary>
        public PosX GetPosX(int position) {
            if (System.Math.Abs(position - PosXWB) < deviationX) { 
                return PosX.WB;
            }
            if (System.Math.Abs(position - PosXHome) < deviationX) {
                return PosX.Home;
            }
            if (System.Math.Abs(position - PosXGLU) < deviationX) {
                return PosX.GLU;
            }
            if (System.Math.Abs(position - PosXLAC) < deviationX) {
                return PosX.LAC;
            }
            if (System.Math.Abs(position - PosXPYR) < deviationX) {
                return PosX.PYR;
            }
            if (System.Math.Abs(position - PosXGLY) < deviationX) {
               return PosX.GLY;
            }
            if (System.Math.Abs(position - PosXGLT) < deviationX) {
                return PosX.GLT;
            }
            if (System.Math.Abs(position - PosXCal) < deviationX) {
                return PosX.CAL;
            }
            if (System.Math.Abs(position - PosXLOW) < deviationX) {
                return PosX.LOW;
            }
            if (System.Math.Abs(position - PosXELE) < deviationX) {
                return PosX.ELE;
            }
            return PosX.Unknown;
        }
        /// <summary>
        /// Sets the cannula line to a 30-pixel vertical segment: Home spans 400-430, Sensor
        /// 415-445, and Down or Unknown 430-460, so an unrecognised height is drawn as lowered.
        /// </summary>
        public void MoveToReagent(PosZ posZ)        {
            switch (posZ) {
                case PosZ.Sensor:
                    theCannulaShape.Y2 = upYPos + 15;
                    theCannulaShape.Y1 = upYPos - 15;
                    break;
                case PosZ.Home:
                    theCannulaShape.Y2 = upYPos;
                    theCannulaShape.Y1 = upYPos - 30;
                    break;
                case PosZ.Unknown:
                case PosZ.Down:
                    theCannulaShape.Y2 = downYPos;
                    theCannulaShape.Y1 = downYPos - 30;
                    break;
            }
            // The PEEK line's end is pinned to the cannula's top so the tubing stays attached to
            // it after the move.
            thePEEK.Y2 = theCannulaShape.Y1;
        }
        /// <summary>
        /// Only X1 is chosen per station; X2 is copied from it so the cannula stays vertical.
        /// PosX.Unknown has no case, so X1 keeps its previous value and the shapes stay where they
        /// were.
        /// </summary>
        public void MoveToReagent(PosX posX)
        {
            switch (posX) {
                case PosX.GLU:
                    theCannulaShape.X1 = GlucoseX;
                    break;
                case PosX.LAC:
                    theCannulaShape.X1 = LactateX;
                    break;
                case PosX.PYR:
                    theCannulaShape.X1 = PyruvateX;
                    break;
                case PosX.GLY:
                    theCannulaShape.X1 = GlycerolX;
                    break;
                case PosX.GLT:
                    theCannulaShape.X1 = GlutamateX;
                    break;
                case PosX.CAL:
                    theCannulaShape.X1 = CalibratorX;
                    break;
                case PosX.LOW:
                    theCannulaShape.X1 = ACLowX;
                    break;
                case PosX.ELE:
                    theCannulaShape.X1 = ACElevatedX;
                    break;
                case PosX.WB:
                    theCannulaShape.X1 = WashBinX;
                    break;
                case PosX.Home:
                    theCannulaShape.X1 = HomeX;
                    break;
            }
            theCannulaShape.X2 = theCannulaShape.X1;
            thePEEK.X2 = theCannulaShape.X1;
        }
    }
}
