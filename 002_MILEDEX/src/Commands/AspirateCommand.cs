/*
 * Describes a syringe aspiration as a motor and a step count, copies itself through AssignTo,
 * decodes its enum field for CommandFactory and can keep its failures out of the service log.
 */
using System;

namespace MILEDEX.Commands
{
	/// <summary>
	/// Summary description for AspirateCommand.
	/// </summary>
	/// 
	public class AspirateCommand : RunMotorCommand
    {
		#region Constructor
		public AspirateCommand()
		{}
		#endregion

		#region Command overrides

		/// <summary>
		/// dest must be an AspirateCommand or a subclass, otherwise the cast throws
		/// InvalidCastException.
		/// </summary>
		protected override void AssignTo(Command dest)
		{
			((AspirateCommand)dest).theSyringeMotor = this.theSyringeMotor;
			((AspirateCommand)dest).Steps = this.Steps;
			((AspirateCommand)dest).AllowErrorCheck = this.AllowErrorCheck;

			base.AssignTo (dest);
		}

		/// <summary>
		/// CommandFactory routes enum fields here because its type switch parses only numbers,
		/// booleans and strings; other names fall through to the base, which throws.
		/// </summary>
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
		/// AllowErrorCheck and this private field are not public fields, so
		/// CommandFactory.Serialize does not send them and a received command keeps the default
		/// true.
		/// </summary>
		private bool    _allowErrorCheck = true;
		public SyringeMotor theSyringeMotor;
        public UInt32 Steps;
        public static double Factor_Pipettor_ul_To_uStep = 7256.692914;
        public static double Factor_Wash_ul_To_uStep = 3628.346457;
        /// <summary>
        /// Steps divided by the motor's factor, rounded to four places: 7257 pipetting steps give
        /// 1.0 and 3628 wash steps give 0.9999; any other motor gives NaN, and the setter discards
        /// values.
        /// </summary>
        public double Debug_uL
        {
            get
            {
                switch (theSyringeMotor)
                {
                    case SyringeMotor.pipettingSyringe:
                        return Math.Round((Steps / Factor_Pipettor_ul_To_uStep), 4);
                    case SyringeMotor.washSyringe:
                        return Math.Round((Steps / Factor_Wash_ul_To_uStep), 4);
                    default:
                        return double.NaN;
                }
            }
            set { }
        }
        public bool AllowErrorCheck
		{
			get { return _allowErrorCheck; }
			set { _allowErrorCheck = value; }
        }
    }
}
