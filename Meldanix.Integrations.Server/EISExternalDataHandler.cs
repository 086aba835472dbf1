/*
 * Static entry points that pass keyset autofill, keyword dataset and WorkView external class
 * filter requests to the EIS executor from EISDomainManager, each scoped by the session's data
 * source name. Every public method first calls loadConfigInfo, so EISConfigPath is set by
 * whichever call arrives first. The dataset path also reads a cache cleanup interval from app
 * settings on each call and refuses to query when it is missing, unparsable or not positive.
 * Autofill rows come back as maps of keyword type ID to value, and CreateKeysetData turns each row
 * into a KeysetData that also carries the primary keyword.
 */
using Meldanix.Common.Core.Keywords;
using Keyword = Meldanix.Common.Core.Keywords.Keyword;
using Meldanix.Core;
using Meldanix.Core.ERS;
using Meldanix.Data.Legacy;
using Meldanix.Logging;
using Meldanix.Types;
using Meldanix.WorkView;
using System;
using System.Activities;
using System.Collections.Generic;
using System.Configuration;
using System.Diagnostics;

namespace Meldanix.Integrations.Server
{
    class EISExternalDataHandler
    {
        public static readonly string ERROR_WITH_OUTARGUMENT = "Please check whether the OutArgument is configured correctly.";
        public static readonly string ERROR_IN_MAPPING = "Please check whether the Mapper is configured correctly.";
        public static readonly string MAPPER_EXCEPTION = "MapperActivityRuntimeException";
        public static readonly string INVALID_CLEANUP_INTERVAL_EXCEPTION = "Please enter a valid Cleanup Interval for EIS DataSets";

        public static string EISConfigPath { get; private set; }
        /// <summary>
        /// Turns true only after EISConfigPath has been assigned, and is never reset, so the path
        /// is resolved once for the lifetime of the static class.
        /// </summary>
        private static bool _isLoaded = false;
        private static object _configLock = new object();
        /// <summary>
        /// Shared by all callers and overwritten on every dataset request; a failed parse leaves it
        /// at 0.
        /// </summary>
        private static double _datasetCleanupInterval = 0;

        private static void loadConfigInfo(string datasourceName)
        {
            //Do this only once
            if (!_isLoaded)
            {
                lock (_configLock)
                {
                    //Simple double check lock
                    if (!_isLoaded)
                    {
                        // The path comes from the first data source name seen; later calls with a
                        // different name keep this path.
                        EISConfigPath = EISServiceUtil.GetConfigPath(datasourceName);

                        _isLoaded = true;
                        Logger.ILogger.LogTraceProfile(Microsoft.Extensions.Logging.LogLevel.Trace, "Started EIS Data Services Listener.");
                    }
                }
            }
        }

        /// <summary>
        /// This method is called for AutoFill Keyset
        /// </summary>
        /// <param name="session">The Server Session </param>
        /// <param name="keyset">The current keyset term</param>
        /// <param name="primaryValue">The current value for the primary keyword of this keyword</param>
        /// <returns>Returns keyset data</returns>
        public static IEnumerable<KeysetData> GetExternalAutoFillResults(Session session, Keyset keyset, string primaryValue)
        {
            loadConfigInfo(session.DataSourceName);
            Logger.ILogger.LogTraceProfile(Microsoft.Extensions.Logging.LogLevel.Trace, string.Format("Querying for external autofill keyset {0}.", keyset.ID));
            // The first keyword type of the keyset is treated as the primary one and its name and
            // ID are passed along with the search value.
            KeywordType primaryKeywordType = keyset.KeywordTypes[0];
            var keysetResults = EISDomainManager.GetEISExecutor().GetKeysetData(session.DataSourceName,
                keyset.ID, primaryValue, primaryKeywordType.Name, primaryKeywordType.ID);
            List<KeysetData> keysetDataList = CreateKeysetData(session, keyset, primaryValue, primaryKeywordType.ID, keysetResults);
            Logger.ILogger.LogTraceProfile(Microsoft.Extensions.Logging.LogLevel.Trace, string.Format("Finished querying for external autofill keyset {0}.", keyset.ID));
            return keysetDataList;
        }

