/*
 * Declares the callback signature for one patient measurement, carrying admission, vial, catheter
 * location, concentration, status, hidden flag and raw samples.
 */
using System;
using MILEDEX.SeriesBase;

namespace MILEDEX.CoreLibrary
{
    internal delegate void SendMDMeasurementDelegate(MILEDEX.Data.Patient pat, MILEDEX.Data.PatientAdmission patAdm, string analyte, string analyteUnit, string displayUnit, string catheterLocation, DateTime measurementTime, uint attempt, bool hidden, string vialID, int vialNr, string operatorIdentity, double theConcentration, SampleStatusCode measurementStatus, uint waterValue, uint offset, uint[] theSamples);
}
