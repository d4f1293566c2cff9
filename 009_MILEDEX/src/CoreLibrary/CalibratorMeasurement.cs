using System;
using MILEDEX.CoreLibrary;
using MILEDEX.CoreLibrary.Base;
using MILEDEX.Common.Diagnostics;
using MILEDEX.Common.Types;
using MILEDEX.ViewLibrary.Enumerations;
using cfg;

namespace MILEDEX.CoreLibrary
{
    /// <summary>
    /// The valid flag is passed next to the calibration outcome, so handlers receive both.
    /// </summary>
    internal delegate void SendCalibrationDelegate(string analyte, string displayUnit, DateTime calibrationTime, string operatorIdentity, double calibrationFactor, bool valid, string linearityInterval, CalibrationOutcome calibrationOutcome, string LotNumber);
}
