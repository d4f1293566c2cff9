namespace MILEDEX.Commands
{
	/// <summary>
	/// Summary description for ControlCommand.
	/// </summary>
	public abstract class ControlCommand : Command
    {
		#region Constructor
		/// <summary>
		/// Constructor
		/// </summary>
		protected ControlCommand()
		{}
        #endregion
	}
}
