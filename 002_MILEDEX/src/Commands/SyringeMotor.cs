namespace MILEDEX.Commands
{
	/// <summary>
	/// Description of SyringeMotor.
	/// </summary>
	public enum SyringeMotor
	{
		/// <summary>
		/// Values match SyringeMotorDecoder's two names.
		/// </summary>
		pipettingSyringe  = 0,
		washSyringe       = 1
	}
}
