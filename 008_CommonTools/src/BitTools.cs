/*
 * Extension helpers that treat an int as bit flags numbered from 0 at the least significant bit.
 * Each method returns a new value instead of changing its argument, so callers must assign the
 * result, as in flags = flags.SetBit(3). BitValue builds the masks that the test, get, set and
 * clear methods apply, and SubBit reads a bit field that SetBitsValue writes one bit at a time.
 */
namespace CommonTools
{
    public static class BitTools
    {
        //========================================================================
        // Intrinsics
        //========================================================================
        public static int BitValue(int aBitAddr) { return (1 << aBitAddr); }

        /// <summary>
        /// ORs one mask per position, so BitValue(0, 3) is 1 | 8 = 9; a repeated position adds
        /// nothing and no arguments give 0.
        /// </summary>
        public static int BitValue(params int[] args)
        {
            int value = 0;
            foreach (int i in args)
                value |= 1 << i;
            return value;
        }

        //========================================================================
        // Test bit
        //========================================================================
        public static bool TestBit(this int theInt, int aBitAddr) { return ((theInt & BitValue(aBitAddr)) != 0); }

        /// <summary>
        /// True when any one of the listed bits is set, not only when all of them are, because the
        /// combined mask is only tested against zero.
        /// </summary>
        public static bool TestBit(this int theInt, params int[] args) { return ((theInt & BitValue(args)) != 0); }

        //========================================================================
        // Get bit
        //========================================================================
        public static int GetBit(this int theInt, int aBitAddr) { return theInt & BitValue(aBitAddr); }

        public static int GetBit(this int theInt, params int[] args) { return theInt & BitValue(args); }

        public static int GetBitsValue(this int theInt, int aBitAddr, int aSize) { return SubBit(theInt, aBitAddr, aSize); }

        //========================================================================
        // Set bit
        //========================================================================
        public static int SetBitValue(this int theInt, int aBitAddr, bool aValue)
        {
            return (aValue ? SetBit(theInt, aBitAddr) : ClearBit(theInt, aBitAddr));
        }
        public static int SetBitsValue(this int theInt, int aBitAddr, int aSize, int aValue)
        {
            // Copies the low aSize bits of aValue into theInt from aBitAddr upward; aBitAddr 4,
            // aSize 2, aValue 3 sets bits 4 and 5, and bits of aValue above aSize are ignored.
            for (int ic = 0; ic < aSize; ic++)
            {
                bool aBitValue = TestBit(aValue, ic);
                theInt = SetBitValue(theInt, aBitAddr + ic, aBitValue);
            }
            return theInt;
        }

        public static int SetBit(this int theInt) { return (theInt |= -1); }

        public static int SetBit(this int theInt, int aBitAddr)
        {
            return (theInt |= BitValue(aBitAddr));
        }

        public static int SetBit(this int theInt, params int[] args)
        { return (theInt |= BitValue(args)); }


        public static int ClearBit(this int theInt)
        { return (theInt &= 0); }

        public static int ClearBit(this int theInt, int aBitAddr)
        { return (theInt &= ~(BitValue(aBitAddr))); }
        public static int ClearBit(this int theInt, params int[] args)
        { return (theInt &= ~(BitValue(args))); }

        /// <summary>
        /// Shifts the field down to bit 0 and keeps its low aSize bits: 0xB4 with anIndex 2 and
        /// aSize 3 gives 0x2D &amp; 7 = 5.
        /// </summary>
        public static int SubBit(this int theInt, int anIndex, int aSize)
        { return (~((-1) << aSize)) & (theInt >> anIndex); }

    }
}
