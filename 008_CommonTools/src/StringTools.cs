/*
 * String helpers for file I/O, query-style argument lookup, joining, date tags, and path and
 * address conversion. Save and Load go through FileLock: Save retries every 100 ms until it can
 * open the file for writing, while Load gives up at once, and both log failures through DebugTrace
 * instead of throwing. The yyMMdd and yyMMdd.HHmmss layouts written by ToDateTag and ToTimeTag are
 * the ones FromDateTag and FromTimeTag parse back.
 */
using System;
using System.Linq;
using System.Text;
using System.IO;
using System.Globalization;
using System.Collections.Specialized;

namespace CommonTools
{
    public static class StringTools
    {
        //========================================================================
        // Extensions
        //========================================================================
        public static bool Append(this string str, string path, Encoding encoding)
        {
            bool rtn = false;

            try
            {
                using (StreamWriter sw = new StreamWriter(path, true, encoding, 65536))
                {
                    sw.WriteLine(str);
                }
                rtn = true;
            }
            catch (Exception)
            {
            }
            return rtn;
        }
        public static bool Save(this string str, string path, Encoding encoding)
        {
            bool saved = false;

            try
            {
                if (encoding == null)
                    encoding = Encoding.Default;

                // When FileLock cannot open the file, it logs why and reports IsLocked false, so
                // the loop sleeps 100 ms and tries again; the break ends it after the first
                // successful write.
                bool done = false;
                while (!done)
                {
                    using (FileLock flock = new FileLock(path, FileAccess.Write))
                    {
                        if (flock.IsLocked)
                        {
                            using (StreamWriter sw = new StreamWriter(flock.LockedStream, encoding, 65536))
                            {
                                sw.Write(str);
                                sw.Close();
                                done = true;
                            }
                            break;
                        }
                        // we hit lock, wait for a bit and try again
                        System.Threading.Thread.Sleep(100);
                    }
                }

                saved = true;
            }
            catch (Exception ex)
            {
                DebugTrace.LogException(ex);
            }
            return saved;
        }

        /// <summary>
        /// The receiver string is not read; the file's text is returned, or an empty string with
        /// the reason logged when the file is missing or cannot be opened or read. Byte order mark
        /// detection is off, so the given encoding is always used.
        /// </summary>
        public static string Load(this string str, string path, Encoding encoding)
        {
            string results = "";

            try
            {
                if (encoding == null)
                    encoding = Encoding.Default;

                using (FileLock flock = new FileLock(path, FileAccess.Read))
                {
                    if (!flock.IsLocked)
                        throw new Exception(path + " could not lock for reading");

                    using (StreamReader sr = new StreamReader(
                        flock.LockedStream, 
                        encoding, 
                        false,
                        65536))
                    {
                        results = sr.ReadToEnd();
                        sr.Close();
                    }
                }
            }
            catch (Exception ex)
            {
                DebugTrace.LogException(ex);
            }
            return results;
        }


        /// <summary>
        /// Shortens a string longer than length by keeping its first dotPos - 1 characters, adding
        /// "...", and filling up to length characters from the end: "abcdefghij" with dotPos 4 and
        /// length 8 gives "abc...ij". Any exception, such as dotPos past the end, leaves the result
        /// empty.
        /// </summary>
        public static string ToDotString(this string str, int dotPos, int length)
        {
            string piecedStr = "";
            try
            {
                if (str.Length <= length)
                    piecedStr = str;
                else
                {
                    piecedStr = str.Substring(0, dotPos - 1);
                    piecedStr += "...";

                    dotPos = str.Length - (length - piecedStr.Length);
                    if (dotPos < 0) dotPos = 0;
                    piecedStr += str.Substring(dotPos);
                }
            }
            catch { }
            return piecedStr;
        }

        /// <summary>
        /// Takes the first delimited piece that starts with query and returns the text after the
        /// assign char: "a=1&amp;b=2" with query "b", delimiters "&amp;" and assigns "=" gives "2".
        /// No match, or a matching piece that does not split into exactly two parts, gives null.
        /// </summary>
        public static string QueryString(this string args, string query, string delimeters, string assigns)
        {
            string rtn = null;
            string[] args1 = args.Split(delimeters.ToCharArray());
            foreach (string value in args1)
            {
                if (value.StartsWith(query) == true)
                {
                    string[] items = value.Split(assigns.ToCharArray());
                    if (items.Length != 2)
                        break;
                    rtn = items[1];
                    break;
                }
            }
            return rtn;
        }

