/*
 * Reads the repository list and the delivery method list for one data source through a cache keyed
 * by that source's name. Each getter gives the cache a factory that builds a DataAccess for the
 * source and returns whatever the cache yields under a fixed key.
 */
using System;

namespace Meldanix.Core.PhysicalRecords
{
    public class PhysicalRecordsGlobals
    {
        string _dataSourceName;

        #region ctors
        public PhysicalRecordsGlobals(string dataSourceName)
        {
            _dataSourceName = dataSourceName;
        }
        #endregion ctors
        
        internal string DataSource
        {
            get
            {
                return _dataSourceName;
            }
        }

        public RepositoryList GetRepositories()
        {
            // The lambda only defines the query and does not run it here; building the DataAccess
            // and calling GetRepositories is left to the cache.
            Func<object> valueCreator = () => { return new DataAccess(this.DataSource).GetRepositories(); };
            object repositoryList;
            Globals.GetCache(this.DataSource).TryAddItem(PrValueListCachedItem.RepositoryList, valueCreator, out repositoryList);

            // The `as` cast yields null, not an exception, if the object cached under this key is
            // not a RepositoryList.
            return repositoryList as RepositoryList;
        }

        public DeliveryMethodList GetDeliveryMethods()
        {
            Func<object> valueCreator = () => { return new DataAccess(this.DataSource).GetDeliveryMethods(); };
            object deliveryMethodsList;
            Globals.GetCache(this.DataSource).TryAddItem(PrValueListCachedItem.DeliveryMethodList, valueCreator, out deliveryMethodsList);

            return deliveryMethodsList as DeliveryMethodList;
        }
    }
}
