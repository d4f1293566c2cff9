/*
 * Abstract base that gives status run information a Message string, which starts empty and which
 * the feedback subclasses set from their constructor argument.
 */
using System;

namespace MILEDEX.RunInformation
{
    public abstract class SimpleStatusInformationRI : StatusInformationRI
    {
        #region Constructors

        protected SimpleStatusInformationRI()
        {
            // Do Nothing
        }
        #endregion
        #region Public fields

        public String Message = "";
        #endregion
    };
}
