/*
 * Runs a backup from the console. It reads a configuration file named by the first argument, or
 * config.xml in the current directory, runs a worker built from that configuration, and then
 * applies the folder delete strategy. One console logger is shared by every step. Begin,
 * statistics and end are logged whether a step throws or not. An exception from reading the
 * configuration or from the worker skips the delete strategy.
 */
using System;
using System.Reflection;
using System.Security.Cryptography;
using System.Security.Policy;
using CSBackupWorkerLib.Config;
using CSBackupWorkerLib.DeleteStrategy;
using CSBackupWorkerLib.Logging;
using CSBackupWorkerLib.Util;
using CSBackupWorkerLib.Worker;

namespace CSBackup
{
    class CSBackupMain
    {
        static void Main(string[] args)
        {
            // create logger: console
            Logger logger = LoggerFactory.getConsoleLogger();
            // The version line is written before logBegin, so it heads the output.
            logVersion(logger);

            logger.logBegin();

            try
            {
                string configFileStr = getConfigFileNameStr(args);
                ConfigModel configModel = ConfigController.readConfig(configFileStr, logger);
                // check for valid configuration
                if (configModel != null)
                {
                    // The delete strategy still runs when no worker could be created, because
                    // doWork only logs that case and does not throw.
                    doWork(logger, configModel);
                    applyDeleteStrategy(logger, configModel);
                }
            }
            catch (Exception ex)
            {
                logger.logError(ex, null, true);
            }
            // These run after a caught exception and after a null configuration too, so statistics
            // and the end marker are always written.
            logger.logStatistics();
            logger.logEnd();
        }

        private static void logVersion(Logger logger)
        {
            Assembly assembly = Assembly.GetExecutingAssembly();
            string versionStr = assembly.GetName().Version.ToString();
            logger.logText("# CSBackup Version " + versionStr);
        }

        private static void doWork(Logger logger, ConfigModel configModel)
        {
            Worker worker = WorkerFactory.createWorker(configModel, logger);
            // create worker
            if (worker != null)
            {
                // do your work
                worker.run();
            }
            else
            {
                logger.logText("No valid configuration!");
                // Besides the message, the missing worker is recorded as an error on the logger.
                logger.addError();
            }
        }

        private static void applyDeleteStrategy(Logger logger, ConfigModel configModel)
        {
            DeleteStrategyWorker delStratWorker = new DeleteStrategyWorker(configModel);
            delStratWorker.applyDeleteFolders(logger);
        }


        /// <summary>
        /// get the configuration file name out of an string array
        /// the first found item will be interpretet as filename
        /// </summary>
        private static string getConfigFileNameStr(string[] args)
        {
            string retStr = null;

            // Only the first argument is read and any further arguments are ignored.
            if (args.Length > 0)
            {
                // take the first item as name
                retStr = args[0];
            }

            // if not given on command line use default: <current_directory>\\config.xml
            if (retStr == null)
            {
                // For example, with current directory C:\backup the result is
                // C:\backup\config.xml.
                retStr = System.IO.Path.Combine(System.Environment.CurrentDirectory, "config.xml");
            }

            return retStr;
        }

    }
}
