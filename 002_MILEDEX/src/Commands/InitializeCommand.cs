namespace MILEDEX.Commands
{
	/// <summary>
	/// Summary description for InitializeCommand.
	/// </summary>
	public class InitializeCommand : ControlCommand
	{
		#region Constructor
		/// <summary>
		/// Constructor
		/// </summary>
		public InitializeCommand()
		{}

		#endregion
	}
}
