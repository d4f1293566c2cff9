/*
 * Checks control results for one control level against per-analyte Min and Max bounds. Analytes
 * are chosen by bit flags: 1 glucose, 2 lactate, 4 pyruvate, 8 glycerol, 16 glutamate. ControlOK
 * tests one supplied concentration, while ControlsOK tests the stored Last value of every flagged
 * analyte. Both pass everything while ActivateControlsCheck is false.
 */
namespace MILEDEX.OSAccess
{
    public class Level
    {
        /// <summary>
        /// When false, both ControlOK and ControlsOK return true without reading any bounds.
        /// </summary>
        public bool ActivateControlsCheck;
        public Analytes Min;
        public Analytes Max;
        public Analytes Last;

        /// <summary>
        /// The names become "GlucoseMin", "GlucoseMax" and "LastGlucose", keeping the three sets
        /// apart.
        /// </summary>
        public Level()
        {
            Min = new Analytes("Min");
            Max = new Analytes("Max");
            Last = new Analytes();
            Last.AddPrefix("Last");
        }

        /// <summary>
        /// The range is inclusive at both ends. With Min 4.0 and Max 6.0, both 4.0 and 6.0 pass and
        /// 6.01 fails. If both bounds are still double.MinValue, only double.MinValue itself
        /// passes.
        /// </summary>
        public bool GlucoseControlStatusOK(double aValue)
        {
            return (aValue <= Max.Glucose.Value && aValue >= Min.Glucose.Value);
        }

        public bool LactateControlStatusOK(double aValue)
        {
            return (aValue <= Max.Lactate.Value && aValue >= Min.Lactate.Value);
        }

        public bool PyruvateControlStatusOK(double aValue)
        {
            return (aValue <= Max.Pyruvate.Value && aValue >= Min.Pyruvate.Value);
        }

        public bool GlycerolControlStatusOK(double aValue)
        {
            return (aValue <= Max.Glycerol.Value && aValue >= Min.Glycerol.Value);
        }

        public bool GlutamateControlStatusOK(double aValue)
        {
            return (aValue <= Max.Glutamate.Value && aValue >= Min.Glutamate.Value);
        }

        /// <summary>
        /// Analyte must be exactly one flag. A combined mask such as 3, or any other value, falls
        /// to default and fails while checking is on.
        /// </summary>
        public bool ControlOK(int Analyte, double Concentration)
        {
            if (ActivateControlsCheck)
            {
                switch (Analyte)
                {
                    case 1:
                        return GlucoseControlStatusOK(Concentration);
                    case 2:
                        return LactateControlStatusOK(Concentration);
                    case 4:
                        return PyruvateControlStatusOK(Concentration);
                    case 8:
                        return GlycerolControlStatusOK(Concentration);
                    case 16:
                        return GlutamateControlStatusOK(Concentration);
                    default:
                        return false;
                }
            }
            else
                return true;
        }

        /// <summary>
        /// Each set bit is checked in turn and the first failure returns false. For example, 5
        /// checks glucose and pyruvate. A mask of 0, or bits above 16, checks nothing and passes.
        /// An unset Last value of double.MinValue fails unless Min and Max are also unset.
        /// </summary>
        public bool ControlsOK(int AnalytesCombination)
        {
            if (ActivateControlsCheck)
            {
                if ((AnalytesCombination & 1) == 1)
                {
                    if (!GlucoseControlStatusOK(Last.Glucose.Value))
                        return false;
                }

                if ((AnalytesCombination & 2) == 2)
                {
                    if (!LactateControlStatusOK(Last.Lactate.Value))
                        return false;
                }

                if ((AnalytesCombination & 4) == 4)
                {
                    if (!PyruvateControlStatusOK(Last.Pyruvate.Value))
                        return false;
                }

                if ((AnalytesCombination & 8) == 8)
                {
                    if (!GlycerolControlStatusOK(Last.Glycerol.Value))
                        return false;
                }

                if ((AnalytesCombination & 16) == 16)
                {
                    if (!GlutamateControlStatusOK(Last.Glutamate.Value))
                        return false;
                }
            }
            return true;
        }
    }
}
