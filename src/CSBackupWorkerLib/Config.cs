/*
 * Loads backup settings from an XML file whose root holds source, destination and optional keep
 * elements, returning null and counting one error when the file does not exist.
 */
using System.IO;
using System.Xml.Linq;
using CSBackupWorkerLib.Logging;

namespace CSBackupWorkerLib.Config
{
    public class ConfigModel
    {
        public string SourceStr;
        public string DestinationStr;
        public int Keep;
    }

    public static class ConfigController
    {
        public static ConfigModel readConfig(string configFileStr, Logger logger)
        {
            logger.logText("Reading config: " + configFileStr);
            if (!File.Exists(configFileStr))
            {
                logger.logText("Config file not found: " + configFileStr);
                logger.addError();
                return null;
            }
            // Elements are read under whatever root the file has; absent source or destination
            // become null, absent keep becomes 0, and non-numeric keep text makes the int cast
            // throw.
            XElement root = XDocument.Load(configFileStr).Root;
            return new ConfigModel
            {
                SourceStr = (string)root.Element("source"),
                DestinationStr = (string)root.Element("destination"),
                Keep = (int?)root.Element("keep") ?? 0
            };
        }
    }
}
