/*
 * Carries a 32-bit status pattern and a reagent set number as the command's result; both are
 * copied by AssignTo and sent as plain uint fields.
 */
using System;

namespace MILEDEX.Commands
{
	/// <summary>
	/// Summary description for GetVialStatusCommand.
	/// </summary>
	/// 
	public class GetVialStatusCommand : Command
    {
		#region Constructor
		public GetVialStatusCommand()
		{}
		#endregion

		#region Command overrides

		protected override void AssignTo(Command dest)
		{
			((GetVialStatusCommand)dest).StatusPattern = this.StatusPattern;
			((GetVialStatusCommand)dest).ReagentSet = this.ReagentSet;
			base.AssignTo (dest);
		}
		#endregion

		public UInt32 StatusPattern;
		public UInt32 ReagentSet;

    }
}
