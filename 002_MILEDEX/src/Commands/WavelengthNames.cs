namespace MILEDEX.Commands
{
	/// <summary>
	/// Description of WavelengthNames.
	/// </summary>
	public enum WavelengthNames
	{
		/// <summary>
		/// Zero is WavelengthBlack, so an unset wavelength field means black.
		/// </summary>
		WavelengthBlack = 0,
		WavelengthVIS   = 1,
		WavelengthUV    = 2
	}
}
