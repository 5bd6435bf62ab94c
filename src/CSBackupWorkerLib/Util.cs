/*
 * Converts a long Windows path to its short form through the ANSI Win32 GetShortPathName call.
 */
using System.Runtime.InteropServices;
using System.Text;

namespace CSBackupWorkerLib.Util
{
    public static class Convert
    {
        [DllImport("kernel32.dll", EntryPoint = "GetShortPathNameA", ExactSpelling = true, CharSet = CharSet.Ansi, SetLastError = true)]
        static extern int GetShortPathName(string lpszLongPath, StringBuilder lpszShortPath, int cchBuffer);

        public static string ToShortPathName(string longPathStr)
        {
            // A call with no buffer returns the length needed, including the terminating null,
            // which sizes the builder for the second call that fills it.
            int size = GetShortPathName(longPathStr, null, 0);
            StringBuilder shortPath = new StringBuilder(size);
            GetShortPathName(longPathStr, shortPath, size);
            return shortPath.ToString();
        }
    }
}
