/*
 * Declares the callback signature that hands over one automatic control sample result, with its
 * raw points, status, calibrator type and lot number.
 */
using System;
using MILEDEX.SeriesBase;

namespace MILEDEX.CoreLibrary
{
    internal delegate void SendAutoControlSampleDelegate(string analyte, string analyteUnit, string displayUnit, DateTime controlSampleTime, string operatorIdentity, double concentration, uint waterLevel, uint offset, uint attempt, SampleStatusCode measurementStatus, uint[] points, CalibratorType theCalibratorType, MILEDEX.ViewLibrary.Enumerations.AutoControlResultEnum autoControlResult, string LotNumber);
}
