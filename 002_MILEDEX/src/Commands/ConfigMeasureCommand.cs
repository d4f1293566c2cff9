using System;
using System.Xml.Serialization;

namespace MILEDEX.Commands
{
	/// <summary>
	/// ConfigMeasureCommand message command, passed via tcp/ip
	/// </summary>
	public class ConfigMeasureCommand : Command
	{
		/// <summary>
		/// ID of Source to measure.
		/// </summary>
		public MeasurementSource aMeasurementSource;
		/// <summary>
		/// Time in ms between measurements.
		/// </summary>
		public uint TimeSlot;
		
		protected override void AssignTo( Command dest )
		{
			((ConfigMeasureCommand)dest).aMeasurementSource = this.aMeasurementSource;
			((ConfigMeasureCommand)dest).TimeSlot = this.TimeSlot;
			
			base.AssignTo( dest );
		}

		/// <summary>
		/// The source is decoded from its enum name; TimeSlot, a plain number, is left to the base
		/// decoder.
		/// </summary>
		internal override void DecodeSpecial( String fieldName, String theValue )
		{
			if( fieldName == "aMeasurementSource" )
			{
				this.aMeasurementSource = MeasurementSourceDecoder.DecodeMeasurementSource( theValue );
			}
			else
			{
				base.DecodeSpecial( fieldName, theValue );
			}
		}
	}
}
