using System.IO;
using System.Linq;

namespace Start
{
    /// <summary>
    /// The files written as folder + "\" + name (the CLIA module's C:\PELNOVIK\MCU\CLIA\Users.Dat).
    /// On Windows they are the folder's files; under Mono, where '\' is part of a file name, they are
    /// the names in the parent folder that begin with folder + "\".
    /// </summary>
    public static class FolderFiles
    {
        /// <summary>The names after folder\ of those files; none when there is no parent folder.</summary>
        public static string[] NamesIn(string folder)
        {
            string prefix = Path.GetFullPath(folder + @"\");
            string parent = Path.GetDirectoryName(prefix);
            if (!Directory.Exists(parent))
                return new string[0];
            return Directory.GetFiles(parent, Path.GetFileName(prefix) + "*").Select(f => f.Substring(prefix.Length)).ToArray();
        }
    }
}
