/*
 * Answers sequence lookups for a named data source by reading the sequence list held in that
 * source's cache. FromID and FromName both go through GetSequences, so each call validates the
 * name and reads the same cached list. Clearing the cache drops only the sequence collection key.
 */
using System.Collections.Generic;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.WorkView.Providers;
using Meldanix.WorkView.Data;

namespace Meldanix.WorkView.Core.Providers
{
	/// <summary>
	/// Serves sequences from the data source cache. This provider is built without a security
	/// service.
	/// </summary>
	class SequenceProvider : ProviderBase, ISequenceProvider
	{
		private readonly IDataAccessFacade _dataAccessFacade;

		public SequenceProvider(IDataSourceCacheProvider dataSourceCacheProvider, IDataAccessFacade dataAccessFacade) : base(dataSourceCacheProvider)
		{
			// A null facade fails here, at construction, rather than later when
			// SystemPropertyDataAccess is read.
			Guard.VerifyArgumentNotNull(dataAccessFacade, nameof(dataAccessFacade));

			_dataAccessFacade = dataAccessFacade;
		}

		private ISystemPropertyDataAccess SystemPropertyDataAccess => _dataAccessFacade.SystemPropertyDataAccess;

		protected override IEnumerable<string> CacheKeysToClear()
		{
			// This clears the sequence collection.
			yield return DataSourceCollectionCacheKey<ISequence>();
		}

		#region ISequenceProvider Members

		public ICoreObjectList<ISequence> GetSequences(string dataSourceName)
		{
			Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));

			return GetDataSourceCache(dataSourceName).GetSequences();
		}

		public ISequence FromID(string dataSourceName, long id)
		{
			Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));

			// Unlike the partial lookups, no ID check comes first, so zero or negative IDs go
			// straight to Find.
			return GetSequences(dataSourceName).Find(id);
		}

		public ISequence FromName(string dataSourceName, string name)
		{
			Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));

			// The lookup goes through the list's name-based Find.
			return GetSequences(dataSourceName).Find(name);
		}

		#endregion
	}
}
