/*
 * Exposes the service's settings as static properties. Most are read from appSettings on every
 * access, with a fallback when the key is missing or unparsable. The data source name and
 * credentials come instead from the first security-configuration entry, captured once when the
 * class is first used. Properties differ on bad input: those using Parse or Convert throw on
 * non-numeric text, while those using TryParse fall back to a default. The two thread-count
 * settings also replace zero or negative values with a processor-based count.
 */
using Meldanix.Common;
using Meldanix.Common.Core.Configuration;
using System;
using System.Configuration;
using System.Linq;
using System.Threading;

namespace Meldanix.FullText
{
    public class Configuration
    {
        /// <summary>
        /// One cancellation source for the whole process, created at type initialization and shared
        /// by every user of the class.
        /// </summary>
        internal static readonly CancellationTokenSource Source = new CancellationTokenSource();

        /// <summary>
        /// Read once during type initialization. DataSourceName, ServiceUser and ServicePassword
        /// all return fields of this same instance.
        /// </summary>
        private static readonly DatasourceInformation _DatasourceInformation = SecurityConfigurationSettings.Settings.Datasources.FirstOrDefault().Value;
        private const string dtSearchSubDir = @"dtSearch";

        public static string DataSourceName
        {
            get { return _DatasourceInformation.Name; }
        }

        internal static string ServiceUser {
            get { return _DatasourceInformation.Username; }
        }

        internal static string ServicePassword
        {
            get { return _DatasourceInformation.Password; }
        }

        internal static short ParallelIndexProcessing
        {
            get
            {
                // Defaults to the processor count. A configured value goes through short.Parse, so
                // non-numeric text throws, and zero or a negative value is replaced by the
                // processor count again.
                var threads = (short)Environment.ProcessorCount;
                var setting = ConfigurationManager.AppSettings["parallelIndexProcessing"];
                if (!string.IsNullOrWhiteSpace(setting))
                {
                    threads = short.Parse(setting);
                    if (threads <= 0)
                    {
                        threads = (short)Environment.ProcessorCount;
                    }
                }
                return threads;
            }
        }

        /// <summary>
        /// 75% of the total number of processors.
        /// </summary>
        public static short WorkProcessorConcurrency
        {
            get
            {
                // Rounds up, so 6 processors give 6 × 0.75 = 4.5, then 5, and 1 processor gives
                // 0.75, then 1. The same formula is reapplied when the configured value is zero or
                // negative.
                short threads = Convert.ToInt16(Math.Ceiling(Environment.ProcessorCount * .75));
                string setting = ConfigurationManager.AppSettings["workProcessorConcurrency"];
                if (!string.IsNullOrWhiteSpace(setting))
                {
                    // Convert.ToInt16 throws on non-numeric text or on values outside the short
                    // range rather than falling back.
                    threads = Convert.ToInt16(setting);
                    if (threads <= 0)
                    {
                        threads = Convert.ToInt16(Math.Ceiling(Environment.ProcessorCount * .75));
                    }
                }
                return threads;
            }
        }

        /// <summary>
        /// The maximum number of OCR workers,
        /// default is the number of processors
        /// </summary>
        public static short MaxOCRWorkers
        {
            get
            {
                var maxWorkers = Convert.ToInt16(Environment.ProcessorCount);
                string setting = ConfigurationManager.AppSettings["maxOCRWorkers"];
                if (!string.IsNullOrWhiteSpace(setting))
                {
                    // Non-numeric text makes Convert.ToInt16 throw; otherwise the configured
                    // number is returned as given.
                    maxWorkers = Convert.ToInt16(setting);
                }
                return maxWorkers;
            }
        }

        public static short SearchConcurrency
        {
            get
            {
                // A missing or unparsable value falls back to the processor count instead of
                // throwing. Any parsed number, including zero, is returned unchanged.
                if (Int16.TryParse(ConfigurationManager.AppSettings["fullTextSearchConcurrency"],
                    out short concurrency))
                {
                    return concurrency;
                }

                return Convert.ToInt16(Environment.ProcessorCount);
            }
        }
        
        /// <summary>
        /// Like the other Boolean switches here, this accepts only text bool.TryParse understands,
        /// such as "true" or "False". Anything else, including a missing key, yields false.
        /// </summary>
        public static Boolean ParallelSearching
        {
            get
            {
                if (Boolean.TryParse(ConfigurationManager.AppSettings["fullTextParallelSearch"],
                    out Boolean concurrency))
                {
                    return concurrency;
                }

                return false;
            }
        }

        public static Boolean OmitSummary
        {
            get
            {
                if (Boolean.TryParse(ConfigurationManager.AppSettings["fullTextOmitSummary"],
                    out Boolean omitSummary))
                {
                    return omitSummary;
                }

                return false;
            }
        }

        public static int AutoStopLimit
        {
            get
            {
                // Missing or non-integer text gives 0, as it does for UnFilteredResultMax below.
                if (Int32.TryParse(ConfigurationManager.AppSettings["fullTextAutoStopLimit"],
                    out int autoStopLimit))
                {
                    return autoStopLimit;
                }

                return 0;
            }
        }

        public static int UnFilteredResultMax
        {
            get
            {
                if (Int32.TryParse(ConfigurationManager.AppSettings["fullTextUnFilteredResultMax"],
                    out int unFilteredResultMax))
                {
                    return unFilteredResultMax;
                }

                return 0;
            }
        }

