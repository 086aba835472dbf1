/*
 * Finds the broker's exe config file through the ImagePath of the BrokerService entry under
 * ControlSet001 and opens it. Without that registry key, no file name is set on the map before it
 * is opened.
 */
using Microsoft.Win32;
using System;
using System.Configuration;

namespace Meldanix.Core.Applications.DocumentTransfer
{
    public class DocumentTransferConfiguration
    {
        private static string ConfigFileName = @"Meldanix.Applications.DocumentTransfer.Broker.exe.config";

        public static System.Configuration.Configuration GetConfigSettings()
        {
            ExeConfigurationFileMap configFile = new ExeConfigurationFileMap();

            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(@"SYSTEM\ControlSet001\Services\BrokerService"))
            {
                if (key != null)
                {
                    string path = Convert.ToString(key.GetValue("ImagePath"));
                    // Start index 1 skips the opening quote of a quoted ImagePath, and the length
                    // is the index of the last backslash. For a quoted value C:\Svc\b.exe, the
                    // last backslash is at index 7, so Substring(1, 7) yields C:\Svc\ with its
                    // trailing backslash.
                    string directoryPath = path.Substring(1, path.LastIndexOf("\\"));
                    configFile.ExeConfigFilename = directoryPath + ConfigFileName;
                }
            }

            return ConfigurationManager.OpenMappedExeConfiguration(configFile, ConfigurationUserLevel.None);
        }
    }
}
