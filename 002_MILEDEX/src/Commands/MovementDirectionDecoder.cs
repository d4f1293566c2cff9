/*
 * Maps the exact text name of a MovementDirection member to that member, as used when decoding a
 * move's direction field.
 */
using System;
using System.Xml.Serialization;

namespace MILEDEX.Commands
{
	/// <summary>
	/// Summary description for MovementDirectionDecoder.
	/// </summary>
	public class MovementDirectionDecoder
	{
		static public MovementDirection DecodeMovementDirection( string movementDirection )
		{
			switch( movementDirection )
			{
				case "DirectionX":          return MovementDirection.DirectionX;
				case "DirectionZ":          return MovementDirection.DirectionZ;
				case "DirectionReaMotor":   return MovementDirection.DirectionReaMotor;
				case "DirectionHatchMotor": return MovementDirection.DirectionHatchMotor;

				// Any other text, including different case or null, throws ApplicationException
				// rather than returning a default.
				default:
					throw( new System.ApplicationException("Unknown movement direction") );
			}
		}
	}
}
