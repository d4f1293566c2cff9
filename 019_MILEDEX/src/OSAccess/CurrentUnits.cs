/*
 * Default units for each analyte. Glucose starts in mg/dL, while the others use molar units.
 */
namespace MILEDEX.OSAccess
{
    public class CurrentUnits
    {
        public string GlucoseUnit = "mg/dL";
        public string LactateUnit = "mmol/L";
        public string PyruvateUnit = "mmol/L";
        public string GlycerolUnit = "mmol/L";
        public string GlutamateUnit = "µmol/L";
    }
}
