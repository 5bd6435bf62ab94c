/*
 * Integration tests that run the CSBackup and ConvertPathnameTest assemblies in-process through
 * their entry points. They check the console text printed and the folders left behind. Each test
 * works in its own temporary working directory, so relative paths such as config.xml, source and
 * dest resolve inside it. runMain captures standard output for one run. writeConfig lays out a
 * source tree, a destination holding two dated folders and one undated folder, and a config file
 * pointing at them.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Xunit;

namespace CSBackupTest
{
    // one class: the tests change the working folder and the console
    public class ProgramTest
    {
        /// <summary>
        /// xUnit builds a new instance for every test, so each test starts in an empty temporary
        /// folder.
        /// </summary>
        public ProgramTest()
        {
            Directory.SetCurrentDirectory(Directory.CreateTempSubdirectory().FullName);
        }

        private static string runMain(string programStr, params string[] args)
        {
            StringWriter output = new StringWriter();
            Console.SetOut(output);
            // An empty input reader makes any read from standard input see end of input instead of
            // waiting.
            Console.SetIn(new StringReader(""));
            // The entry point is static, so the target is null, and the argument array is wrapped
            // once because Main takes a single string array.
            Assembly.Load(programStr).EntryPoint.Invoke(null, new object[] { args });
            return output.ToString();
        }

        private static void writeConfig(string keepStr)
        {
            Directory.CreateDirectory("source/sub");
            File.WriteAllText("source/sub/a.txt", "hello");
            foreach (string nameStr in new[] { "2020-01-01_00-00-00", "2021-01-01_00-00-00", "other" })
            {
                Directory.CreateDirectory("dest/" + nameStr);
            }
            File.WriteAllText("config.xml", "<config><source>source</source><destination>dest</destination>" + keepStr + "</config>");
        }

        [Fact]
        public void backupCopiesFilesAndDeletesOldestFolder()
        {
            writeConfig("<keep>2</keep>");
            Assert.Contains("errors: 0", runMain("CSBackup", "config.xml"));
            // Sorting fixes the positions: the 2021 folder comes first, the new timestamped folder
            // is in the middle and "other" is last, while keep 2 has removed the 2020 folder.
            string[] folders = Directory.GetDirectories("dest").Select(Path.GetFileName).Order().ToArray();
            Assert.Equal(3, folders.Length);
            Assert.Equal("2021-01-01_00-00-00", folders[0]);
            Assert.Equal("other", folders[2]);
            Assert.Equal("hello", File.ReadAllText("dest/" + folders[1] + "/sub/a.txt"));
        }

        [Fact]
        public void uncopiedFileIsCountedAndKeepZeroDeletesNothing()
        {
            writeConfig("");
            // A symbolic link to a missing target is listed as a file but cannot be copied, which
            // produces the single error.
            File.CreateSymbolicLink("source/gone.txt", "/nowhere");
            string outStr = runMain("CSBackup", "config.xml");
            Assert.Contains("gone.txt", outStr);
            Assert.Contains("Files copied: 1, errors: 1", outStr);
            // Without a keep element, Keep is 0, so the three existing folders stay beside the new
            // one.
            Assert.Equal(4, Directory.GetDirectories("dest").Length);
        }

        [Fact]
        public void configMistakesCountAnError()
        {
            string outStr = runMain("CSBackup");
            Assert.Contains("not found: " + Path.GetFullPath("config.xml"), outStr);
            Assert.Contains("errors: 1", outStr);
            File.WriteAllText("config.xml", "<config><source>missing</source><destination>dest</destination></config>");
            outStr = runMain("CSBackup");
            Assert.Contains("No valid configuration!", outStr);
            Assert.Contains("errors: 1", outStr);
            File.WriteAllText("config.xml", "<config>");
            Assert.Contains("errors: 1", runMain("CSBackup"));
        }

        [Fact]
        public void convertPathnameMakesHardLink()
        {
            string longStr = "C:/temp/" + string.Concat(Enumerable.Repeat("0123456789012345678901234567890123456789/", 5)) + "0123456789012345678901234567890123/";
            Directory.CreateDirectory(longStr);
            File.WriteAllText(longStr + "aaaaaaa.txt", "a");
            Assert.Contains("ret: 1", runMain("ConvertPathnameTest"));
            // a hard link shows what is written to its source
            File.AppendAllText(longStr + "aaaaaaa.txt", "b");
            Assert.Equal("ab", File.ReadAllText(longStr + "0123456789012345678a.txt"));
            // A second run against the same files is expected to report ERROR.
            Assert.Contains("ERROR", runMain("ConvertPathnameTest"));
        }
    }
}
