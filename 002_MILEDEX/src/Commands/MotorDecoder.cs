/*
 * Maps the Motors member names that CommandFactory.Serialize writes back to the enum values for
 * GetMotorPositionCommand.
 */
using System;

namespace MILEDEX.Commands
{
	/// <summary>
	/// The class MotorDecoder makes it possible to get a Motors type including help text for a xml coded string.
	/// Only needed when data is transferred bewteen PC pc 
	/// </summary>
	public class MotorDecoder
	{
		public static Motors DecodeMotor(string motor)
		{
			// Exact, case-sensitive match; any other text, including padded names, throws
			// ApplicationException.
			switch(motor)
			{
				case "DirectionXMotor":			return Motors.DirectionXMotor;
				case "DirectionZMotor":			return Motors.DirectionZMotor;
				case "PipettingSyringeMotor":	return Motors.PipettingSyringeMotor;
				case "WashSyringeMotor":		return Motors.WashSyringeMotor;
				case "ReagentHolderMotor":		return Motors.ReagentHolderMotor;
				case "VialHolderMotor":			return Motors.VialHolderMotor;


				default : 						throw new ApplicationException("Unknown motor");
			}
		}
	}
}
