using MILEDEX.Common.GUI;
using System.Xml.Serialization;
using System.Windows.Forms;
using StatusBar_FORSCUS;


// Settings ********************************************************************************************

// XMLSource, MoveCLIAAtEnum, AddToLogfileEnum, ChangeIDEnum and ResetCalibrationHistoryEnum are built in 024 (MILEDEX.Common.GUI).
namespace MILEDEX.UserGUI
{
	/// <summary>
	/// Same devices as XMLSource in another order: SDCard is 0 there and 1 here, so casting between
	/// the two by number mismatches.
	/// </summary>
	public enum PatientDataDeviceEnum {
		USB,
		SDCard,
		Network,
	}
	public enum TrueFalseDontCare {
		True,
		False,
		DontCare,
	}
	public enum ListboxItemFormat{
		DateIDName,
		IDNameDate,
		NameIDDate,
	}
}
