/*
 * Declares the shared enumerations: hardware versions valued 1, 2 and 4, rack holder kinds, label
 * kinds, motor codes and rack positions, most of them numbered upward from zero.
 */
namespace MILEDEX.Common
{
	public enum RENNODEXHardwareVersion
    {
        hwvOldRENNODEX = 1,
	    hwvFORSCUS = 2, 
		hwvNewRENNODEX = 4
    }
	
	public enum RackHolders_enum
	{
		rackholder_Washbin = 0,
		rackholder_Reagent = 1,
        rackholder_Vial = 2,
		rackholder_Custom = 3
	}
	
	public enum LabelType
		{
			None = 0,
			QuestionMark = 1,
			ExclamationMark = 2,
			Dynamic = 3
		}

    public enum MotorCodes_enum
    {
			motorCode_REA_Motor = 1,
			motorCode_Hatch_Motor = 2
    }

    public enum RackPosition_enum
	{
		load_position = 0,
		analysis_position = 1,
		mix_position = 2,
		lock_position = 3,
		unknown_position = 4
    }
}
