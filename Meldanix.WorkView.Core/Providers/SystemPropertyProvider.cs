/*
 * Reads named settings from a data source's system properties, normally through the cached list,
 * and turns a missing property into a fallback: an empty string for text settings, true for the
 * two display flags, and 50 or 2000 for result limits. The NoCache methods read through the data
 * access facade instead of the cache. The named getters match property names case-sensitively,
 * while GetSystemProperty(key) ignores case.
 */
using System.Collections.Generic;
using System.Linq;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.WorkView.Providers;
using Meldanix.WorkView.Internal;
using Meldanix.WorkView.Data;

namespace Meldanix.WorkView.Core.Providers
{
	internal class SystemPropertyProvider : ProviderBase, ISystemPropertyProvider
	{
        private readonly IDataAccessFacade _dataAccessFacade;

		public SystemPropertyProvider(IDataSourceCacheProvider dataSourceCacheProvider, IDataAccessFacade dataAccessFacade, IUserSecurityService userSecurityService) : base(dataSourceCacheProvider, userSecurityService)
		{
			Guard.VerifyArgumentNotNull(dataAccessFacade, nameof(dataAccessFacade));

			_dataAccessFacade = dataAccessFacade;
		}
		/// <summary>
		/// Resolved from the facade on each access rather than stored.
		/// </summary>
		private ISystemPropertyDataAccess SystemPropertyDataAccess => _dataAccessFacade.SystemPropertyDataAccess;

		protected override IEnumerable<string> CacheKeysToClear()
		{
			yield return DataSourceCollectionCacheKey<ISystemProperty>();
		}

		#region ISystemPropertyProvider Members

		public ICoreObjectList<ISystemProperty> GetSystemProperties(string dataSourceName)
		{
			Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));

			return GetDataSourceCache(dataSourceName).GetSystemProperties();
		}

		public ICoreObjectList<ISystemProperty> GetSystemPropertiesNoCache(string dataSourceName)
		{
			// Skips the name check that the cached version makes and reads straight from data
			// access.
			return SystemPropertyDataAccess.GetSystemProperties(dataSourceName);
		}

		public string GetResourcePath(string datasourceName)
		{
			ISystemProperty resourceProperty = GetSystemProperties(datasourceName).FirstOrDefault(s => s.Name == "resourcePath");
			if (resourceProperty != null)
				return resourceProperty.Value;
			else
				return string.Empty;
		}

		public string GetResourcePathNoCache(string datasourceName)
		{
			// The null-conditional lets a null list from data access give an empty string instead
			// of throwing.
			ISystemProperty resourceProperty = GetSystemPropertiesNoCache(datasourceName)?.FirstOrDefault(s => s.Name == "resourcePath");
			if (resourceProperty != null)
				return resourceProperty.Value;
			else
				return string.Empty;
		}

		public string GetResourceBackupPath(string datasourceName)
		{
			ISystemProperty resourceBackupPath = GetSystemProperties(datasourceName).FirstOrDefault(s => s.Name == "resourceBackupPath");
			if (resourceBackupPath != null)
				return resourceBackupPath.Value;
			else
				return string.Empty;
		}

		public string GetStyleSheetPath(string datasourceName)
		{
			ISystemProperty styleSheetPath = GetSystemProperties(datasourceName).FirstOrDefault(s => s.Name == "styleSheetPath");
			if (styleSheetPath != null)
				return styleSheetPath.Value;
			else
				return string.Empty;
		}

        public string GetMobileAppsPath(string datasourceName)
        {
            ISystemProperty mobileAppsPath = GetSystemProperties(datasourceName).FirstOrDefault(s => s.Name == "mobileAppsPath");
            if (mobileAppsPath != null)
                return mobileAppsPath.Value;
            else
                return string.Empty;
        }

        public string GetDefaultResponsiveAppsApi(string datasourceName)
        {
            ISystemProperty defaultResponsiveAppsApiProperty = GetSystemProperties(datasourceName).FirstOrDefault(s => s.Name == "defaultResponsiveAppsApi");
            if (defaultResponsiveAppsApiProperty != null)
                return defaultResponsiveAppsApiProperty.Value;
            else
                return string.Empty;
        }

        public string GetDefaultDocType(string datasourceName)
		{
			ISystemProperty defaultDocType = GetSystemProperties(datasourceName).FirstOrDefault(s => s.Name == "defaultDocumentType");
			// A stored "0" counts as no default document type, so both "0" and a missing property
			// give an empty string.
			if (defaultDocType != null && defaultDocType.Value != "0")
				return defaultDocType.Value;
			else
				return string.Empty;
		}

		public bool GetShowFilterCountsDefault(string datasourceName)
		{
			ISystemProperty showFilterCounts = GetSystemProperties(datasourceName).FirstOrDefault(s => s.Name == "ShowFilterCountsDefault");
			// True unless the property exists with exactly "0"; for example, "false" or "" still
			// gives true.
			if (showFilterCounts == null || showFilterCounts.Value != "0")
				return true;
			else
				return false;
		}

		public bool GetShowViewAttributeLabelsByDefault(string datasourceName)
		{
			ISystemProperty showViewAttributeLabels = GetSystemProperties(datasourceName).FirstOrDefault(s => s.Name == "showViewAttributeLabelsByDefault");

			return showViewAttributeLabels == null || showViewAttributeLabels.Value != "0";
		}

		public long GetTypeaheadMaxResults(string datasourceName)
		{
			ISystemProperty showViewAttributeLabels = GetSystemProperties(datasourceName).FirstOrDefault(s => s.Name == "typeaheadMaxResults");

			long maxResults = 0;

			// Any parseable value is returned as is, including 0 or a negative; a missing or
			// unparsable value, such as "abc", gives 50.
			if (showViewAttributeLabels != null && long.TryParse(showViewAttributeLabels.Value, out maxResults))
			{
				return maxResults;
			}

			return 50;
		}

		public long GetMaxFilterResults(string datasourceName)
		{
			// The key lookup here ignores case, unlike the other named getters.
			return GetSystemProperty(datasourceName, "defaultFilterMaxResults", 2000L);
		}

		public string GetSystemProperty(string datasourceName, string key)
		{
			// Matching ignores case, so key "RESOURCEPATH" finds "resourcePath"; only the first
			// match is used, and a missing property gives an empty string.
			ISystemProperty showViewAttributeLabels = GetSystemProperties(datasourceName).FirstOrDefault(s => s.Name.Equals(key, System.StringComparison.OrdinalIgnoreCase));

			return showViewAttributeLabels != null ? showViewAttributeLabels.Value : string.Empty;
		}

		public long GetSystemProperty(string datasourceName, string key, long defaultValue)
		{
			string systemPropertyValue = GetSystemProperty(datasourceName, key);
			long value = 0;
			// A missing property comes back as an empty string, which fails TryParse, so missing
			// and unparsable values both give defaultValue; for example, "1500" gives 1500 and ""
			// gives the default.
			if (long.TryParse(systemPropertyValue, out value))
			{
				return value;
			}

			return defaultValue;
		}

		#endregion
	}
}
