/*
 * Copies the configured source tree into a new destination subfolder named by the current local
 * time, counting each copied file and logging each failed one. The factory yields null when source
 * or destination is empty or the source folder is missing; the destination itself is created on
 * demand.
 */
using System;
using System.Globalization;
using System.IO;
using CSBackupWorkerLib.Config;
using CSBackupWorkerLib.Logging;

namespace CSBackupWorkerLib.Worker
{
    public class Worker
    {
        /// <summary>
        /// The delete strategy parses folder names with this format, and its fixed-width fields
        /// make text order match time order.
        /// </summary>
        public const string FolderFormatStr = "yyyy-MM-dd_HH-mm-ss";
        private readonly ConfigModel configModel;
        private readonly Logger logger;

        public Worker(ConfigModel configModel, Logger logger)
        {
            this.configModel = configModel;
            this.logger = logger;
        }

        public void run()
        {
            string folderStr = DateTime.Now.ToString(FolderFormatStr, CultureInfo.InvariantCulture);
            copyFolder(configModel.SourceStr, Path.Combine(configModel.DestinationStr, folderStr));
        }

        private void copyFolder(string sourceStr, string targetStr)
        {
            // Files are copied before subfolders are recursed into. A failing file is logged with
            // its path but no stack trace, and the copy goes on; errors from listing folders are
            // not caught here.
            Directory.CreateDirectory(targetStr);
            foreach (string fileStr in Directory.GetFiles(sourceStr))
            {
                try
                {
                    // Copy does not overwrite, so a second run within the same second hits
                    // existing files and counts each one as an error.
                    File.Copy(fileStr, Path.Combine(targetStr, Path.GetFileName(fileStr)));
                    logger.addFileCopied();
                }
                catch (Exception ex)
                {
                    logger.logError(ex, fileStr, false);
                }
            }
            foreach (string dirStr in Directory.GetDirectories(sourceStr))
            {
                copyFolder(dirStr, Path.Combine(targetStr, Path.GetFileName(dirStr)));
            }
        }
    }

    public static class WorkerFactory
    {
        public static Worker createWorker(ConfigModel configModel, Logger logger)
        {
            if (string.IsNullOrEmpty(configModel.SourceStr) || string.IsNullOrEmpty(configModel.DestinationStr) || !Directory.Exists(configModel.SourceStr))
            {
                return null;
            }
            return new Worker(configModel, logger);
        }
    }
}
