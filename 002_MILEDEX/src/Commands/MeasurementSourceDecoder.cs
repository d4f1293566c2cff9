/*
 * Maps the MeasurementSource member names that CommandFactory.Serialize writes back to the enum
 * values.
 */
using System;

namespace MILEDEX.Commands
{
	/// <summary>
	/// The class MeasurementSourceDecoder makes it possible to get a MeasurementSource type including help text for a xml coded string.
	/// Used for DecodeSpecial in GetMeasurementCommand
	/// </summary>
	public class MeasurementSourceDecoder
	{
		public static MeasurementSource DecodeMeasurementSource(string measurementSource)
		{
			// Matching is exact and case-sensitive on the raw inner XML, so surrounding whitespace
			// or an unknown name throws ApplicationException.
			switch(measurementSource)
			{
				case "chassis_temperature_sensor":	return MeasurementSource.chassis_temperature_sensor;
				case "detector_signal_sensor":		return MeasurementSource.detector_signal_sensor;
				case "detector_temperature_sensor":	return MeasurementSource.detector_temperature_sensor;
				case "voltage_0":					return MeasurementSource.voltage_0;
				case "voltage_24":					return MeasurementSource.voltage_24;
				case "voltage_5":					return MeasurementSource.voltage_5;
				case "voltage_reference":			return MeasurementSource.voltage_reference;
				default:							throw new ApplicationException("Unknown measurement source");
			}
		}
	}
}
