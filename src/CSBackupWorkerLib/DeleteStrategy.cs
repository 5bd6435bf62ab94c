/*
 * Removes older timestamped backup folders from the destination, keeping only the newest Keep of
 * them; a Keep of zero or less, or a missing destination, leaves everything untouched.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using CSBackupWorkerLib.Config;
using CSBackupWorkerLib.Logging;

namespace CSBackupWorkerLib.DeleteStrategy
{
    public class DeleteStrategyWorker
    {
        private readonly ConfigModel configModel;

        public DeleteStrategyWorker(ConfigModel configModel)
        {
            this.configModel = configModel;
        }

        public void applyDeleteFolders(Logger logger)
        {
            if (configModel.Keep <= 0 || !Directory.Exists(configModel.DestinationStr))
            {
                return;
            }
            // Only names that parse exactly in the worker's folder format are considered, so other
            // folders are never deleted. Descending text order is newest first, so with folders
            // new, 2021 and 2020 and Keep 2, the skip leaves only 2020.
            var oldFolders = Directory.GetDirectories(configModel.DestinationStr)
                .Where(dirStr => DateTime.TryParseExact(Path.GetFileName(dirStr), Worker.Worker.FolderFormatStr, CultureInfo.InvariantCulture, DateTimeStyles.None, out _))
                .OrderByDescending(dirStr => dirStr)
                .Skip(configModel.Keep);
            foreach (string dirStr in oldFolders)
            {
                Directory.Delete(dirStr, true);
                logger.logText("Deleted " + dirStr);
            }
        }
    }
}
