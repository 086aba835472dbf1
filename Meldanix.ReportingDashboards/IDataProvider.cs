using System;
using System.Collections.Generic;


using Meldanix.Common;
using FenteLor;
using Meldanix.Common.Core;
using Meldanix.Common.Core.ReportServices;
using Meldanix.Common.Core.ReportServices.Flags;
using Meldanix.Common.Core.ReportServices.Enumerations;
using Meldanix.Data;
using Meldanix.Types;
using Meldanix.ReportingDashboards.Data;
using Meldanix.ReportingDashboards.CoreAbstractions.Meldanix.Core;
using Meldanix.ReportingDashboards.Configuration;
using Meldanix.ReportingDashboards.Shared.ConfigurationPropertyBag;
using Meldanix.ReportingDashboards.Shared.Enumerations;
using Meldanix.ReportingDashboards.Shared.Interfaces;


namespace Meldanix.ReportingDashboards
{
    /// <summary>
    /// Interface for the base data provider element. 
    /// </summary>
    public interface IDataProvider
    {
        /// <summary>
        /// Gets the data source name
        /// </summary>
        string DataSourceName { get; }

        /// <summary>
        /// Gets the ID
        /// </summary>
        long ID { get; }

        /// <summary>
        /// Gets the name of this data provider
        /// </summary>
        string Name { get; }

        /// <summary>
        /// Gets the localized name
        /// </summary>
        string NameLocalized { get; }

        /// <summary>
        /// Gets the description
        /// </summary>
        string Description { get; }

        /// <summary>
        /// Gets the caching TTL
        /// </summary>
        long CacheTTL { get; }

        /// <summary>
        /// Gets or sets the BlobId where the configuration for this data provider resides
        /// </summary>
        long DataProviderBlobID { get; set; }

        /// <summary>
        /// Gets the limit (number of rows is this data provider will return to the query engine
        /// </summary>
        long Limit { get; }

        /// <summary>
        /// Gets the flags for this data provider
        /// </summary>
        long Flags { get; }

        /// <summary>
        /// Gets the owner of this data provider
        /// </summary>
        long OwnerID { get; }

        /// <summary>
        /// Indicates if a flag of DataProviderFlags is set
        /// </summary>
        /// <param name="flag">flag to determine if set or not</param>
        /// <returns>true if set, otherwise false</returns>
        bool IsFlagSet(DataProviderFlags flag);

        /// <summary>
        /// Gets the caching option (how this data provider caches data)
        /// </summary>
        DataProviderCachingOption CachingOption { get; }

        /// <summary>
        /// Gets the unique identifier for the query engine associated with this data provider
        /// </summary>
        Guid QueryEngineID { get; }



        /// <summary>
        /// Gets the display columns associated with the data provider
        /// </summary>
        /// <param name="da">data access</param>
        /// <returns>col of IDataProviderDisplayColumn</returns>
        IEnumerable<IDataProviderDisplayColumn> GetDisplayColumns(IDataProviderDataAccess da);

        /// <summary>
        /// Gets the input columns associated with the data provider
        /// </summary>
        /// <param name="da">data access</param>
        /// <returns>col of IDataProviderInputColumn</returns>
        IEnumerable<IDataProviderInputColumn> GetInputColumns(IDataProviderDataAccess da);

        /// <summary>
        /// Gets the configuration for this data provider
        /// </summary>
        /// <param name="da">access to database</param>
        /// <param name="blobAccess">Access to blob storage</param>
        /// <returns>the configuration package for this instance</returns>
        IConfigurationPropertyBag GetConfiguration(IDataProviderDataAccess da, ICoreAbsBlobAccess blobAccess);

    }
}
