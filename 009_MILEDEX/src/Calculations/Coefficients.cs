/*
 * Holds four named double coefficients, A to D, behind plain properties. Clear sets all four to
 * zero, and CopyTo writes all four into an existing instance rather than creating a new one.
 */
using MILEDEX.CoreLibrary;

using MILEDEX.Chemistry;
using MILEDEX.CannulaStop;





namespace MILEDEX.Calculations
{
    public class Coefficients
    {
        private double _b;
        private double _a;
        private double _c;
        private double _d;

        public Coefficients(double aA, double aB, double aC, double aD)
        {
            A = aA;
            B = aB;
            C = aC;
            D = aD;
        }

        public void Clear()
        {
            A = 0;
            B = 0;
            C = 0;
            D = 0;
        }

        public void CopyTo(Coefficients target)
        {
            // Writes into the caller's object, so the target must already exist. A null target
            // throws on the first assignment.
            target.A = A;
            target.B = B;
            target.C = C;
            target.D = D;
        }

        public double B
        {
            get { return _b; }
            set { _b = value; }
        }

        public double A
        {
            get { return _a; }
            set { _a = value; }
        }

        public double C
        {
            get { return _c; }
            set { _c = value; }
        }

        public double D
        {
            get { return _d; }
            set { _d = value; }
        }
    }
}
