/*
 * Joins an int array with the delimiter only between items, so {1,2,3} with "," gives "1,2,3" and
 * an empty array gives an empty string.
 */
namespace CommonTools
{
    public static class IntegerTools
    {
        //========================================================================
        // methods
        //========================================================================
        public static string ToString(this int[] ints, string delimiter)
        {
            string str = "";
            for (int ic = 0; ic < ints.Length; ic++)
                str += (ic > 0 ? delimiter : "") + ints[ic].ToString();
            return str;
        }
    }
}
