/*
 * Carries repeatability values for a production test; Values starts null, so a caller must assign
 * a list before anyone reads it.
 */
using System.Collections.Generic;

namespace MILEDEX.RunInformation
{
    public class RepeatabilityValuesRI : ProductionTestRI
    {
        #region Constructors

        public RepeatabilityValuesRI()
        {
            // Do Nothing
        }
        #endregion
        #region Public  properties

        public List<double> Values;
        #endregion
    };
}
