/*
 * Loads the storage settings for the Meldanix.PlatterManagement config section and keeps them in
 * one shared instance. The config system calls ConfigurationHandler.Create with the section's XML,
 * and the XML constructor fills the alias list and the numeric, boolean and TimeSpan settings from
 * it. The static Settings property asks ConfigurationManager for that section once. If there is no
 * section, it uses an instance with defaults only. After loading, callers read the values through
 * read-only properties.
 */
using System;
using System.Configuration;
using System.Globalization;
using System.IO;
using System.Xml;

using Meldanix.Logging;
using Meldanix.PlatterManagement;
using Meldanix.PlatterManagement.Dependencies;

namespace Meldanix.Core.PlatterManagement
{
    /// <summary>
    /// Storage settings read once from the "Meldanix.PlatterManagement" config section; every field
    /// keeps its initializer default when its node or value attribute is absent or empty.
    /// </summary>
    internal class ConfigurationSettings : IConfigurationSettings
    {
        /// <summary>
        /// This field has no initializer, so PmFileAccess returns 0 unless FileAccess/PMAccessLevel
        /// supplies a value.
        /// </summary>
        private long _pmAccessLevel;
        private DiskgroupAliasList _aliasList = new DiskgroupAliasList();
        /// <summary>
        /// The defaults 75, 60, 500 and 10 are what the getters return when the matching node is
        /// absent, its value attribute is missing or empty, or parsing stopped before reaching it.
        /// </summary>
        private long _emcThreshold = 75;
        private string _pmCacheLocation = String.Empty;
        private long _pmCacheTimeout = 60;
        private long _pmCacheSize = 500;
        private int _downloadServiceTimeout = 10;
        /// <summary>
        /// This is five minutes unless TemporaryFiles/TempFileExpirationThreshold parses as a
        /// TimeSpan.
        /// </summary>
        public TimeSpan TempFileExpirationThreshold { get; private set; } = TimeSpan.FromMinutes(5);

