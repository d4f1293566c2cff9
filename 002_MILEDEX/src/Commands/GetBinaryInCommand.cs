/*
 * Carries a single 32-bit input pattern as the command's result, copied by AssignTo and sent by
 * CommandFactory as a plain number.
 */
using System;

namespace MILEDEX.Commands
{
	/// <summary>
	/// This command will return status for adaptor chassis sensors
	/// </summary>
	/// 
	public class GetBinaryInCommand : Command
    {
		#region Constructor
		public GetBinaryInCommand()
		{}
		#endregion

		#region Command overrides


		protected override void AssignTo(Command dest)
		{
			((GetBinaryInCommand)dest).ValuePattern = this.ValuePattern;
			base.AssignTo (dest);
		}


		#endregion

		public UInt32 ValuePattern;
	}
}
