/*
 * Hands out one DataSourceCache per data source name, creating it on first request and keeping it
 * in a static dictionary, so every instance of this provider shares the same caches. A cache is
 * built with the dependencies of whichever instance first asked for that name. Clearing removes
 * the name from the dictionary, so the next request builds a fresh cache. The two interface
 * methods return the same object under a public and a private view.
 */
using Meldanix.Common;
using Meldanix.Providers;
using Meldanix.WorkView.CoreAbstractions.Meldanix.Localization;
using Meldanix.WorkView.Internal;
using Meldanix.WorkView.Providers;
using System.Collections.Generic;

namespace Meldanix.WorkView.Core.Providers {
	/// <summary>
	/// This class is used by all providers so they can get DataSourceCache instances
	/// </summary>
	internal class DataSourceCacheProvider : IPrivateDataSourceCacheProvider {
		/// <summary>
		/// Static and shared by all instances; it is also the lock object for every read, create
		/// and remove.
		/// </summary>
		static Dictionary<string, DataSourceCache> _dataSourceCacheDictionary = new Dictionary<string, DataSourceCache>();
		private IDataAccessFacade _dataAccessFacade;
		private IDataObjectHelper _dataObjectHelper;
		private IDataSourceProvider _dataSourceProvider;
		private readonly IReportProcessorFactory _reportProcessorFactory;
		private readonly ILocalizedConfigItemProvider _localizedConfigItemProvider;
		private readonly ICoreAbsStrings _coreAbsStrings;

		public DataSourceCacheProvider(IDataAccessFacade dataAccessFacade, IDataObjectHelper dataObjectHelper, IDataSourceProvider dataSourceProvider, IReportProcessorFactory reportProcessorFactory, ILocalizedConfigItemProvider localizedConfigItemProvider, ICoreAbsStrings coreAbsStrings) {
			Guard.VerifyArgumentNotNull(dataAccessFacade, "dataAccessFacade");
			Guard.VerifyArgumentNotNull(dataObjectHelper, "dataObjectHelper");
			Guard.VerifyArgumentNotNull(dataSourceProvider, "dataSourceProvider");
			Guard.VerifyArgumentNotNull(reportProcessorFactory, "reportProcessorFactory");
			Guard.VerifyArgumentNotNull(localizedConfigItemProvider, "localizedConfigItemProvider");
			Guard.VerifyArgumentNotNull(coreAbsStrings, "coreAbsStrings");
			_dataAccessFacade = dataAccessFacade;
			_dataObjectHelper = dataObjectHelper;
			_dataSourceProvider = dataSourceProvider;
			_reportProcessorFactory = reportProcessorFactory;
			_localizedConfigItemProvider = localizedConfigItemProvider;
			_coreAbsStrings = coreAbsStrings;

		}

		private DataSourceCache GetDataSourceCache(string dataSourceName) {
			// Names are compared with the dictionary's default ordinal comparer, so names that
			// differ only in case get separate caches.
			Guard.StringIsNotNullOrEmpty(dataSourceName, "dataSourceName");
			Guard.StringIsNotNullOrWhitespace(dataSourceName, "dataSourceName");

			DataSourceCache cache;
			// A short locked read is checked first. On a miss the lookup is repeated under the
			// lock so only one cache is created per name.
			if (!TryGetCache(dataSourceName, out cache)) // Short locked lookup before the create path
			{
				lock (_dataSourceCacheDictionary) {
					if (
						!_dataSourceCacheDictionary.TryGetValue(dataSourceName,
							out cache)) // async thread could have already added it while we were waiting for this async thread to get the lock
					{
						// Created with this instance's dependencies; later instances asking for
						// the same name get this object unchanged.
						cache = new DataSourceCache(dataSourceName, _dataAccessFacade, _dataObjectHelper, _dataSourceProvider, _reportProcessorFactory, _localizedConfigItemProvider, _coreAbsStrings);
						_dataSourceCacheDictionary.Add(dataSourceName, cache);
					}
				}
			}
			return cache;
		}

		private static bool TryGetCache(string dataSourceName, out DataSourceCache cache) {
			lock (_dataSourceCacheDictionary) {
				return _dataSourceCacheDictionary.TryGetValue(dataSourceName, out cache);
			}
		}

		public void ClearDataSourceCache(string dataSourceName) {
			Guard.StringIsNotNullOrEmpty(dataSourceName, "dataSourceName");
			// The lock is held across lookup, removal and clearing; GetDataSourceCache takes the
			// same lock again, which Monitor allows on the thread that already owns it.
			lock (_dataSourceCacheDictionary) {
				var dsCache = GetDataSourceCache(dataSourceName);
				// The entry is removed before clearing, so threads waiting on the lock find no
				// entry and build a new cache rather than use the cleared one.
				_dataSourceCacheDictionary.Remove(dataSourceName);
				dsCache.ClearWorkViewCache();
			}
		}

		public void ClearUserCache(ISession session) {
			Guard.VerifyArgumentNotNull(session, "session");
			// Only the user-defined cache entries for this session's user are cleared; the rest of
			// the data source cache stays.
			GetDataSourceCache(session.DataSourceName).GetUserDefinedCache().ClearUserDefinedCache(session.UserID);
		}

		#region IDataSourceCacheProvider Members

		IDataSourceCache IDataSourceCacheProvider.GetDataSourceCache(string dataSourceName) {
			return GetDataSourceCache(dataSourceName);
		}

		#endregion

		#region IPrivateDataSourceCacheProvider Members

		IDataSourceCachePrivate IPrivateDataSourceCacheProvider.GetPrivateDataSourceCache(string dataSourceName) {
			return GetDataSourceCache(dataSourceName);
		}

		#endregion


	}
}
