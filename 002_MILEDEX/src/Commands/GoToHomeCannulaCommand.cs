/*
 * Declares a homing command that adds nothing to MoveCannulaCommand.
 */
namespace MILEDEX.Commands
{
	/// <summary>
	/// Summary description for GoToHomeCannulaCommand.
	/// </summary>
	/// 
	public class GoToHomeCannulaCommand : MoveCannulaCommand
    {
		#region Constructor
		public GoToHomeCannulaCommand()
		{}
		#endregion
	}
}
