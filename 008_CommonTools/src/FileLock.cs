/*
 * Opens a file through a FileStream that other processes may read but not write while it is held,
 * and reports through IsLocked whether the open worked. Write access creates or truncates the
 * file, Read access opens only an existing file, and any other access value leaves the file
 * unopened. Failures are logged through DebugTrace.LogException instead of thrown, so callers must
 * check IsLocked before using LockedStream, and they must dispose the object to release the file.
 */
using System;
using System.IO;

namespace CommonTools
{
    public class FileLock : IDisposable
    {
        private FileStream      _LockedStream;
        private bool            _IsLocked;
        public FileStream       LockedStream { get { return _LockedStream; } }

        public FileLock(string path, FileAccess access)
        {
            _IsLocked = false;
            
            if (access == FileAccess.Write)
            {
                try
                {
                    // FileShare.Read lets other readers in but makes any other open for writing
                    // fail, which is what StringTools.Save waits out.
                    _LockedStream = new FileStream(
                        path,
                        FileMode.Create,
                        access,
                        FileShare.Read);
                    _IsLocked = true;
                }
                catch (Exception ex)
                {
                    DebugTrace.LogException(ex);
                    // just catch the exception
                }
            }

            else if (access == FileAccess.Read)
            {
                if (File.Exists(path) == true)
                { 
                    try
                    {
                        _LockedStream = new FileStream(
                            path,
                            FileMode.Open, 
                            access, 
                            FileShare.Read);
                        _IsLocked = true;
                    }
                    catch (Exception ex)
                    {
                        DebugTrace.LogException(ex);
                        // just catch the exception
                    }
                }
            }
            
            return;
        }

        public bool IsLocked
        {
            get { return _IsLocked; }
        }
 
        #region IDisposable Members

        public void Dispose()
        {
            if (_LockedStream != null) 
                _LockedStream.Dispose();
            return;
        }
        #endregion
    }
}
