using System;
using System.Collections.Generic;
using System.Linq;

using Meldanix.Common;
using Meldanix.WorkView;
using Meldanix.WorkView.Data;
using Meldanix.WorkView.Providers;

namespace Meldanix.WorkView.Core.Providers
{
	/// <summary>
	/// Concrete implementation of the <c>IObjectHistoryProvider</c> interface
	/// </summary>
	internal class ObjectHistoryProvider : ProviderBase, IObjectHistoryProvider
	{
		/// <summary>
		/// Every call goes straight to data access; this provider keeps no cache of its own.
		/// </summary>
		private readonly IObjectHistoryDataAccess _objectHistoryDataAccess;

		/// <summary>
		/// ObjectHistoryProvider factory.
		/// </summary>
		/// <param name="dataSourceCacheProvider">The provider used for interacting with the underlying data source cache.</param>
		/// <param name="objectHistoryDataAccess">The ObjectHistoryDataAccess for retrieving underlying data access implementation.</param>
		public ObjectHistoryProvider(IDataSourceCacheProvider dataSourceCacheProvider, IObjectHistoryDataAccess objectHistoryDataAccess)
			: base(dataSourceCacheProvider)
		{
			Guard.VerifyArgumentNotNull(objectHistoryDataAccess, "objectHistoryDataAccess");
			_objectHistoryDataAccess = objectHistoryDataAccess;
		}

		/// <summary>
		/// Returns no keys because no history results are cached, so a cache clear has nothing to
		/// remove here.
		/// </summary>
		protected override IEnumerable<string> CacheKeysToClear()
		{
			// intentionally not caching any results
			return Enumerable.Empty<string>();
		}

		#region IObjectHistoryProvider Members

		/// <summary>
		/// Retrieves a collection of the <c>IObjectHistory</c> objects associated with the given object's internal identifier.
		/// </summary>
		/// <param name="dataSourceName">The specified data source.</param>
		/// <param name="objectId">The unique internal identifier associated with the object to find history for.</param>
		/// <returns><c>ICoreObjectList</c> containing all <c>IObjectHistory</c> objects for the specified parameters.</returns>
		/// <exception cref="Meldanix.WorkView.WorkViewException">When WorkView encounters an underlying system error.</exception>
		public Meldanix.ICoreObjectList<IObjectHistory> GetHistoryFor(String dataSourceName, long objectId)
		{
			// No argument checks are made here; validation is left to the data access layer.
			return this._objectHistoryDataAccess.GetHistoryFor(dataSourceName, objectId);
		}

		public Meldanix.ICoreObjectList<IObjectHistory> GetHistoryFor(String dataSourceName, long objectId, long classId)
		{
			// Narrows the history by class as well as by object ID, with the same direct data
			// access as above.
			return this._objectHistoryDataAccess.GetHistoryFor(dataSourceName, objectId, classId);
		}

		/// <summary>
		/// Returns an <c>IObjectHistory</c> object corresponding to the given transaction/attribute pair.
		/// </summary>
		/// <param name="dataSourceName">The specified data source.</param>
		/// <param name="transactionId">The asscociated history transaction's identifier.</param>
		/// <param name="attributeId">The history item attribute's identifier.</param>
		/// <returns><c>IObjectHistory</c> object corresponding to the given transaction/attribute pair.</returns>
		/// <exception cref="Meldanix.WorkView.WorkViewException">When WorkView encounters an underlying system error.</exception>
		public IObjectHistory GetHistoryItemFor(String dataSourceName, long transactionId, long attributeId)
		{
			// Identifies one item by its transaction and attribute pair rather than by the object
			// ID.
			return this._objectHistoryDataAccess.GetHistoryItemFor(dataSourceName, transactionId, attributeId);
		}

		#endregion
	}
}
