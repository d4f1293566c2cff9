namespace MILEDEX.Commands
{
	/// <summary>
	/// Summary description for CalibrateCommand.
	/// </summary>
	/// 
	public class CalibrateCommand : ControlCommand
    {
		#region Constructor
		/// <summary>
		/// Constructor
		/// </summary>
		public CalibrateCommand()
		{}
		#endregion
	}
}
