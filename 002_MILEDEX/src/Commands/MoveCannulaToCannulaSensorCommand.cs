/*
 * Cannula move toward the cannula sensor. Its Distance is unsigned, so unlike the relative move it
 * cannot carry a sign.
 */
using System;
using System.Xml.Serialization;

namespace MILEDEX.Commands
{
	/// <summary>
	/// Summary description for MoveCannulaToCannulaSensorCommand.
	/// </summary>
	public class MoveCannulaToCannulaSensorCommand : MoveCannulaCommand
	{
		public UInt32 Distance;

		protected override void AssignTo( Command dest )
		{
			((MoveCannulaToCannulaSensorCommand)dest).Distance = this.Distance;
			base.AssignTo( dest );
		}
	}
}
