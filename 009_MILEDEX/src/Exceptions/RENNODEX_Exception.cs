/*
 * Exception hierarchy rooted at an ApplicationException that carries a debug string. One branch
 * adds an analyte code, and the other adds a method number and error code. The three
 * HardwareException subclasses fix both numbers to 0, so handlers tell them apart by type alone.
 */
using System;

namespace MILEDEX.Exceptions
{
	public class RennodexException: ApplicationException
	{
		public RennodexException(string debugString): base(debugString)
		{
		}
	}
	

	public class NoReagentException: RennodexException
	{
		public string AnalyteCode = "";

		public NoReagentException(string debugString, string analyteCode):base(debugString)
		{
			this.AnalyteCode = analyteCode;
		}
	}
	
	public class HardwareException: RennodexException
	{
		/// <summary>
		/// The constructor always overwrites these 999999 initial values.
		/// </summary>
		public uint MethodNo = 999999;
		public uint ErrorCode = 999999;

		public HardwareException(string debugString, uint methodNo, uint errCode):base(debugString)
		{
			MethodNo = methodNo;
			ErrorCode = errCode;
		}
	}
	
	public class ProcessException: HardwareException
	{
		public ProcessException(string debugString):base(debugString, 0, 0)
		{
		}
	}

	public class AirGapIssueException: HardwareException
    {
        public AirGapIssueException(string debugString) : base(debugString, 0, 0)
		{
		}
	}

    public class UserInteractionNeededErrorException: HardwareException
	{
		public UserInteractionNeededErrorException(string debugString):base(debugString, 0, 0)
		{
		}
	}
}
