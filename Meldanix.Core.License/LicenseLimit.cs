using Meldanix.Data.Legacy;
using FenteLor;

namespace Meldanix.Core.License
{
    /// <summary>
    /// Represents a license limit for a product type and user group.
    /// </summary>
    /// <remarks>
    /// This class is the data object container for license limit data.
    /// </remarks>
    public class LicenseLimit : CoreDataObjectContainerDataSourceBased<usergxproductsold>
    {
        /// <summary>
        /// Initializes a new instance of the license limit class.
        /// </summary>
        [System.Obsolete("Do not use", true)]
        public LicenseLimit() { }

        // constructors

        /// <summary>
        /// Initializes a new instance of the license limit class.
        /// </summary>
        /// <param name="dsn">The data source to load the object from.</param>
        /// <param name="ugxps">The data object to load from the data source.</param>
        public LicenseLimit(string dsn, usergxproductsold ugxps)
        {
            // The constructor stores both values as given, with no null check, so a null data
            // object only fails later when a property getter reads from it. Each property reads
            // the data object live, so changes to it show through at once.
            DataSourceName = dsn;
            // The maximum pool size comes from the numcopieslic column, not a field named for a
            // maximum, and nothing here checks that the minimum does not exceed it.
            dataObject = ugxps;
        }

        /// <summary>
        /// Gets the product type for which this limit applies.
        /// </summary>
        public ProductType ProductType { get { return (ProductType)dataObject.producttype; } }
        /// <summary>
        /// Gets the group for which this limit applies.
        /// </summary>
        public long UserGroupID { get { return dataObject.usergroupnum; } }
        /// <summary>
        /// Gets the mimimum reserve pool size allowed.
        /// </summary>
        public long MinimumReservePoolSize { get { return dataObject.minreserve; } }
        /// <summary>
        /// Gets the maximum reserve pool size allowed.
        /// </summary>
        public long MaximumReservePoolSize { get { return dataObject.numcopieslic; } }
    }
}
