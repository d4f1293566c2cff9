/*
 * Motor command that adds a chosen Motors member to the inherited Ramp and Speed. AssignTo copies
 * that member before running the base chain, and DecodeSpecial turns its text into the enum.
 */
using System;
using System.Xml.Serialization;

namespace MILEDEX.Commands
{
	/// <summary>
	/// Summary description for MotorSetIdleCommand.
	/// </summary>
	public class MotorSetIdleCommand : RunMotorCommand
	{
		public Motors motor;
		
		protected override void AssignTo( Command dest )
		{
			((MotorSetIdleCommand)dest).motor = this.motor;
			
			base.AssignTo( dest );
		}

		internal override void DecodeSpecial( String fieldName, String theValue )
		{
			if( fieldName == "motor" )
			{
				this.motor = MotorDecoder.DecodeMotor( theValue );
			}
			else
			{
				base.DecodeSpecial( fieldName, theValue );
			}
		}
	}
}