        public static string QueryString(this string[] args, string query, string assigns)
        {
            return QueryString(args, query, assigns, false);
        }

        /// <summary>
        /// Without matchCase each argument is lowercased before the test but query is not, so query
        /// must be lower case to match and the value returned is lowercased too. A match with no
        /// assign char gives an empty string.
        /// </summary>
        public static string QueryString(this string[] args, string query, string assigns, bool matchCase)
        {
            string rtn = null;
            for (int ic = 0; ic < args.Length; ic++)
            {
                string arg = matchCase ? args[ic] : args[ic].ToLower();
                if (arg.StartsWith(query) == true)
                {
                    string[] items = arg.Split(assigns.ToCharArray());
                    if (items.Length >= 2)
                        rtn = items[1];
                    else
                        rtn = "";
                    break;
                }
            }
            return rtn;
        }

        /// <summary>
        /// Writes key=value pairs with the delimiter only between pairs; a key holding several
        /// values comes back from Get as one comma-separated string.
        /// </summary>
        public static string ToDelimitatedString(this NameValueCollection collection, string delimiter)
        {
            string str = "";
            for (int ic = 0; ic < collection.Count; ic++)
                str += collection.GetKey(ic) + "=" + collection.Get(ic) + ((ic < (collection.Count - 1)) ? delimiter : "");
            return str;
        }

        public static string ToDelimitatedString(this String[] strings, string delimiter)
        {
            string str = "";
            for (int ic = 0; ic < strings.Length; ic++)
                str += strings[ic] + ((ic < (strings.Length - 1)) ? delimiter : "");
            return str;
        }

        public static string ToDateTag(this DateTime aDateTime)
        {
            return string.Format("{0:yyMMdd}", aDateTime);
        }

        public static string ToTimeTag(this DateTime aDateTime)
        {
            return string.Format("{0:yyMMdd.HHmmss}", aDateTime);
        }
        public static string ToTimeMsTag(this DateTime aDateTime)
        {
            return string.Format("{0:HHmmss.fff}", aDateTime);
        }
        public static DateTime FromDateTag(this string aString)
        {
            return DateTime.ParseExact(aString, "yyMMdd", CultureInfo.InvariantCulture);
        }
        /// <summary>
        /// Parses exactly the yyMMdd.HHmmss layout that ToTimeTag writes; ParseExact throws on any
        /// other text.
        /// </summary>
        public static DateTime FromTimeTag(this string aString)
        {
            return DateTime.ParseExact(aString, "yyMMdd.HHmmss", CultureInfo.InvariantCulture);
        }

        public static string ToTimeStamp(this string aString)
        {
            return aString.ToTimeStamp(DateTime.Now);
        }

        public static string ToTimeStamp(this string aString, DateTime timeStamp)
        {
            return string.Format("{0}.{1}", aString, timeStamp.ToTimeTag());
        }

        /// <summary>
        /// Each piece goes through int.Parse, so an empty piece, as from a trailing delimiter,
        /// throws; "1,2,3" with ',' gives {1,2,3}.
        /// </summary>
        public static int[] ToIntegers(this string aString, char delimiter)
        {
            string[] strs = aString.Split(delimiter);
            int[] value = new int[strs.Length];
            for (int ic = 0; ic < strs.Length; ic++)
            {
                value[ic] = int.Parse(strs[ic]);
            }
            return value;
        }
        public static byte[] ToIp4Address(this string aIpAddress)
        {
            byte[] ip = new byte[4];
            string[] itmes = aIpAddress.Split('.');
            try
            {
                ip[0] = byte.Parse(itmes[0]);
                ip[1] = byte.Parse(itmes[1]);
                ip[2] = byte.Parse(itmes[2]);
                ip[3] = byte.Parse(itmes[3]);
            }
            catch {/*do nothing just use 0.0.0.0*/ }
            return ip;
        }

        public static string ToWindowsPath(this string aPath) { return aPath.Replace('/', '\\'); }

        public static string ToUnixPath(this string aPath) { return aPath.Replace('\\', '/'); }

        /// <summary>
        /// Any '/' marks the path as Unix style and a trailing '/' is added if missing; otherwise a
        /// trailing backslash is ensured, so C:\data becomes C:\data\.
        /// </summary>
        public static string ToFolder(this string aPath) 
        {
            bool unix = aPath.Contains('/');

            if (unix)
                return aPath.EndsWith("/") ? aPath : aPath + '/';

            return aPath.EndsWith("\\") ? aPath : aPath + '\\';
        }
    }
}
