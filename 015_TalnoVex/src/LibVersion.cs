using System;
using System.Reflection;

namespace TalnoVex
{
    public class LibVersion
    {
        /// <summary>
        /// Returns "Major.Minor.Build" of the assembly that contains LibVersion, e.g. "1.4.2" for
        /// 1.4.2.0.
        /// </summary>
        public string GetLibVersion()
        {
            Version version = Assembly.GetExecutingAssembly().GetName().Version;
            return version.Major.ToString() + "." +
                        version.Minor.ToString() + "." +
                        version.Build.ToString();
        }
    }
}
