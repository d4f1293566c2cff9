/*
 * ToInt32 and ToInt64 add one half and truncate toward zero, so 2.5 gives 3 but -2.7 gives -2; the
 * Floor variants only truncate, so they also turn -2.7 into -2, not -3.
 */
namespace CommonTools
{
    public static class FloatExtentions
    {
        public static int ToInt32(this float f) { return (int)(f + .5f); }
        public static int ToInt32(this double d) { return (int)(d + .5); }

        public static long ToInt64(this float f) { return (long)(f + .5f); }
        public static long ToInt64(this double d) { return (long)(d + .5); }

        public static int ToInt32Floor(this float f) { return (int)f; }
        public static int ToInt32Floor(this double d) { return (int)d; }

        public static long ToInt64Floor(this float f) { return (long)f; }
        public static long ToInt64Floor(this double d) { return (long)d; }
    }
}
