/*
 * Matches a string against wildcard masks in which ? stands for any one character and * for any
 * run, including none. CompareWildcards splits a mask list on ';', skips spaces after each
 * separator, and tries CompareWildcard on each part in turn. CompareWildcard treats ';' as the end
 * of the pattern, so it can be given the remainder of the whole list.
 */
using System;

namespace CommonTools
{
    public static class FilterTools
    {
        /// <summary>
        /// An empty or null mask matches nothing and a lone * matches everything; "log.txt" against
        /// "*.cs; *.txt" fails the first part and matches the second.
        /// </summary>
        public static bool CompareWildcards(this string WildString, string Mask, bool IgnoreCase)
        {
            int p = 0;

            if (String.IsNullOrEmpty(Mask))
                return false;

            if (Mask == "*")
                return true;

            while (true)
            {
                if (CompareWildcard(WildString, Mask.Substring(p), IgnoreCase))
                    return true;

                while ((p != Mask.Length) && (Mask[p] != ';')) p++;

                if ((p != Mask.Length) && (Mask[p] == ';'))
                {
                    p++;
                    for (; (p != Mask.Length) && (Mask[p] == ' '); p++) ;
                }
                if (p == Mask.Length) break;
            }
            return false;
        }

        public static bool CompareWildcard(this string WildString, string Mask, bool IgnoreCase)
        {
            char M;
            int p = 0;
            int i;

            for (i = 0; i != WildString.Length; i++)
            {
                if (p == Mask.Length)
                    return false;
                M = Mask[p];
                switch (M)
                {
                    case '?':
                        break;
                    case '*':
                        if (p + 1 == Mask.Length)
                            return true;
                        // Tries every split of the rest of the input, from the current character
                        // down to the empty rest, against the pattern after the *, and succeeds on
                        // the first split that matches.
                        while (i <= WildString.Length)
                        {
                            if (CompareWildcard(WildString.Substring(i), Mask.Substring(p + 1), IgnoreCase))
                                return true;
                            i++;
                        }
                        return false;
                    default:
                        if (!IgnoreCase && (WildString[i] != M))
                            return false;
                        if (IgnoreCase && Char.ToLower(WildString[i]) != Char.ToLower(M))
                            return false;
                        break;
                }
                p++;
            }
            if (i == WildString.Length)
            {
                // Once the input is used up, the match holds only if the pattern, after any '*'
                // there is skipped, is also done or stands on a ';'.
                while ((p != Mask.Length) && (Mask[p] == '*')) p++;
                if ((p == Mask.Length) || (Mask[p] == ';'))
                    return true;
            }
            return false;
        }
    }
}
