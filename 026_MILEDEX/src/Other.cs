

/// <summary>
/// Values are explicit, so reordering keeps each number; a new member needs an unused one.
/// </summary>
public enum SIPforEnum {
	Scaling         =  0,  //  00  // Scaling only
	ControlQuestion =  1,  //  01  // ''Sample is streamed?''
	ReagCassCode    =  2,  //  02  // ScanningCode for Cass/ReagBoat
	Network		    =  3,  //  03  // loads parameters and database info from network
	Events		    =  4,  //  04  // Edit Events
	CatheterfromPatient =  5,  //  05  // CatheterID for Samples from Patients
	Catheter	    =  6,  //  06  // CatheterID of current catheter
	VialID		    =  7,  //  07  // VialID for Samples from Patients
	VialIDbatch	    =  8,  //  08  // ReagentID in Batch form in process
	Patient         =  9,  //  09
};

/// <summary>
/// IsAnalying is 0, so an unset field reads as analysing, not DontCare.
/// </summary>
internal enum AnalysingVial {
    IsAnalying,           
    IsReady,               
    DontCare,
    NoVial,
};

public enum CLIAControls {
    AutoControls, 
    Microvials,
};

/// <summary>
/// Unknown is 0, so an unset field starts as Unknown.
/// </summary>
public enum CLIAIsActive {
         Unknown,
         Yes, 
         No,
};         

public enum NormalIntervalComparisonEnum {   // defines how the actual point relais to the normal limits
    PointIsWithinNormalInterval, 
    PointIsBelowNormalInterval,  
    PointIsAboveNormalInterval,  
}

/// <summary>
/// Events sent to the remote data client with SendEventsToRemote (FormTransportMode); the number
/// goes on as the send's timeout, 0 being "don't wait".
/// </summary>
internal enum RemoteEventID {
    reID_CultureFinished,
}
