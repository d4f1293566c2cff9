/*
 * Command carrying one wash-valve flag, loadingWashSyringe. AssignTo copies the flag and then
 * hands over to the base class.
 */
using System.Xml.Serialization;

namespace MILEDEX.Commands
{
	/// <summary>
	/// Summary description for SetWashValveCommand.
	/// </summary>
	public class SetWashValveCommand : Command
	{
		public bool loadingWashSyringe;

		protected override void AssignTo( Command dest )
		{
			((SetWashValveCommand)dest).loadingWashSyringe = this.loadingWashSyringe;
			base.AssignTo( dest );
		}
	}
}
