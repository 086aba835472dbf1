using System;
using System.Configuration;
using System.Xml;

namespace Meldanix.Web.ManagementConsole
{
    /// <summary>
    /// Protects and reads the custom sections of a web.config file through the configuration
    /// API, which decrypts a protected section when it is read.
    /// </summary>
    internal static class EncryptionProvider
    {
        /// <summary>
        /// Opens the configuration file at the given path.
        /// </summary>
        public static System.Configuration.Configuration ReadEncryptedSettings(string configPath, string sectionName)
        {
            ExeConfigurationFileMap map = new ExeConfigurationFileMap { ExeConfigFilename = configPath };
            return ConfigurationManager.OpenMappedExeConfiguration(map, ConfigurationUserLevel.None);
        }

        /// <summary>
        /// True when the section is present and protected.
        /// </summary>
        public static bool IsEncrypted(string configPath, string sectionName)
        {
            ConfigurationSection section = ReadEncryptedSettings(configPath, sectionName).GetSection(sectionName);
            return section != null && section.SectionInformation.IsProtected;
        }

        /// <summary>
        /// The value attribute of the section's element named keyName, decrypted; null when the
        /// section or the element is missing.
        /// </summary>
        public static string ReadEncryptedKey(string configPath, string sectionName, string keyName)
        {
            ConfigurationSection section = ReadEncryptedSettings(configPath, sectionName).GetSection(sectionName);
            string rawXml = section == null ? null : section.SectionInformation.GetRawXml();
            if (String.IsNullOrEmpty(rawXml))
            {
                return null;
            }
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(rawXml);
            XmlElement key = doc.DocumentElement[keyName];
            return key == null ? null : key.GetAttribute("value");
        }

        /// <summary>
        /// Protects the section with the default protected configuration provider and saves the
        /// file; a missing or already protected section is left as it is.
        /// </summary>
        public static void Encrypt(string configPath, string sectionName)
        {
            System.Configuration.Configuration configuration = ReadEncryptedSettings(configPath, sectionName);
            ConfigurationSection section = configuration.GetSection(sectionName);
            if (section != null && !section.SectionInformation.IsProtected)
            {
                section.SectionInformation.ProtectSection(null);
                section.SectionInformation.ForceSave = true;
                configuration.Save(ConfigurationSaveMode.Modified);
            }
        }

        /// <summary>
        /// Removes the protection of the section and saves the file; a missing or plain section is
        /// left as it is.
        /// </summary>
        public static void Decrypt(string configPath, string sectionName)
        {
            System.Configuration.Configuration configuration = ReadEncryptedSettings(configPath, sectionName);
            ConfigurationSection section = configuration.GetSection(sectionName);
            if (section != null && section.SectionInformation.IsProtected)
            {
                section.SectionInformation.UnprotectSection();
                section.SectionInformation.ForceSave = true;
                configuration.Save(ConfigurationSaveMode.Modified);
            }
        }
    }
}
