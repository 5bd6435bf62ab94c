/*
 * Manually checks the conversion of a long directory path to its short form, then creates a hard
 * link inside that directory using short names. It prints the short form of a file path built from
 * the long directory and from the already shortened one, so the two can be compared. Results go to
 * the console, and the program waits for Enter before it closes.
 */
using System;
using System.Runtime.InteropServices;
using CSBackupWorkerLib.Util;
using Convert = CSBackupWorkerLib.Util.Convert;

namespace ConvertPathnameTest
{
    class MainTest
    {
        /// <summary>
        /// This binds the ANSI entry point. A nonzero result means success, and SetLastError keeps
        /// the Win32 error code available after a failure.
        /// </summary>
        [DllImport("kernel32.dll", EntryPoint = "CreateHardLinkA", ExactSpelling = true, CharSet = CharSet.Ansi, SetLastError = true)]
        static extern int CreateHardLink(
            string lpFileName,
            string lpExistingFileName,
            IntPtr lpSecurityAttributes);

        static void Main(string[] args)
        {
            // The trailing backslash lets file names be appended by plain concatenation below.
            string pathStr1 = @"C:\temp\0123456789012345678901234567890123456789\0123456789012345678901234567890123456789\0123456789012345678901234567890123456789\0123456789012345678901234567890123456789\0123456789012345678901234567890123456789\0123456789012345678901234567890123\";
            string shortPathStr = Convert.ToShortPathName(pathStr1);

            Console.WriteLine("------------------------------------");

            string testFileName = @"0123456789012345678a.txt";
            string shortTest1FileStr = Convert.ToShortPathName(pathStr1 + testFileName);
            // This converts a path whose directory part is already short but whose file name is
            // long.
            string shortTest2FileStr = Convert.ToShortPathName(shortPathStr + testFileName);
            Console.WriteLine("shortTest1FileStr: {0}", shortTest1FileStr);
            Console.WriteLine("shortTest2FileStr: {0}", shortTest2FileStr);
            Console.WriteLine("------------------------------------");


            Console.WriteLine("This program lists all the files in the directory.");
            Console.WriteLine("Long: {0}", pathStr1);
            Console.WriteLine("Short: {0}", shortPathStr);
            string srcFileName = @"aaaaaaa.txt";
            string destFileName = @"0123456789012345678a.txt";
            string shortSrcFileStr = shortPathStr + srcFileName;
            string shortDestFileStr = shortPathStr + destFileName;
            Console.WriteLine("shortSrcFileStr: {0}", shortSrcFileStr);
            Console.WriteLine("shortDestFileStr: {0}", shortDestFileStr);

            // The source file aaaaaaa.txt must already exist in that directory, and the link name
            // must not exist yet.
            createHardLink(shortSrcFileStr, shortDestFileStr);


            Console.ReadLine();
        }

        private static void createHardLink(string sourcePath, string destPath)
        {
            // The Win32 argument order is the new link name first and the existing file second, so
            // destPath becomes the link.
            long retVal = MainTest.CreateHardLink(destPath, sourcePath, IntPtr.Zero);
            if (retVal == 0)
            {
                Console.WriteLine("ERROR");
            }
            Console.WriteLine("ret: {0}", retVal);

        }
    }
}
