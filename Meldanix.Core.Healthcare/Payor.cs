using Meldanix.Data.Legacy;
using Meldanix.Localization;
using FenteLor;

namespace Meldanix.Core.Healthcare
{
    /// <summary>
    /// A core object that encapsulates the 'medpayor' table
    /// </summary>
    public class Payor
        : CoreDataObjectContainerDataSourceBased<medpayor>, IDataIndexedById, ICoreObjectIndexedById
    {
        /// <summary>
        /// Create a new Payor object that is not yet saved to the database
        /// </summary>
        public Payor()
        { }

        /// <summary>
        /// Gets the description of the payor.
        /// </summary>
        public string Description
        {
            get
            {
                return dataObject.medpayordesc;
            }
        }

        /// <summary>
        /// Gets the HL7 code of the payor.
        /// </summary>
        public string HL7Code
        {
            get
            {
                return dataObject.medpayorcodehl7;
            }
        }

        /// <summary>
        /// Gets the ID of the 'medpayor' object.
        /// </summary>
        public long ID
        {
            get
            {
                return dataObject.medpayornum;
            }
        }

        /// <summary>
        /// Gets the payor with the specified ID
        /// </summary>
        /// <param name="dataSourceName">The name of the datasource</param>
        /// <param name="id">The ID of the payor to retrieve</param>
        /// <returns>The requested payor, or null</returns>
        public static Payor FromID(string dataSourceName, long id)
        {
            // The lookup goes through the cached payor list first.
            var retval = GetPayors(dataSourceName).Find(id);
            // Only positive IDs cause a refresh, so lookups of 0 or negative IDs never clear the
            // cache.
            if (null == retval && id > 0)
            {
                // the cache may be out of date, so clear it out and re-query
                DataSource.GetCache(dataSourceName).RemoveItem(CacheKey.HealthcarePayors);
                // Removing the cache entry makes GetPayors reload every payor from the database,
                // so a payor added after the cache was filled can be found.
                retval = GetPayors(dataSourceName).Find(id);
            }
            return retval;
        }

        /// <summary>
        /// Loads the list of all payors on this datasource.
        /// </summary>
        /// <returns>the list of all payors</returns>
        public static PayorList GetPayors(string dataSourceName)
        {
            // The result is cached per data source under Medical_PayorCache, which FromID clears
            // when an ID is missing.
            return CoreUtility.GetDatasourceCollection<PayorList>(dataSourceName, dsn => new Data.PayorDataAccess(dsn).GetPayors(), CacheKey.HealthcarePayors);
        }
    }

    /// <summary>
    /// A core object that encapsulates the list of data objects
    /// of <see cref="Payor">type Payor</see>.
    /// </summary>
    public class PayorList
        : DataObjectList<Payor>
    {
        /// <summary>
        /// Create the PayorList
        /// </summary>
        public PayorList()
        { }
    }
}
