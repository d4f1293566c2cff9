/*
 * Homes the selected syringe motor; like AspirateCommand it can keep its failures out of the
 * service log through AllowErrorCheck.
 */
namespace MILEDEX.Commands
{
	/// <summary>
	/// Summary description for GoToHomeSyringeCommand.
	/// </summary>
	/// 
	public class GoToHomeSyringeCommand : RunMotorCommand
    {
		#region Constructor
		public GoToHomeSyringeCommand()
		{}
		#endregion

		#region Command overrides

		protected override void AssignTo(Command dest)
		{
			((GoToHomeSyringeCommand)dest).theSyringeMotor = this.theSyringeMotor;
			((GoToHomeSyringeCommand)dest).AllowErrorCheck = this.AllowErrorCheck;

			base.AssignTo (dest);
		}

		internal override void DecodeSpecial(string fieldName, string theValue)
		{
			if(fieldName == "theSyringeMotor")
			{
				theSyringeMotor = SyringeMotorDecoder.DecodeSyringeMotor(theValue);
				return;
			}
			base.DecodeSpecial (fieldName, theValue);
		}

		protected override bool DoAddErrorToServiceLog()
		{
			return AllowErrorCheck;
		}
		#endregion

		/// <summary>
		/// Internal, not public, so CommandFactory.Serialize does not send it and a received
		/// command keeps true, though the log entries still list it.
		/// </summary>
		internal bool    _allowErrorCheck = true;
		public bool AllowErrorCheck
		{
			get { return _allowErrorCheck; }
			set { _allowErrorCheck = value; }
		}

		public SyringeMotor theSyringeMotor;

    }
}
