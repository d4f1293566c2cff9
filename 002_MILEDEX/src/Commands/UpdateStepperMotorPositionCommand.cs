/*
 * Command that sets a new value for one stored stepper-motor position, named by
 * MotorPositionToChange. The nested enum lists the positions, with unknown as the default.
 */
using System;

namespace MILEDEX.Commands
{
	/// <summary>
	/// Description of Slave to ManagedService Command
	/// </summary>
	public class UpdateStepperMotorPositionCommand : Command
	{
		public enum MotorPosition
		{
			unknown                   = 0,
			reagentMixPosition        = 1,
			reagentAnalysisPosition   = 2,
			reagentLoadPosition       = 3,
			vialAnalysisPosition      = 4,
			vialLoadPosition          = 5,
			vialLockPosition          = 6
		}
		public MotorPosition MotorPositionToChange;
		public UInt32 NewValue;
		
		protected override void AssignTo( Command dest )
		{
			((UpdateStepperMotorPositionCommand)dest).MotorPositionToChange = this.MotorPositionToChange;
			((UpdateStepperMotorPositionCommand)dest).NewValue = this.NewValue;
			
			base.AssignTo( dest );
		}

		internal override void DecodeSpecial( String fieldName, String theValue )
		{
			// Unlike the switch decoders, Enum.Parse here is case-sensitive and also accepts
			// numeric text, even numbers outside the enum. A bad name throws ArgumentException.
			if( fieldName == "MotorPositionToChange" )
				this.MotorPositionToChange = (MotorPosition)Enum.Parse( typeof(MotorPosition), theValue );
			else
				base.DecodeSpecial( fieldName, theValue );
		}

		/// <summary>
		/// unknown is also 0, the field's default, so an instance that was never decoded still
		/// reads unknown.
		/// </summary>
		public UpdateStepperMotorPositionCommand()
		{
			MotorPositionToChange = MotorPosition.unknown;
		}
	}
}
