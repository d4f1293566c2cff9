/*
 * Carries the timeout, speed, ramp and tilt count for a reagent mix, defaulting to 5000, 600,
 * 10000 and 10 when not set.
 */
using System;

namespace MILEDEX.Commands
{
	/// <summary>
	/// Summary description for MixReagentCommand.
	/// </summary>
	/// 
	public class MixReagentCommand : Command
    {
		#region Constructor
		public MixReagentCommand()
		{}
		#endregion

		#region Command overrides

		protected override void AssignTo(Command dest)
		{
			((MixReagentCommand)dest).Timeout = this.Timeout;
			((MixReagentCommand)dest).Speed = this.Speed;
			((MixReagentCommand)dest).Tilts = this.Tilts;
			((MixReagentCommand)dest).Ramp = this.Ramp;

			base.AssignTo (dest);
        }
		#endregion

		public UInt32 Timeout = 5000;
		public UInt32 Speed = 600;
		public UInt32 Ramp = 10000;
		public UInt32 Tilts = 10;

    }
}
