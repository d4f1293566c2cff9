/*
 * Names a motor and returns its encoder and position counts; the motor enum is decoded through
 * MotorDecoder when received, while the two counts are parsed as plain uints by CommandFactory.
 */
using System;

namespace MILEDEX.Commands
{
	/// <summary>
	/// Summary description for GetMotorPositionCommand.
	/// </summary>
	/// 
	public class GetMotorPositionCommand : Command
    {
		#region Constructor
		public GetMotorPositionCommand()
		{}

		#endregion

		#region Command overrides


		/// <summary>
		/// dest must be a GetMotorPositionCommand or a subclass, otherwise the cast throws.
		/// </summary>
		protected override void AssignTo(Command dest)
		{
			((GetMotorPositionCommand)dest).Encoder = this.Encoder;
			((GetMotorPositionCommand)dest).Position = this.Position;
			((GetMotorPositionCommand)dest).motor = this.motor;


			base.AssignTo (dest);
		}

		internal override void DecodeSpecial(string fieldName, string theValue)
		{
			if(fieldName == "motor")
			{
				motor = MotorDecoder.DecodeMotor(theValue);
				return;
			}
			base.DecodeSpecial (fieldName, theValue);
		}
		#endregion
		public UInt32 Encoder;
		public UInt32 Position;
        public Motors motor;

	}
}
