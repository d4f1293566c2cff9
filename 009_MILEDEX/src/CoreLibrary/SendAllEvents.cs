using MILEDEX.Data;

namespace MILEDEX.CoreLibrary
{
	// Declare delegate for SendAllEvents
	internal delegate void SendAllEventsDelegate(Patient pat, PatientAdmission patAdm, string totalText);
}
