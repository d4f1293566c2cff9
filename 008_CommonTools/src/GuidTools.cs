/*
 * ToGuid returns Guid.Empty for any string, null included, that the Guid constructor rejects, and
 * ToString slices the default 36-character hyphenated text, so index 0 and size 8 give the first
 * group.
 */
using System;

namespace CommonTools
{
    public static class GuidTools
    {
        public static string ToString(this Guid id, int index, int size) { return id.ToString().Substring(index, size); }
        public static bool IsNotEmpty(this Guid id) { return !id.Equals(Guid.Empty); }
        public static bool IsEmpty(this Guid id) { return id.Equals(Guid.Empty); }
        public static Guid ToGuid(this string str)
        {
            Guid id = Guid.Empty;
            try
            {
                id = new Guid(str);
            }
            catch
            { }
            return id;
        }
    }
}
