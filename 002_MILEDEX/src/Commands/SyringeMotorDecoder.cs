/*
 * Turns the exact names pipettingSyringe or washSyringe into the SyringeMotor enum. Matching is
 * case-sensitive, and any other string, null included, throws ApplicationException.
 */
using System;
using System.Xml.Serialization;

namespace MILEDEX.Commands
{
	/// <summary>
	/// Summary description for SyringeMotorDecoder.
	/// </summary>
	public class SyringeMotorDecoder
	{
		static public SyringeMotor DecodeSyringeMotor( string syringeMotor )
		{
			switch( syringeMotor )
			{
				case "pipettingSyringe": return SyringeMotor.pipettingSyringe;
				case "washSyringe":      return SyringeMotor.washSyringe;

				default:
					throw( new System.ApplicationException("Unknown syringe motor") );
			}
		}
	}
}
