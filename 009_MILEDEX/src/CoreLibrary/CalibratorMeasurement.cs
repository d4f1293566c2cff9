/*
 * Declares the callback signature that delivers one calibration result: factor, validity flag,
 * linearity interval text, outcome and lot number.
 */
using System;
using MILEDEX.CoreLibrary;
using MILEDEX.ViewLibrary.Enumerations;

namespace MILEDEX.CoreLibrary
{
    internal delegate void SendCalibrationDelegate(string analyte, string displayUnit, DateTime calibrationTime, string operatorIdentity, double calibrationFactor, bool valid, string linearityInterval, CalibrationOutcome calibrationOutcome, string LotNumber);
}
