/*
 * Command carrying one fan Speed value, which AssignTo copies before the base class copies its
 * fields.
 */
using System.Xml.Serialization;

namespace MILEDEX.Commands
{
	/// <summary>
	/// Summary description for SetFanCommand.
	/// </summary>
	public class SetFanCommand : Command
	{
		public uint Speed;

		protected override void AssignTo( Command dest )
		{
			((SetFanCommand)dest).Speed = this.Speed;
			base.AssignTo( dest );
		}
	}
}
