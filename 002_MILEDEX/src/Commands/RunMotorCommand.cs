/*
 * Abstract base for motor commands that hold Ramp and Speed. Each subclass copies its own fields
 * first, then calls this AssignTo.
 */
using System.Xml.Serialization;

namespace MILEDEX.Commands
{
	/// <summary>
	/// Summary description for RunMotorCommand.
	/// </summary>
	abstract public class RunMotorCommand : Command
	{
		public uint Ramp;
		public uint Speed;

		protected override void AssignTo( Command dest )
		{
			((RunMotorCommand)dest).Ramp = this.Ramp;
			((RunMotorCommand)dest).Speed = this.Speed;
			base.AssignTo( dest );
		}
	}
}
