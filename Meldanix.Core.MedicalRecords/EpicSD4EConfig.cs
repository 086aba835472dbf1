/*
 * Reads a text settings file once, at first use of the class, and serves typed values from it. The
 * static constructor takes the file path from the SD4EConfigLocation app setting and parses the
 * file into a key/value dictionary. GetConfig hands every data source name the same single
 * instance through the data source cache. If the file is missing, the dictionary stays null and
 * each property returns its fallback.
 */
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Meldanix.Types;
using Meldanix.Data;
using Meldanix.Public;
using System.Configuration;

namespace Meldanix.Core.MedicalRecords
{
    public sealed class EpicSD4EConfig : IEpicSD4EConfig
    {
        /// <summary>
        /// Stays null when the file does not exist, so every property checks for null before
        /// reading.
        /// </summary>
        private Dictionary<string, string> _configHash;
        private static readonly EpicSD4EConfig _instance;

        public static EpicSD4EConfig Instance
        {
            get { return _instance; }
        }

        static EpicSD4EConfig()
        {
            // If the app setting is absent, File.Exists(null) returns false, so the instance is
            // built without settings rather than throwing.
            _instance = new EpicSD4EConfig(ConfigurationManager.AppSettings["SD4EConfigLocation"]);
        }

        public static EpicSD4EConfig GetConfig(string datasourceName)
        {
            // The loader ignores the data source and returns the singleton, so the cache under
            // CacheKey.SD4EConfig only holds one shared object per name.
            return DataSource.GetCachedObject(datasourceName,
                new DatasourceLoader<EpicSD4EConfig>((ds) =>
                {
                    return EpicSD4EConfig.Instance;
                }), CacheKey.SD4EConfig);
        }

        internal EpicSD4EConfig(string filePath)
        {
            if (File.Exists(filePath))
            {
                byte[] configFile = Utility.ReadFile(filePath);
                _configHash = GetConfigSettingsFromString(Encoding.UTF8.GetString(configFile));
            }
        }

        public EpicSD4ESortType Sort
        {
            get
            {
                if (_configHash != null && _configHash.ContainsKey("physicianSort"))
                {
                    // Matching is case-insensitive, so "SignatureName" gives SignatureName; any
                    // unlisted value falls through to None.
                    switch (_configHash["physicianSort"].ToString().ToLower())
                    {
                        case "physnumberalpha":
                            return EpicSD4ESortType.PhysicianIDAlpha;
                        case "physnumbernumeric":
                            return EpicSD4ESortType.PhysicianIDNumeric;
                        case "signaturename":
                            return EpicSD4ESortType.SignatureName;
                    }
                }
                
                return EpicSD4ESortType.None;
            }
        }

        public bool IsFilterPhysiciansByFacility
        {
            get
            {
                // The value must be "true" or "false" in any case, or Convert.ToBoolean throws
                // FormatException.
                return (_configHash != null && _configHash.ContainsKey("filterPhysiciansByFacility") && Convert.ToBoolean(_configHash["filterPhysiciansByFacility"]));
            }
        }

        public string ChartAssigningAuthority
        {
            get
            {
                string chartAssigningAuthority = string.Empty;

                if (_configHash != null)
                {
                    // When the key is absent, TryGetValue sets the out value to null, so a missing
                    // key returns null while a missing file returns an empty string.
                    _configHash.TryGetValue("chartAssigningAuthority", out chartAssigningAuthority);
                }
                
                return chartAssigningAuthority;
            }
        }

        public bool IsServerSidePhysicianSearchEnabled
        {
            get
            {
                return (_configHash != null && _configHash.ContainsKey("enableServerSidePhysicianSearch") &&
                        Convert.ToBoolean(_configHash["enableServerSidePhysicianSearch"]));
            }
        }

        public int MaxSearchResults
        {
            get
            {
                string maxResultStr = "0";
                if (_configHash != null)
                {
                    // A missing key sets maxResultStr to null, which the check below turns into 0;
                    // "maxSearchResults: 50" gives 50, and non-numeric text throws
                    // FormatException.
                    _configHash.TryGetValue("maxSearchResults", out maxResultStr);
                    if (!string.IsNullOrEmpty(maxResultStr))
                    {
                        return Convert.ToInt32(maxResultStr);
                    }
                }

                return 0;
            }
        }

        private static Dictionary<string, string> GetConfigSettingsFromString(string configSettings)
        {
            Dictionary<string, string> resultsHash = new Dictionary<string, string>();
            char[] setting = new char[] { '\n' };
            char[] argSplit = new char[] { ':' };

            // Loop through each setting in configSettings
            foreach (string value in configSettings.Split(setting))
            {
                // Split into key/value pairs
                string[] split = value.Split(argSplit);

                // Lines with no colon, or with more than one such as "a:b:c", are skipped.
                if (split.Length == 2)
                {
                    string key = split[0].Trim();
                    // Trim also strips the trailing '\r' left by splitting CRLF text on '\n'.
                    string val = split[1].Trim();

                    // Add each key/value pair to the dictionary (ignoring empty values)
                    if (key.Length > 0 && val.Length > 0)
                    {
                        // Keys are case-sensitive, and a repeated key makes Add throw
                        // ArgumentException.
                        resultsHash.Add(key, val);
                    }
                }
            }
            return resultsHash;
        }
    }
}
