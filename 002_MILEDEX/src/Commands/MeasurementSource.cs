/*
 * Numbers the sources a ConfigMeasureCommand can select: detector signal and temperature, several
 * voltages, and chassis temperature.
 */
namespace MILEDEX.Commands
{
	/// <summary>
	/// Enumeration of Measurement-Sources
	/// </summary>
	public enum MeasurementSource
	{
		detector_signal_sensor      = 0,
		detector_temperature_sensor = 1,
		voltage_5                   = 2, 
		voltage_reference           = 3,
		voltage_24                  = 4,
		voltage_0                   = 5,
		chassis_temperature_sensor  = 6
	}
}
