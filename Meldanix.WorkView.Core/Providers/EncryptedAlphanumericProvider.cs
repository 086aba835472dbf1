/*
 * Fetches one encrypted alphanumeric value by ID through the data access facade, reading the store
 * directly instead of the data source cache used by the other lookups. The collection cache key is
 * still yielded for clearing.
 */
using System.Collections.Generic;
using Meldanix.WorkView.Data;
using Meldanix.WorkView.Internal;
using Meldanix.WorkView.Providers;
using Meldanix.Common;

namespace Meldanix.WorkView.Core.Providers
{
	internal class EncryptedAlphanumericProvider : ProviderBase, IEncryptedAlphanumericProvider
	{
		private readonly IDataAccessFacade _dataAccessFacade;
		
		public EncryptedAlphanumericProvider(
			IDataSourceCacheProvider dataSourceCacheProvider, IDataAccessFacade dataAccessFacade, IUserSecurityService userSecurityService)
			: base(dataSourceCacheProvider, userSecurityService)
		{
			Guard.VerifyArgumentNotNull(dataAccessFacade, "dataAccessFacade");
			
			_dataAccessFacade = dataAccessFacade;
		}

		private IEncryptedAlphanumericDataAccess EncryptedAlphanumericDataAccess
		{
			// Read from the facade on each access rather than stored in a field.
			get { return _dataAccessFacade.EncryptedAlphanumericDataAccess; }
		}

		protected override IEnumerable<string> CacheKeysToClear()
		{
			yield return DataSourceCollectionCacheKey<IEncryptedAlphanumeric>();
		}

		#region IEncryptedAlphanumericProvider Members

		public IEncryptedAlphanumeric FromID(string dataSourceName, long memoID)
		{
			// IDs of zero or below return null before the name guard runs, so a blank data source
			// name is only rejected for positive IDs.
			if (memoID <= 0)
			{
				return null;
			}
			Guard.StringIsNotNullOrWhitespace(dataSourceName, "dataSourceName");
			return EncryptedAlphanumericDataAccess.GetEncryptedAlphanumericByID(dataSourceName, memoID);
		}

		#endregion
	}
}
