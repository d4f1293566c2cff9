/*
 * Declares the callback signature for a control sample result tied to a rack code, carrying
 * concentration, status and raw points.
 */
using System;
using MILEDEX.SeriesBase;

namespace MILEDEX.CoreLibrary
{
    internal delegate void SendControlSampleDelegate(string rackCode, string analyte, string analyteUnit, string displayUnit, DateTime controlSampleTime, string operatorIdentity, double concentration, uint waterLevel, uint offset, uint attempt, SampleStatusCode measurementStatus, uint[] points);
}
