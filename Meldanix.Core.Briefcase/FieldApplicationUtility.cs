using System;
using System.Collections.Generic;

namespace Meldanix.Core.Briefcase
{
    /// <summary>
    /// This class is used to store utility functions used for Field Applications
    /// </summary>
    public static class FieldApplicationUtility
    {
        private static readonly object configurationHashCodeLock = new object();
        /// <summary>
        /// Gets OnBase Username Based on the External Field Application Username
        /// </summary>
        /// <param name="datasource">Data Source</param>
        /// <param name="fieldApplicationID">Field Application ID</param>
        /// <param name="externalUserName">External Username</param>
        /// <returns>The OnBase Username, or null if one can not be found</returns>
        public static string GetMappedUserName(
            String datasource, long fieldApplicationID, String externalUserName)
        {
            string onbaseUserName = null;

            try
            {
                Data.BriefcaseDataAccess dataAccess =
                    new Data.BriefcaseDataAccess(datasource);

                FieldApplicationUserMapping mapping =
                    dataAccess.GetUserMappings(null, fieldApplicationID).Find(
                        delegate(FieldApplicationUserMapping faum)
                        {
                            // External names are matched with ordinal, case-sensitive string
                            // equality.
                            return faum.FieldAppID == fieldApplicationID &&
                                faum.ExternalUserName == externalUserName;
                        }
                    );

                if (mapping != null)
                {
                    // Get the OnBase User Object
                    onbaseUserName =
                        User.GetUsers(datasource).Find(mapping.OnBaseUserID).Name;
                }
            }
            catch
            {
                // We don't have much to do if something goes wrong here.
                onbaseUserName = null;
            }

            return onbaseUserName;
        }

        /// <summary>
        /// Get 'user hash code' mapping for a specific user and field application.
        /// </summary>
        /// <param name="dataSourceName">Datasource</param>
        /// <param name="fieldApplicationID">Fields Application ID</param>
        /// <param name="userID">OnBase User ID</param>
        /// <returns>10 digit Hash Code (in Int32) used for synchronization otherwise 0 if not found</returns>
        public static int GetConfigurationHashCode(
            string dataSourceName, long fieldApplicationID, long userID)
        {
            int hashCode = 0;
            // TryGetValue leaves hashCode at 0 when there is no entry, and 0 means not found.
            lock (configurationHashCodeLock)
            {
                FindConfigurationHashCodeDictionary(dataSourceName, fieldApplicationID).TryGetValue(userID, out hashCode);
            }
            return hashCode;
        }

        internal static void SetConfigurationHashCode(string dataSourceName, long fieldApplicationID, long userID, int configurationHashCode)
        {
            lock (configurationHashCodeLock)
            {
                FindConfigurationHashCodeDictionary(dataSourceName, fieldApplicationID)[userID] = configurationHashCode;
            }
        }
        
        /// <summary>
        /// Clear the 'user hash code' mapping for a specific field application.
        /// </summary>
        /// <param name="dataSourceName">Datasource</param>
        /// <param name="fieldApplicationID">Fields Application ID</param>
        public static void ClearConfigurationHashCodes(string dataSourceName, long fieldApplicationID)
        {
            // Clears only this field application's user entries; the outer cache entry remains.
            lock (configurationHashCodeLock)
            {
                FindConfigurationHashCodeDictionary(dataSourceName, fieldApplicationID).Clear();
            }
        }

        private static IDictionary<long, int> FindConfigurationHashCodeDictionary(string dataSourceName, long fieldApplicationID)
        {
            IDictionary<long, IDictionary<long, int>> fieldApplicationHashCodes = null;
            // The per-data-source cache holds a map from field application ID to a map from user
            // ID to hash code, created on first use. The Dictionary is not synchronised, so
            // callers hold configurationHashCodeLock while using it.
            if (! DataSource.GetCache(dataSourceName).TryGetItem(CacheKey.FieldApplicationUserConfigId, out fieldApplicationHashCodes))
            {
                fieldApplicationHashCodes = new Dictionary<long, IDictionary<long, int>>();
                DataSource.GetCache(dataSourceName).AddItem(CacheKey.FieldApplicationUserConfigId, fieldApplicationHashCodes, true);
            }

            IDictionary<long, int> userHashCodes = null;
            if (! fieldApplicationHashCodes.TryGetValue(fieldApplicationID, out userHashCodes))
            {
                userHashCodes = new Dictionary<long, int>();  // userID -> configHashCode
                fieldApplicationHashCodes[fieldApplicationID] = userHashCodes;
            }
            return userHashCodes;
        }
    }
}
