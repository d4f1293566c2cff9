/*
 * Declares three callback signatures for a patient admission: a new event with its text, an event
 * changed from old to new text, and a new admission.
 */
using System;
using MILEDEX.Data;

namespace MILEDEX.CoreLibrary
{
    internal delegate void SendEventDelegate(MILEDEX.Data.Patient pat, MILEDEX.Data.PatientAdmission patAdm, DateTime eventTime, string eventText);
    internal delegate void SendEventModifyDelegate(MILEDEX.Data.Patient pat, MILEDEX.Data.PatientAdmission patAdm, DateTime eventTime, string eventTextOld, string eventTextNew);
    internal delegate void SendNewAdmissionDelegate(MILEDEX.Data.Patient pat, MILEDEX.Data.PatientAdmission patAdm);
}
