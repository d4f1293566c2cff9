/*
 * Relative cannula move by a signed step count. MovingInwards turns the sign of Distance into a
 * direction, using a static flag for each axis to say which sign means inwards.
 */
using System;
using System.Xml.Serialization;

namespace MILEDEX.Commands
{
	/// <summary>
	/// Summary description for MoveCannulaRelativeCommand.
	/// </summary>
	public class MoveCannulaRelativeCommand : MoveCannulaCommand
	{
		/// <summary>
		/// These flags are static, so setting either one changes MovingInwards for every command of
		/// this type at once.
		/// </summary>
		public static bool ReagentPositionDecreasingInwards = true;
		public static bool VialHatchPositionDecreasingInwards = true;

		public int Distance;
		public bool SetHatchIdle;
		public uint ChangeNotificationPattern;


		/// <summary>
		/// Example: with DirectionReaMotor and the flag true, a Distance of -50 gives true. A
		/// Distance of 0 gives false whatever the flag is, and DirectionX or DirectionZ throw.
		/// </summary>
		public bool MovingInwards()
		{
			switch (direction)
			{
				case MovementDirection.DirectionReaMotor:
					if (ReagentPositionDecreasingInwards)
					{
						return (Distance < 0);
					}
					else
					{
						return (Distance > 0);
					}
				case MovementDirection.DirectionHatchMotor:
					if (VialHatchPositionDecreasingInwards)
					{
						return (Distance < 0);
					}
					else
					{
						return (Distance > 0);
					}
				default:
					throw( new System.ApplicationException("Not defined") );
			}
		}

		/// <summary>
		/// The direction field is not copied here; MoveCannulaCommand's AssignTo copies it further
		/// up the chain.
		/// </summary>
		protected override void AssignTo( Command dest )
		{
			((MoveCannulaRelativeCommand)dest).ChangeNotificationPattern = this.ChangeNotificationPattern;
			((MoveCannulaRelativeCommand)dest).Distance                  = this.Distance;
			((MoveCannulaRelativeCommand)dest).SetHatchIdle              = this.SetHatchIdle;
			base.AssignTo( dest );
		}
	}
}