        /// <summary>
        /// This method is called for dataset
        /// </summary>
        /// <param name="session">The Server Session </param>
        /// <param name="keywordType">The current keyword type</param>
        /// <param name="searchValue">The value for the primary keyword of this keyword</param>
        /// <returns>Returns string of values</returns>
        public static IEnumerable<string> GetExternalDataSetResults(Session session, KeywordType keywordType, string searchValue)
        {
            loadConfigInfo(session.DataSourceName);
            // A setting of "15" gives 15 minutes and the query proceeds; "0", "-5", "abc" or a
            // missing setting all end in the exception below.
            if (!double.TryParse(ConfigurationManager.AppSettings["DataSetCacheCleanUpIntervalInMins"], out _datasetCleanupInterval) || _datasetCleanupInterval <= 0)
            {
                throw new Exception(INVALID_CLEANUP_INTERVAL_EXCEPTION);
            }
            Logger.ILogger.LogTraceProfile(Microsoft.Extensions.Logging.LogLevel.Trace, string.Format("Querying for external keyword dataset {0}.", keywordType.ID));
            string[] dataSetValues = EISDomainManager.GetEISExecutor().GetExternalDataSetValues(session.DataSourceName,
                keywordType.ID, searchValue, _datasetCleanupInterval);
            Logger.ILogger.LogTraceProfile(Microsoft.Extensions.Logging.LogLevel.Trace, string.Format("Finished querying for external keyword dataset {0}.", keywordType.ID));
            return dataSetValues;
        }

        /// <summary>
        /// Returns the executor's filter results unchanged, with the user's constraints passed
        /// straight through.
        /// </summary>
        public static ElementList GetWorkViewExternalClassFilterResults(Session session, ElementList userConstraintList, long filterId)
        {
            loadConfigInfo(session.DataSourceName);
            Logger.ILogger.LogTraceProfile(Microsoft.Extensions.Logging.LogLevel.Trace, string.Format("Querying for workview external class filter {0}.", filterId));
            var filterResults = EISDomainManager.GetEISExecutor().GetWorkViewExternalClassesFilterValues(session.DataSourceName,
                filterId, userConstraintList);
            Logger.ILogger.LogTraceProfile(Microsoft.Extensions.Logging.LogLevel.Trace, string.Format("Finished querying for workview external class filter {0}.", filterId));
            return filterResults;
        }

        /// <summary>
        /// Each dictionary in idTovalueList is one result row mapping keyword type ID to value; an
        /// empty list yields an empty result.
        /// </summary>
        private static List<KeysetData> CreateKeysetData(Session session, Keyset keyset, string primaryValue, long primaryKeytypeid,
            List<Dictionary<long, string>> idTovalueList)
        {
            // Built once and shared, so the same primary keyword instance heads every row's list.
            Keyword primaryKeyword = EISServiceUtil.CreateKeywordWithValue(primaryValue, session, primaryKeytypeid);
            List<KeysetData> keysetDataList = new List<KeysetData>();
            // Rows {10:"A", 11:"B"} and {10:"C"} give two KeysetData, built from [primary, A, B]
            // and [primary, C].
            foreach (Dictionary<long, string> keywordTypeIdToValue in idTovalueList)
            {
                KeywordList keywordList = new KeywordList();
                keywordList.Add(primaryKeyword);
                foreach (KeyValuePair<long, string> dBValues in keywordTypeIdToValue)
                {
                    Keyword wvKeyword = EISServiceUtil.CreateKeywordWithValue(dBValues.Value, session, dBValues.Key);
                    keywordList.Add(wvKeyword);
                }
                // A new KeysetData is created for each row so rows do not share values.
                KeysetData keysetData = new KeysetData(session, keyset);
                keysetData.SetKeysetValuesFromKeywords(keywordList);
                keysetDataList.Add(keysetData);
            }
            return keysetDataList;
        }
    }
}
