/*
 * Enumerates the print sources, from psNone through psServiceLog, as internal values.
 */
namespace MILEDEX.UserGUI
{
	internal enum enumPrintSource {psNone,psRennodexParameters,psAllPatientData,psPatientData,psSensorTest, psCalibrationFactors, psReports, psAllReports, psStatusMessages,psServiceLog};
}
