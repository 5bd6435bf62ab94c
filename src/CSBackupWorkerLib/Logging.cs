/*
 * Writes progress lines to the console and tallies copied files and errors for one run, printing
 * the two counters only when logStatistics is called.
 */
using System;

namespace CSBackupWorkerLib.Logging
{
    public class Logger
    {
        private int filesCopied;
        private int errors;

        public void logText(string textStr)
        {
            Console.WriteLine(textStr);
        }

        public void logBegin()
        {
            logText("# Begin " + DateTime.Now);
        }

        public void logEnd()
        {
            logText("# End " + DateTime.Now);
        }

        public void addError()
        {
            errors++;
        }

        public void addFileCopied()
        {
            filesCopied++;
        }

        /// <summary>
        /// pathStr may be null to leave out the path in parentheses; every call counts one error
        /// through addError, whether or not the stack trace is printed.
        /// </summary>
        public void logError(Exception ex, string pathStr, bool withStackTrace)
        {
            logText("ERROR: " + ex.Message + (pathStr == null ? "" : " (" + pathStr + ")"));
            if (withStackTrace)
            {
                logText(ex.StackTrace);
            }
            addError();
        }

        public void logStatistics()
        {
            logText("Files copied: " + filesCopied + ", errors: " + errors);
        }
    }

    public static class LoggerFactory
    {
        public static Logger getConsoleLogger()
        {
            return new Logger();
        }
    }
}
