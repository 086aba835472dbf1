using System;
using System.ComponentModel.Design;
using System.Configuration;
using System.IO;
using System.Data;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Timers;
using System.Activities;
using Meldanix.Core;
using Microsoft.Extensions.Logging;
using Meldanix.Logging;

namespace Meldanix.Integrations.Server
{
    /// <summary>
    /// Serves keyword value lists from a customer workflow assembly, caching each list per data
    /// source and keyword type until the shared cleanup timer clears the cache.
    /// </summary>
    internal class KeywordDatasetHandler : IEISDataServiceHandler
    {
        private static Timer _cleanupTimer = null;
        private static bool _cleanupTimerStarted = false;
        private static Dictionary<string, string> _keyTypeIdToPath = new Dictionary<string, string>(StringComparer.InvariantCultureIgnoreCase);
        private static Object _datasetLock = new Object();
        private static Dictionary<string, string[]> _datasetCache = new Dictionary<string, string[]>();
        private const Int32 MINUTE_TO_MILLISECOND = 60000;
        private const string INVALID_CLEANUP_INTERVAL_EXCEPTION = "Please enter a valid Cleanup Interval for EIS DataSets";

        public KeywordDatasetHandler(double cleanupInterval)
        {
            // The timer is static, so only the first instance's interval takes effect; later
            // intervals are ignored.
            if (!_cleanupTimerStarted)
            {
                lock (_datasetLock)
                {
                    // Re-checked under the lock so two instances built at once cannot both start a
                    // timer.
                    if (!_cleanupTimerStarted)
                    {
                        InitializeCleanupTimer(cleanupInterval);
                        _cleanupTimerStarted = true;
                    }
                }
            }
        }

        #region IEISDataServiceHandler

