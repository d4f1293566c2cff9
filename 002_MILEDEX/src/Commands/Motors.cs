using System;

namespace MILEDEX.Commands
{
	public enum Motors
	{
		DirectionXMotor        = 0,
		DirectionZMotor        = 1,
		PipettingSyringeMotor  = 2,
		WashSyringeMotor       = 3,
		ReagentHolderMotor     = 4,
		VialHolderMotor        = 5
	}

	// MotorDecoder stands twice; the copy in MotorDecoder.cs is the one built, this one stays out.
#if MOTORDECODER_COPY_IN_MOTORS_CS
	public class MotorDecoder
	{
		/// <summary>
		/// Names must match the Motors members exactly; any other text throws ApplicationException.
		/// </summary>
		static public Motors DecodeMotor( string motor )
		{
			switch( motor )
			{
				case "DirectionXMotor":       return Motors.DirectionXMotor;
				case "DirectionZMotor":       return Motors.DirectionZMotor;
				case "PipettingSyringeMotor": return Motors.PipettingSyringeMotor;
				case "WashSyringeMotor":      return Motors.WashSyringeMotor;
				case "ReagentHolderMotor":    return Motors.ReagentHolderMotor;
				case "VialHolderMotor":       return Motors.VialHolderMotor;

				default:
					throw( new System.ApplicationException("Unknown motor") );
			}
		}
	}
#endif
}
