/*
 * Describes a syringe dispense as a motor and a step count; it copies and decodes like
 * AspirateCommand but has no error-check switch, so the base hook keeps its failures logged.
 */
using System;

namespace MILEDEX.Commands
{
	/// <summary>
	/// Summary description for DispenseCommand.
	/// </summary>
	/// 
	public class DispenseCommand : RunMotorCommand
    {
		#region Constructor
		public DispenseCommand()
		{}

		#endregion

		#region Command overrides

		/// <summary>
		/// dest must be a DispenseCommand or a subclass, otherwise the cast throws.
		/// </summary>
		protected override void AssignTo(Command dest)
		{
			((DispenseCommand)dest).theSyringeMotor = this.theSyringeMotor;
			((DispenseCommand)dest).Steps = this.Steps;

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
		#endregion

		public SyringeMotor theSyringeMotor;
        public UInt32 Steps;
        public static double Factor_Pipettor_ul_To_uStep = 7256.692914;
        public static double Factor_Wash_ul_To_uStep = 3628.346457;
        /// <summary>
        /// The setter ignores values; for example 14513 pipetting steps give 14513 / 7256.692914 =
        /// 1.99995, shown as 1.9999.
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

    }
}