        internal static int Port
        {
            get 
            {
                // Used unless the port key holds text. That text goes through int.Parse, so a
                // non-numeric value throws instead of falling back to 4444.
                var port = 4444;
                string setting = ConfigurationManager.AppSettings["port"];
                if (!string.IsNullOrWhiteSpace(setting))
                {
                    port = int.Parse(setting);
                }
                return port;
            }
        }

        internal static TimeSpan PollingInterval
        {
            get
            {
                var duration = 0;
                int.TryParse(ConfigurationManager.AppSettings["pollingInterval"], out duration);
                // Math.Max sets a floor of five minutes. A missing or bad value parses to 0 and
                // becomes 5, "3" also becomes 5, and "10" stays 10.
                return TimeSpan.FromMinutes(Math.Max(duration, 5)); // 5 minutes.
            }
        }

        internal static TimeSpan ShutdownTimerInterval
        {
            get
            {
                int duration;
                // Any integer is taken as seconds exactly as written, including 0 or negatives.
                // Only missing or unparsable text gives the 30-second default.
                if (int.TryParse(ConfigurationManager.AppSettings["shutdownTimerInterval"], out duration))
                {
                    return TimeSpan.FromSeconds(duration);
                }
                return TimeSpan.FromSeconds(30);
            }
        }

        internal static bool LogPerformance
        {
            get
            {
                bool setting;
                // On failure TryParse leaves the out value false, so a missing key or text other
                // than true/false turns the setting off. LogToFile and Verbose work the same way.
                bool.TryParse(ConfigurationManager.AppSettings["logPerformance"], out setting);
                return setting;
            }
        }

        internal static bool LogToFile
        {
            get
            {
                var setting = false;
                bool.TryParse(ConfigurationManager.AppSettings["logToFile"], out setting);
                return setting;
            }
        }

        internal static bool Verbose
        {
            get
            {
                var verbose = false;
                bool.TryParse(ConfigurationManager.AppSettings["verbose"], out verbose);
                return verbose;
            }
        }

        internal static string DataCaptureServerLocation
        {
            // Returned as stored, which is null when the key is absent. EngineLogging and
            // OCREnginePath below behave the same.
            get { return ConfigurationManager.AppSettings["DataCaptureServerLocation"]; }
        }

        /// <summary>
        /// Taken from the directory of the running executable, not from configuration.
        /// </summary>
        internal static string EnginePath => FilePathUtils.CurrentExecutingDirectory;

        internal static string EngineLogging => ConfigurationManager.AppSettings["EngineLogging"];

        internal static bool SearchOnlyDefault
        {
            get
            {
                if(!bool.TryParse(ConfigurationManager.AppSettings["SearchOnlyDefault"], out var searchOnlyDefault))
                {
                    return false;
                }
                return searchOnlyDefault;
            }
        }

        internal static string OCREnginePath
        {
            get { return ConfigurationManager.AppSettings["OCREnginePath"]; }
        }

        internal static double BackfileTimeout
        {
            get
            {
                // Parsing follows the current culture's number format. When the text does not
                // parse, 1.0 is used.
                if (Double.TryParse(ConfigurationManager.AppSettings["fullTextBackfileTimeout"],
                    out double backfileTimeout))
                {
                    return backfileTimeout;
                }

                return 1.0;
            }
        }

        internal static Boolean RemoveUnassociatedCatalogs
        {
            get
            {
                if (Boolean.TryParse(ConfigurationManager.AppSettings["removeUnassociatedCatalogs"],
                    out Boolean removeCatalogs))
                {
                    return removeCatalogs;
                }

                return false;
            }
        }

        internal static long[] AllowedCatalogIDs
        {
            get {
                // Entries may be separated by commas or semicolons, and each goes through
                // long.Parse. So "1;2, 3" gives [1, 2, 3], while an empty entry, as in "1,,2",
                // throws. A missing or empty setting gives an empty array.
                var value = ConfigurationManager.AppSettings["allowedCatalogIDs"];
                if (!String.IsNullOrEmpty(value))
                {
                    return value.Split(',', ';').Select(s => long.Parse(s)).ToArray();
                }
                return new long[]{ };
            }
        }

        internal static long[] DisallowedCatalogIDs
        {
            get
            {
                var value = ConfigurationManager.AppSettings["disallowedCatalogIDs"];
                if (!String.IsNullOrEmpty(value))
                {
                    // Follows the same parsing rules as AllowedCatalogIDs. Each access re-reads
                    // configuration and builds a new array.
                    return value.Split(',', ';').Select(s => long.Parse(s)).ToArray();
                }
                return new long[] { };
            }
        }

        internal static bool PreferBackfile
        {
            get
            {
                if (bool.TryParse(ConfigurationManager.AppSettings["preferBackfile"], out var preferBackfile))
                {
                    return preferBackfile;
                }
                return false;
            }
        }

        /// <summary>
        /// The max number of folders that an index will accept
        /// </summary>
        internal static int MaxFolderCount
        {
            get
            {
                // Any parsed integer is returned as configured; otherwise the limit is one million
                // folders.
                if (int.TryParse(ConfigurationManager.AppSettings["maxFolderCount"], out var maxFolders))
                {
                    return maxFolders;
                }
                return 1000000;
            }
        }
    }
}