        public void ExecuteDataService(string datasourceName, EventArgs args)
        {
            KeywordDatasetHandlerArgs datasetInfo = args as KeywordDatasetHandlerArgs;
            if (datasetInfo != null)
            {
                long keyTypeId = datasetInfo.KeywordTypeId;
                string[] datasetValues = null;
                //Get the cache-key for the DataSourcekey
                string datasourcekey = datasourceName + keyTypeId.ToString();

                // This first lookup is made under the lock, and the check is repeated under the
                // lock. The lock keeps two callers from loading the same assembly and both adding
                // the key, since Add throws on a duplicate.
                bool isCached;
                lock (_datasetLock)
                {
                    isCached = _datasetCache.TryGetValue(datasourcekey, out datasetValues);
                }
                if (!isCached)
                {
                    lock (_datasetLock)
                    {
                        if (!_datasetCache.TryGetValue(datasourcekey, out datasetValues))
                        {
                            string datasetDllPath = GetDataSetlDllInfo(datasourceName, datasourcekey, datasetInfo.KeywordTypeId, EISDataServicesExecutor.EISDataSetDir);
                            KeywordDataSetEISDataSource datasetdataSource = new KeywordDataSetEISDataSource();
                            datasetValues = datasetdataSource.GetDataSetValuesFromWFDll(datasourcekey, datasetDllPath, keyTypeId);
                            _datasetCache.Add(datasourcekey, datasetValues);
                        }
                    }
                }

                // Filtering runs on every call against the cached full list, so only the
                // unfiltered values are cached.
                var filteredResults = FilterDatasetResults(datasetInfo.Searchvalue, datasetValues);
                // ToArray throws when the cached values were null, because the filter then returns
                // null.
                datasetInfo.ResultSet = filteredResults.ToArray();
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Get the Info with respect to the Parameterized data source for the
        /// DataSet
        /// </summary>
        /// <param name="datasourceName">Name of the configured DataSource</param>
        /// <param name="datasourcekey">datasource + keywordTypeId</param>
        /// <param name="keytypeId">Keywordtype</param>
        /// <param name="eisDatasetDirectory">Folder containing the dlls</param>
        /// <returns></returns>
        private static string GetDataSetlDllInfo(string datasourceName, string datasourcekey, long keytypeId, string eisDatasetDirectory)
        {
            string dllpath = string.Empty;
            // The dll path is cached separately from the values, so clearing the value cache does
            // not re-read the assembly from the database.
            if (!_keyTypeIdToPath.TryGetValue(datasourcekey, out dllpath))
            {
                //search in a thread safe way
                lock (_datasetLock)
                {
                    if (!_keyTypeIdToPath.TryGetValue(datasourcekey, out dllpath))
                    {
                        GetDataSetAssembly(datasourceName, keytypeId, eisDatasetDirectory, out dllpath);
                        if (string.IsNullOrEmpty(dllpath))
                        {
                            throw new Exception(string.Format("Configuration error: Invalid or missing External DataSet Dll for Keyword Type {0}.", keytypeId));
                        }
                        _keyTypeIdToPath.Add(datasourcekey, dllpath);
                    }
                }
            }
            return dllpath;
        }

        /// <summary>
        /// Reads the dataset dll from the table
        /// </summary>
        /// <param name="datasourceName"></param>
        /// <param name="keytypeId"></param>
        /// <param name="tempDirectory"></param>
        /// <param name="dllpath"></param>
        private static void GetDataSetAssembly(string datasourceName, long keytypeId, string tempDirectory, out string dllpath)
        {
            byte[] AssemblyContent = null;
            EISEventDataManager eisDataManager = new EISEventDataManager(datasourceName);

            eisDataManager.GetEISAssembly(EISEventDataManager.EISProviderType.KeywordDataSet, keytypeId, datasourceName, out AssemblyContent);

            if (AssemblyContent == null)
            {
                throw new Exception(string.Format("Cannot find assembly for the DataSet for keyword type {0}", keytypeId));
            }

            // The file name holds only the data source and keyword type. An existing file is
            // reused as is, so an assembly changed in the database is not rewritten while the old
            // file remains.
            dllpath = string.Format(@"{0}\{1}_KeywordDataSet{2}.dll", tempDirectory, datasourceName, keytypeId);
            //write the file if required:
            if (!System.IO.File.Exists(dllpath))
            {
                System.IO.File.WriteAllBytes(dllpath, AssemblyContent);
            }
        }

        /// <summary>
        /// Intialize the DataSet cleanup timer
        /// </summary>
        private static void InitializeCleanupTimer(double cleanupInterval)
        {
            if (_cleanupTimer == null)
            {
                _cleanupTimer = new System.Timers.Timer();
                // The interval is given in minutes; for example, 5 gives 300000 ms. A zero or
                // negative interval makes the Interval setter throw.
                _cleanupTimer.Interval = cleanupInterval * MINUTE_TO_MILLISECOND;
                _cleanupTimer.Enabled = true;
                // The handler is attached after Enabled is set, so a tick that fires in between
                // has no handler.
                _cleanupTimer.Elapsed += new System.Timers.ElapsedEventHandler(CleanUpDataSetCache);
            }
        }

        /// <summary>
        /// The Thread to cleanup the dataset Cache
        /// </summary>
        /// <param name="sender">The timer</param>
        /// <param name="e">Timer Event Args</param>
        private static void CleanUpDataSetCache(object sender, ElapsedEventArgs e)
        {
            // The timer is stopped while clearing and restarted in finally, so an exception cannot
            // leave it stopped.
            _cleanupTimer.Stop();

            try
            {
                if (_datasetCache.Count > 0)
                {
                    lock (_datasetLock)
                    {
                        if (_datasetCache.Count > 0)
                        {
                            _datasetCache.Clear();
                        }
                    }
                }
            }
            finally
            {
                _cleanupTimer.Start();
            }
        }

        /// <summary>
        /// Perform the wild card filter 
        /// "It supports '*' as zero or more characters and '?' as one character wildcards."
        /// </summary>
        /// <param name="searchValue"></param>
        /// <param name="values"></param>
        /// <returns></returns>
        private static IEnumerable<string> FilterDatasetResults(string searchValue, string[] values)
        {
            IEnumerable<string> filteredDataResults = null;

            // When searchvalue contains only '?' it expands to any number of
            // chars between zero and infinity. Reduce them down to one if desired behavior is just '?'
            if (Regex.IsMatch(searchValue, @"^(\?)\1+$"))
                searchValue = "?";

            // The pattern is anchored only at the start and ends in ".*", so it is a prefix match:
            // "ab?" matches "abc" and "abcdef". An empty search matches every value. A null search
            // makes Regex.IsMatch throw.
            var searchPattern = string.Format("^{0}.*", Regex.Escape(searchValue)
                .Replace(@"\*", ".*").Replace(@"\?", "."));

            if (values != null)
            {
                // This is lazy, so the regex runs when the caller enumerates the result.
                filteredDataResults = values.Where(val => Regex.IsMatch(val, searchPattern, RegexOptions.IgnoreCase));
            }
            return filteredDataResults;
        }
        #endregion
    }
}
