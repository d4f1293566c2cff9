/*
 * A ServiceComposite variant for production tests that labels its bottle info with a solution code
 * chosen from theTestComposite, and reports its position as a shallow clone of the sample
 * location.
 */
using MILEDEX.CannulaStop;
using MILEDEX.ViewLibrary.DataClasses;

namespace MILEDEX.CoreLibrary
{
    /// <summary>
    /// Extends the ServiceComposite-class to enable access to related bottle information (for dilution experiments)
    /// </summary>
    class ProductionTestComposite : ServiceComposite
    {
        #region instance variables

        internal TestComposite theTestComposite;
        internal CannulaStop.Calibrator actualCalibrator;
        internal Reagent actualReagent;

        #endregion

        #region methods overwritten from ServiceComposite

        /// <summary>
        /// Provides a BottleInfo-object with the correct data-objects
        /// </summary>
        /// <returns></returns>
        protected override AbstractBottleInfo DoCreateBottleInfo()
        {
            AbstractBottleInfo b;
            b = new BottleInfo_ProductionTestComposite();
            // Each listed composite maps to a fixed code; any other value leaves SolutionIDCode as
            // BottleInfo_ProductionTestComposite initialises it.
            switch (this.theTestComposite)
            {
                case TestComposite.testCompositeAmidoBlack: b.SolutionIDCode = "Amidoblack"; break;
                case TestComposite.testCompositeNO2: b.SolutionIDCode = "NO2"; break;
                case TestComposite.testCompositeH2O: b.SolutionIDCode = "H2O"; break;
                case TestComposite.testCompositeH2O_LimitedVolume: b.SolutionIDCode = "H2O_limited"; break;
                case TestComposite.testCompositeGlucoseReagent: b.SolutionIDCode = "GlucoseReag"; break;
                case TestComposite.testCompositeCalibrator: b.SolutionIDCode = "Calibrator"; break;
            }
            return b;
        } //DoCreateBottleInfo

        public override XYZPosition GetPosition()
        {
            // Hands out a ShallowClone of _sampleLocation rather than the field itself; the
            // meaning of the true argument is defined by ShallowClone.
            return this._sampleLocation.ShallowClone(true);
        }
        #endregion
  
    }
}
