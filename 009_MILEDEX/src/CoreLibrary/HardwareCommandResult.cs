namespace MILEDEX.CoreLibrary
{
	/// <summary>
	/// This enumeration describes all different results, possible to return to users when
	/// sending a command to hardware through the HardwareLayer class. 
	/// </summary>
	internal enum HardwareCommandResult
	{
		/// <summary> All_OK means that command was received by the hw, sent back to PC and
		/// the command answer was received by PC without any errors.</summary>
		All_OK = 0,
		/// <summary> recovered_but_OK means that an errors occured the first two times,
		/// but command was finally executed properly by HW on the third attempt.</summary>
		recovered_but_OK = 1
	}

	/// <summary>
	/// Error codes of the board that the core tells apart: the waste (return) pump reports 83 when
	/// the wash bin did not empty in time (015 RENNODEX_API.RunWastePump).
	/// </summary>
	internal enum HardwareOutErrors
	{
		RETURN_PUMP_TIMEOUT = 83
	}
}
