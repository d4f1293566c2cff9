namespace MILEDEX.RunInformation
{
	/// <summary>
	/// Run information klass för att representera meddelande som inkommit som talar om temperaturen i mätcellen.
	/// </summary>
	public class CellTemperatureRI : RunInfo
	{
		/// <summary>
		/// Ordered by progress through warm-up, then by reading. tsOk lies between the too-low and
		/// too-high states.
		/// </summary>
		public enum CellTemperatureState{tsNotWarm, /* Temperatur satsningen har just börjat */
											tsNotConnected, /* Temperaturen har påbörjats men inte fått ett värde ännu */
											tsTooLow, /* Har för låg temperatur */
											tsOk, /* Håller rätt temperatur */
									        tsTooHigh /* Har för hög temperatur */}
		public double CellTemperature;
		public CellTemperatureState CellState;

        public double TemperatureInFahrenheit
        {
            get
            {
                // CellTemperature is in Celsius. For example, 37 gives 98.6.
                return 1.8 * CellTemperature + 32;
            }
        }
		public CellTemperatureRI(double aTemp,CellTemperatureState aState)
		{
			CellTemperature = aTemp;
			CellState = aState;
		}
	}
}
