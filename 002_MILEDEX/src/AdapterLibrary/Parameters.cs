/*
 * Holds one-bit uint masks for named sensor and position signals as public static fields on an
 * abstract class with a protected constructor, so the class is used only through its statics and a
 * status word can be tested with a bitwise AND.
 */
namespace MILEDEX.AdapterLibrary
{
	/// <summary>
	/// Summary description for Parameters.
	/// </summary>
	public abstract class Parameters
	{
		protected Parameters()
		{}

        public static uint RACK_NOT_OK_PATTERN = 0x0001;
        /// <summary>
        /// VIAL_NOT_OK_PATTERN takes the same bit as RACK_NOT_OK_PATTERN (0x0001), so a set bit 0
        /// matches both names.
        /// </summary>
        public static uint VIAL_NOT_OK_PATTERN=RACK_NOT_OK_PATTERN;

        public static uint X_HOME_POSITION_PATTERN=0x0002;
        public static uint CANNULA_SENSOR_PATTERN = 0x0004;
        public static uint Z_TOP_POSITION_PATTERN = 0x0008;
        public static uint RACK_POSITION_SENSOR_PATTERN=0x0010;
        public static uint VIAL_HOME_POSITION_PATTERN=0x0020;
        public static uint REAGENT_HOME_POSITION_PATTERN=0x0040;
        /// <summary>
        /// Bits 0x0080 to 0x0400 have no mask here; the four vial positions use the consecutive
        /// bits 0x0800 to 0x4000.
        /// </summary>
        public static uint POSITION_VIAL1_PATTERN=0x0800;
        public static uint POSITION_VIAL2_PATTERN=0x1000;
        public static uint POSITION_VIAL3_PATTERN=0x2000;
        public static uint POSITION_VIAL4_PATTERN=0x4000;
        public static uint SYRINGE_HOME_POSITION_PATTERN=0x8000;
        public static uint WASH_BOTTLE_PATTERN = 0x20000;
        public static uint WASTE_BOTTLE_PATTERN=0x10000;
        public static uint WASH_WASTE_DOOR_SENSOR_PATTERN=0x40000;
        public static uint WASH_HOME_POSITION_PATTERN=0x80000;
        public static uint WASH_EMPTY_PATTERN=0x100000;
        public static uint WASTE_FULL_PATTERN=0x200000;
        public static uint WASHBIN_EMPTY_PATTERN=0x400000;
        public static uint UNUSED1_PATTERN=0x800000;
        public static uint UNUSED2_PATTERN=0x1000000;

        /// <summary>
        /// The array copies the four vial masks when the type initializes, so index 0 is 0x0800 and
        /// index 3 is 0x4000; the fields are not readonly, and reassigning one later does not
        /// change the array.
        /// </summary>
        public static uint[] POSITION_VIAL_PATTERNS = new uint[]{
															POSITION_VIAL1_PATTERN, 
															POSITION_VIAL2_PATTERN, 
															POSITION_VIAL3_PATTERN, 
															POSITION_VIAL4_PATTERN 
												};

	}
}
