/*
 * Command selecting one of three WavelengthNames. It copies that field in AssignTo and decodes it
 * from its text name in DecodeSpecial.
 */
using System;
using System.Xml.Serialization;

namespace MILEDEX.Commands
{
	/// <summary>
	/// Summary description for SetWavelengthCommand.
	/// </summary>
	public class SetWavelengthCommand : Command
	{
		public WavelengthNames theWavelength;

		protected override void AssignTo( Command dest )
		{
			((SetWavelengthCommand)dest).theWavelength = this.theWavelength;
			base.AssignTo( dest );
		}

		/// <summary>
		/// Only theWavelength needs special decoding; every other field name goes to the base class
		/// unchanged.
		/// </summary>
		internal override void DecodeSpecial( String fieldName, String theValue )
		{
			if( fieldName == "theWavelength" )
			{
				this.theWavelength = WavelengthNameDecoder.DecodeWavelengthName( theValue );
			}
			else
			{
				base.DecodeSpecial( fieldName, theValue );
			}
		}
	}
}
