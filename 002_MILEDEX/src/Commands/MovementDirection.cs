namespace MILEDEX.Commands
{
	/// <summary>
	/// Description of MovementDirection.
	/// </summary>
	public enum MovementDirection
	{
		/// <summary>
		/// The enum starts at 0; only the last two values are valid for MovingInwards.
		/// </summary>
		DirectionX         = 0,
		DirectionZ         = 1,
		DirectionReaMotor  = 2,
		DirectionHatchMotor= 3,
	}
}
