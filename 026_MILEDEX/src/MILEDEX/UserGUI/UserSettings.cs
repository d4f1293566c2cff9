using System.Xml.Serialization;
using System.Windows.Forms;
using Core_FORSCUS;
using Common_FORSCUS;
using XE_50;
using ViewLib_FORSCUS;
using StatusBar_FORSCUS;


// Settings ********************************************************************************************

namespace MILEDEX.UserGUI
{
    public enum XMLSource {
		SDCard,
		USB,
		SMC,
		NetworkStore,
	}
	/// <summary>
	/// Same devices as XMLSource in another order: SDCard is 0 there and 1 here, so casting between
	/// the two by number mismatches.
	/// </summary>
	public enum PatientDataDeviceEnum {
		USB,
		SDCard,
		Network,
	}
	/// <summary>
	/// Monday here is 2 and Sunday 8, unlike System.DayOfWeek.
	/// </summary>
	public enum MoveCLIAAtEnum {
		Never,
		EveryDay,
		Monday,
		Tuesday,
		Wednesday,
		Thursday,
		Friday,
		Saturday,
		Sunday,
		EveryMonth,
	}
	public enum AddToLogfileEnum {
		Always,
		Never,
		RuledByCLIA,
	}
	public enum ChangeIDEnum {
		Ask,
		RuledByCLIA,
	}
	public enum TrueFalseDontCare {
		True,
		False,
		DontCare,
	}
	public enum ResetCalibrationHistoryEnum {
		Always,
		Ask,
		Never,
	}
	public enum ListboxItemFormat{
		DateIDName,
		IDNameDate,
		NameIDDate,
	}
}