        /// <summary>
        /// Reads the sections in a fixed order inside one try block: aliases,
        /// ForeignStorageDevices, FileAccess, OnBaseCloud, Logging, then TemporaryFiles. A
        /// conversion failure (for example value="abc" on EMCTHRESHOLD) leaves the block. Settings
        /// parsed before it keep their values, every later one keeps its default, and the error is
        /// logged, not rethrown.
        /// </summary>
        internal ConfigurationSettings(XmlNode pmConfigNode)
        {
            try
            {
                XmlNodeList aliases = pmConfigNode.SelectNodes("DiskgroupAlias/Alias");
                foreach (XmlNode aliasNode in aliases)
                {
                    // An alias needs oldname and newname both present and non-empty. Otherwise the
                    // entry is logged and skipped, and the loop goes on with the next Alias node.
                    if ((aliasNode.Attributes["oldname"] != null) && (aliasNode.Attributes["oldname"].Value.Length > 0) &&
                        (aliasNode.Attributes["newname"] != null) && (aliasNode.Attributes["newname"].Value.Length > 0))
                    {
                        DiskGroupAliasType diskGroupType = DiskGroupAliasType.WINDOWS;

                        // The match is case-insensitive, so "unix" or "UNIX" both give UNIX. A
                        // missing type attribute or any other text leaves WINDOWS.
                        if ((aliasNode.Attributes["type"] != null) && (string.Compare(aliasNode.Attributes["type"].Value, "Unix", true, CultureInfo.InvariantCulture) == 0))
                        {
                            diskGroupType = DiskGroupAliasType.UNIX;
                        }

                        DiskgroupAlias da = new DiskgroupAlias(aliasNode.Attributes["oldname"].Value, aliasNode.Attributes["newname"].Value, diskGroupType);
                        _aliasList.Add(da);
                    }
                    else
                    {
                        ErrorViewerWriter.Write(0, "Bad '.config' entry in Meldanix.PlatterManagement.DiskgroupAlias");
                    }
                }

                XmlNode foreignStorageDevices = pmConfigNode.SelectSingleNode("ForeignStorageDevices");
                if (foreignStorageDevices != null)
                {
                    XmlNode configNode = foreignStorageDevices.SelectSingleNode("EMCTHRESHOLD");
                    if (configNode != null)
                    {
                        XmlAttribute valueAttribute = configNode.Attributes["value"];
                        if (valueAttribute != null && valueAttribute.Value.Length > 0)
                        {
                            // Convert.ToInt64 throws on non-numeric or out-of-range text, which
                            // ends all further parsing through the outer catch. The same holds for
                            // the cache timeout, size and access level below.
                            _emcThreshold = Convert.ToInt64(valueAttribute.Value);
                        }
                    }

                    configNode = foreignStorageDevices.SelectSingleNode("PmCacheLocation");
                    if (configNode != null)
                    {
                        XmlAttribute valueAttribute = configNode.Attributes["value"];
                        if (valueAttribute != null && valueAttribute.Value.Length > 0)
                        {
                            _pmCacheLocation = valueAttribute.Value;
                        }
                    }

                    configNode = foreignStorageDevices.SelectSingleNode("PmCacheTimeout");
                    if (configNode != null)
                    {
                        XmlAttribute valueAttribute = configNode.Attributes["value"];
                        if (valueAttribute != null && valueAttribute.Value.Length > 0)
                        {
                            _pmCacheTimeout = Convert.ToInt64(valueAttribute.Value);
                        }
                    }

                    configNode = foreignStorageDevices.SelectSingleNode("PmCacheSize");
                    if (configNode != null)
                    {
                        XmlAttribute valueAttribute = configNode.Attributes["value"];
                        if (valueAttribute != null && valueAttribute.Value.Length > 0)
                        {
                            _pmCacheSize = Convert.ToInt64(valueAttribute.Value);
                        }
                    }
                }

                XmlNode fileAccess = pmConfigNode.SelectSingleNode("FileAccess");
                if (fileAccess != null)
                {
                    XmlNode configNode = fileAccess.SelectSingleNode("PMAccessLevel");
                    if (configNode != null)
                    {
                        XmlAttribute valueAttribute = configNode.Attributes["value"];
                        if (valueAttribute != null && valueAttribute.Value.Length > 0)
                        {
                            _pmAccessLevel = Convert.ToInt64(valueAttribute.Value);
                        }
                    }
                }

                XmlNode onBaseCloudNode = pmConfigNode.SelectSingleNode("OnBaseCloud");
                if (onBaseCloudNode != null)
                {
                    XmlNode downloadServiceTimeOutNode = onBaseCloudNode.SelectSingleNode("DownloadServiceTimeout");
                    if (downloadServiceTimeOutNode != null)
                    {
                        XmlAttribute valueAttribute = downloadServiceTimeOutNode.Attributes["value"];
                        if (valueAttribute != null && valueAttribute.Value.Length > 0)
                        {
                            // This is an Int32 conversion, so a value above 2147483647 overflows
                            // and stops parsing like any other bad number.
                            _downloadServiceTimeout = Convert.ToInt32(valueAttribute.Value);
                        }
                    }
                }

                XmlNode loggingNode = pmConfigNode.SelectSingleNode("Logging");
                if (loggingNode != null)
                {
                    XmlNode fileIODetailNode = loggingNode.SelectSingleNode("FileIODetail");
                    if (fileIODetailNode != null)
                    {
                        XmlAttribute valueAttribute = fileIODetailNode.Attributes["value"];
                        if (valueAttribute != null && valueAttribute.Value.Length > 0)
                        {
                            Boolean shouldLogFileIO = false;
                            // TryParse accepts "true" or "false" in any letter case. Anything
                            // else, such as "1", leaves the flag at false without logging an
                            // error.
                            if (Boolean.TryParse(valueAttribute.Value, out shouldLogFileIO))
                            {
                                ShouldLogFileIODetails = shouldLogFileIO;
                            }
                        }
                    }
                }

                XmlNode temporaryFilesNode = pmConfigNode.SelectSingleNode("TemporaryFiles");
                if (temporaryFilesNode != null)
                {
                    XmlNode tempFileExpirationThresholdNode = temporaryFilesNode.SelectSingleNode("TempFileExpirationThreshold");
                    if (tempFileExpirationThresholdNode != null)
                    {
                        XmlAttribute valueAttribute = tempFileExpirationThresholdNode.Attributes["value"];
                        if (valueAttribute != null && valueAttribute.Value.Length > 0)
                        {
                            TimeSpan threshold;
                            // TryParse reads "00:10:00" as ten minutes but a bare "10" as ten
                            // days. Text it cannot parse keeps the five-minute default without an
                            // error.
                            if (TimeSpan.TryParse(valueAttribute.Value, out threshold))
                            {
                                TempFileExpirationThreshold = threshold;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Logs both a generic message and the exception itself. The instance is still
                // returned to the config system, holding whatever was parsed before the failure.
                ErrorViewerWriter.Write(0, "Bad '.config' entry in Meldanix.PlatterManagement");
                ErrorViewerWriter.Write(ex);
            }
        }

        /// <summary>
        /// Used when no section is found: the alias list is empty and every setting has its
        /// initializer default.
        /// </summary>
        internal ConfigurationSettings()
        {
        }

        // using double-check lock technique to create settings object once when needed
        internal static ConfigurationSettings Settings
        {
            get
            {
                // Double-checked locking: the outer test skips the lock once a value exists, and
                // the inner tests let only one thread load the section or build the fallback.
                if (_settings == null)
                {
                    lock (_settingsLock)
                    {
                        // GetSection returns whatever the section's handler created, and the cast
                        // expects a ConfigurationSettings. A null result means there is no such
                        // section.
                        if (_settings == null)
                            _settings = (ConfigurationSettings)ConfigurationManager.GetSection("Meldanix.PlatterManagement");

                        if (_settings == null)
                            _settings = new ConfigurationSettings();
                    }
                }
                return _settings;
            }
        }

        public DiskgroupAliasList AliasList
        {
            get { return _aliasList; }
        }

        /// <summary>
        /// Lookup is delegated to the alias list's Find. Only the XML constructor fills that list.
        /// </summary>
        public DiskgroupAlias GetAlias(string inPath)
        {
            return _aliasList.Find(inPath);
        }

        public long EmcThreshold
        {
            get { return _emcThreshold; }
        }

        public string PmCacheLocation
        {
            get { return _pmCacheLocation; }
        }

        public long PmCacheTimeout
        {
            get { return _pmCacheTimeout; }
        }

        public long PmCacheSize
        {
            get { return _pmCacheSize; }
        }

        public long PmFileAccess
        {
            get { return _pmAccessLevel; }
        }

        public int DownloadServiceTimeout { get { return _downloadServiceTimeout; } }

        /// <summary>
        /// Defaults to false and is set only by a parsable Logging/FileIODetail value.
        /// </summary>
        public Boolean ShouldLogFileIODetails { get; private set; }

        static private ConfigurationSettings _settings = null;
        static private object _settingsLock = new object();
    }

    /// <summary>
    /// Section handler: Create turns the section's XmlNode into a new ConfigurationSettings and
    /// ignores the parent and context arguments.
    /// </summary>
    internal class ConfigurationHandler : IConfigurationSectionHandler
    {
        internal ConfigurationHandler()
        {
        }

        #region IConfigurationSectionHandler Members

        public object Create(object parent, object httpContext, XmlNode node)
        {
            return new ConfigurationSettings(node);
        }
        #endregion
    }
}
