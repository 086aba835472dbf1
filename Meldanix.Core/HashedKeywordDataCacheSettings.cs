using System;
using System.Configuration;

namespace Meldanix.Core
{
    /// <summary>
    /// Provides the KeywordCacheTimeOut read from the application configuration.
    /// </summary>
    [Obsolete("Use the preferred implementation KeywordDataCacheSettings.")]
    public static class HashedKeywordDataCacheSettings {
        /// <summary>
        /// App settings key that holds the cache timeout, read as a whole number of minutes.
        /// </summary>
        private const string KEYWORD_DATA_CACHE_TIMEOUT = "KeywordDataCacheTimeout";
        /// <summary>
        /// Fallback of 20 minutes, used when the setting is missing, not an integer, or below 1.
        /// </summary>
        private const int DEFAULT_KEYWORD_DATA_CACHE_TIMEOUT = 20;

        #region -----------------------------public properties ----------------------------
        public static TimeSpan KeywordCacheTimeOut { get; private set; }
        #endregion

        #region -----------------static class constructor-------------------
        /// <summary>
        /// The static constructor for the HashedKeywordDataCacheSettings class
        /// </summary>
        static HashedKeywordDataCacheSettings() {
            // Read once when the type is first touched, so a config change needs an app restart to
            // take effect.
            KeywordCacheTimeOut = CheckKeywordDataCacheTimeoutInConfig();
        }
        #endregion

        #region static private methods
        /// <summary>
        /// This function checks if the KeywordDataCacheTimeout key exist in the config file. If 
        /// key is found and valid then it will be returned as time span else default value will 
        /// be attempted
        /// </summary>
        /// <returns>Timespan</returns>
        private static TimeSpan CheckKeywordDataCacheTimeoutInConfig() {
            string timeoutStr = ConfigurationManager.AppSettings.Get(KEYWORD_DATA_CACHE_TIMEOUT);
            int timeoutInt;
            // Zero, negative and non-numeric values all fall through to the default; a value of 5
            // gives a five-minute TimeSpan.
            if (!string.IsNullOrEmpty(timeoutStr) && int.TryParse(timeoutStr, out timeoutInt) && (timeoutInt >= 1))
                return new TimeSpan(0, timeoutInt, 0);
            return new TimeSpan(0, DEFAULT_KEYWORD_DATA_CACHE_TIMEOUT, 0);
        }
        #endregion
    }
}
