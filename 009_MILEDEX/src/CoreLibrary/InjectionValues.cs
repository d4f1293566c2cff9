using System;

namespace MILEDEX.CoreLibrary
{
    /// <summary>
    /// Used to save all glucose injection related values.
    /// </summary>
    class InjectionValues
    {
        /// <summary>
        /// No length or order is fixed here.
        /// </summary>
        internal Double[] Values;
    }

}
