/*
 * Looks up WSDL info records for a data source. FromID and FromObjectTypeAndObjectID search the
 * list held in the data source cache. FromIDNonCache reads the record straight from data access
 * and bypasses that cache. For clearing, it reports only the IWsdlInfo collection key.
 */
using Meldanix.Common;
using Meldanix.WorkView.Data;
using Meldanix.WorkView.Providers;
using System.Collections.Generic;
using System.Linq;

namespace Meldanix.WorkView.Core.Providers
{
    internal class WsdlInfoProvider : ProviderBase, IWsdlInfoProvider
    {
        private readonly IWsdlInfoDataAccess _wsdlInfoDataAccess;

        public WsdlInfoProvider(IDataSourceCacheProvider dataSourceCacheProvider, IWsdlInfoDataAccess wsdlInfoDataAccess) : base(dataSourceCacheProvider)
        {
            _wsdlInfoDataAccess = wsdlInfoDataAccess;
        }

        public IWsdlInfo FromID(string dataSourceName, long id)
        {
            return GetWsdlInfos(dataSourceName).Find(id);
        }

        public IWsdlInfo FromIDNonCache(string dataSourceName, long id)
        {
            return _wsdlInfoDataAccess.FromID(dataSourceName, id);
        }

        /// <summary>
        /// Returns the first cached record that matches both the object type and the object id, or
        /// null when none matches.
        /// </summary>
        public IWsdlInfo FromObjectTypeAndObjectID(string dataSourceName, ObjectType objectType, long objectID)
        {
            return GetWsdlInfos(dataSourceName).FirstOrDefault(o => (o.ObjectType == objectType && o.ObjectID == objectID));
        }

        public ICoreObjectList<IWsdlInfo> GetWsdlInfos(string dataSourceName)
        {
            return GetDataSourceCache(dataSourceName).GetWsdlInfos();
        }

		protected override IEnumerable<string> CacheKeysToClear()
		{
			yield return DataSourceCollectionCacheKey<IWsdlInfo>();
		}
    }
}
