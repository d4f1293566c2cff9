/*
 * Abstract base for cannula moves. It adds a MovementDirection to the motor's Ramp and Speed, so
 * the relative and to-sensor moves share its copying and decoding.
 */
using System;
using System.Xml.Serialization;

namespace MILEDEX.Commands
{
	/// <summary>
	/// Summary description for MoveCannulaCommand.
	/// </summary>
	public abstract class MoveCannulaCommand: RunMotorCommand
	{
		public MovementDirection direction;

		protected override void AssignTo( Command dest )
		{
			((MoveCannulaCommand)dest).direction = this.direction;
			base.AssignTo( dest );
		}

		internal override void DecodeSpecial( String fieldName, String theValue )
		{
			if( fieldName == "direction" )
			{
				// Only exact, case-sensitive names are accepted; any other text makes the decoder
				// throw ApplicationException.
				this.direction = MovementDirectionDecoder.DecodeMovementDirection( theValue );
			}
			else
			{
				base.DecodeSpecial( fieldName, theValue );
			}
		}
	}
}
