/*
 * Maps the three exact WavelengthNames member names to their values for SetWavelengthCommand.
 * Matching is case-sensitive, and any other text or null throws ApplicationException.
 */
using System;
using System.Xml.Serialization;

namespace MILEDEX.Commands
{
	/// <summary>
	/// Summary description for WavelengthNameDecoder.
	/// </summary>
	public class WavelengthNameDecoder
	{
		static public WavelengthNames DecodeWavelengthName( string wavelengthName )
		{
			switch( wavelengthName )
			{
				case "WavelengthBlack": return WavelengthNames.WavelengthBlack;
				case "WavelengthVIS":   return WavelengthNames.WavelengthVIS;
				case "WavelengthUV":    return WavelengthNames.WavelengthUV;

				default:
					throw( new System.ApplicationException("Unknown wavelength") );
			}
		}
	}
}
