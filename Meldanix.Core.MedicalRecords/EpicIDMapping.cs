using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Meldanix.Core.MedicalRecords
{
    /// <summary>
    /// Encapsulates a mapping file that provides a mapping from EpicUserName to OnBaseUserName.
    /// </summary>
    public class EpicIDMapping
    {
        /// <summary>
        /// Initializes a new EpicIDMapping instance.
        /// </summary>
        /// <param name="mapping">Dictionary of Epic User Name/OnBase User Name key-value pairs</param>
        private EpicIDMapping(IDictionary<string, string> mapping)
        {
            _mapping = mapping;
        }

        /// <summary>
        /// Gets the OnBaseUserName for the specified EpicUserName from this mapping.
        /// </summary>
        /// <param name="epicUserName">The Epic User Name to get the mapping for</param>
        /// <returns>The matching OnBaseUserName for the specified EpicUserName</returns>
        /// <exception cref="KeyNotFoundException">Thrown when the EpicUserName cannot be found in the mapping.</exception>
        public string GetMappedUser(string epicUserName)
        {
            var normalizedName = generateKey(epicUserName);

            if (!_mapping.ContainsKey(normalizedName))
            {
                // The message shows the normalized key, not the name as passed in.
                throw new KeyNotFoundException(string.Format("No mapping was found for Epic user {0}.", normalizedName));
            }

            return _mapping[normalizedName];
        }

        /// <summary>
        /// Attempts to retrieve the OnBaseUserName for the specified EpicUserName from this mapping.
        /// </summary>
        /// <param name="epicUserName">The Epic User Name to get the mapping for</param>
        /// <param name="onBaseUserName">The matching OnBaseUserName for the specified EpicUserName</param>
        /// <returns>True if a mapping was found, otherwise false</returns>
        public bool TryGetMappedUser(string epicUserName, out string onBaseUserName)
        {
            var normalizedName = generateKey(epicUserName);

            return _mapping.TryGetValue(normalizedName, out onBaseUserName);
        }

        /// <summary>
        /// Gets the EpicIDMapping for the specified datasource.
        /// </summary>
        /// <param name="datasourceName">The datasource to get the mapping for</param>
        /// <param name="mappingFileLocation">The absolute location of the ID mapping file to read from</param>
        public static EpicIDMapping GetMapping(string datasourceName, string mappingFileLocation)
        {
            // The loader runs only when nothing is cached for this data source under
            // CacheKey.EpicIDMapping. Once a mapping is cached, a different mappingFileLocation
            // for the same data source is not read.
            return DataSource.GetCachedObject(datasourceName, new DatasourceLoader<EpicIDMapping>((ds) =>
            {
                return getMappingFromFile(mappingFileLocation);
            }), CacheKey.EpicIDMapping);
        }

        private static EpicIDMapping getMappingFromFile(string fileLocation)
        {
            // A missing file raises FileNotFoundException. Opening a file that exists can still
            // fail with the usual FileStream exceptions.
            if (File.Exists(fileLocation))
            {
                using (Stream fileStream = new FileStream(fileLocation, FileMode.Open, FileAccess.Read))
                using (StreamReader reader = new StreamReader(fileStream))
                {
                    var dict = new Dictionary<string, string>();
                    string line;
                    while ((line = reader.ReadLine()) != null)
                    {
                        if (!string.IsNullOrWhiteSpace(line))
                        {
                            // Each non-blank line must be exactly "epicUser;onBaseUser". A second
                            // semicolon, or none at all, makes the whole file fail rather than
                            // skipping the line.
                            var parts = line.Split(';');
                            if (parts.Length != 2)
                                throw new InvalidDataException("Epic ID mapping file has an invalid format. There may only be two entries per line.");

                            // The Epic name is normalized to match generateKey at lookup time. The
                            // OnBase name is only trimmed, so its case is kept as written in the
                            // file.
                            var epicUser = generateKey(parts[0]);
                            var onBaseUser = parts[1].Trim();

                            if (string.IsNullOrWhiteSpace(epicUser))
                                throw new InvalidDataException("Could not process Epic ID mapping file. A blank Epic ID was encountered.");
                            if (string.IsNullOrWhiteSpace(onBaseUser))
                                throw new InvalidDataException("Could not process Epic ID mapping file. A blank OnBase ID was encountered.");
                            // Duplicates are detected after normalization, so "JSmith" and "jsmith
                            // " on different lines are rejected together.
                            if (dict.ContainsKey(epicUser))
                                throw new InvalidDataException(string.Format("Could not process Epic ID mapping file. The Epic ID mapping file contains more than one entry for user {0}.", epicUser));

                            // The dictionary is built only if every line is valid. Any bad line
                            // throws, and no partial mapping is returned.
                            dict.Add(epicUser, onBaseUser);
                        }
                    }
                    return new EpicIDMapping(dict);
                }
            }
            else
            {
                throw new FileNotFoundException("Could not open the Epic ID mapping file. Check that the application server configuration is correct, and that the file is accessible from the application server.");
            }
        }

        /// <summary>
        /// Normalizes the string epicUserName to create a dictionary key for the mapping dictionary.
        /// </summary>
        private static string generateKey(string epicUserName)
        {
            // Lookups and file loading both go through this, so a key matches regardless of case
            // or surrounding spaces. For example, "  JSmith " and "jsmith" give the same key. A
            // null name throws NullReferenceException here.
            return epicUserName.Trim().ToLowerInvariant();
        }

        private IDictionary<string, string> _mapping = null;
    }
}
