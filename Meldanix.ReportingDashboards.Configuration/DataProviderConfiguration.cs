using System;
using Elements = Meldanix.ReportingDashboards.Shared.Interfaces;
using ReportConfig = Meldanix.ReportingDashboards.Configuration;
using Meldanix.ReportingDashboards.Data;
using Meldanix.ReportingDashboards.Shared.ConfigurationPropertyBag;
using Meldanix.ReportingDashboards.CoreAbstractions.Meldanix.Core;
using Meldanix.Common;

namespace Meldanix.ReportingDashboards.Configuration
{
    /// <summary>
    /// Contains all pertinent information about a data provider instance
    /// </summary>
    public class DataProviderConfiguration
    {
        /// <summary>
        /// All arg constructor
        /// </summary>
        /// <param name="reportingDataSource">the reporting datasource</param>
        /// <param name="dataProvider">the data provider</param>
        /// <param name="dataAccess">used to access data provider configuration</param>
        /// <param name="blobAccess">Used to access blob storage</param>
        /// <exception cref="ArgumentException">reportingDataSource is null or dataprovider is null</exception>
        public DataProviderConfiguration(string reportingDataSource, IDataProvider dataProvider, IDataProviderDataAccess dataAccess, ICoreAbsBlobAccess blobAccess)
            : this(reportingDataSource, dataProvider, dataProvider.GetConfiguration(dataAccess, blobAccess))
        { 
        }
        /// <summary>
        /// All arg constructor
        /// </summary>
        /// <param name="reportingDataSource">the reporting datasource</param>
        /// <param name="dataProvider">the data provider</param>
        /// <param name="configuration">The configuration for the data provider instance</param>
        /// <exception cref="ArgumentException">reportingDataSource is null or dataprovider is null</exception>
        internal DataProviderConfiguration(string reportingDataSource, IDataProvider dataProvider, IConfigurationPropertyBag configuration)
        {
            // Empty is rejected as well as null, unlike the plain null guards applied to the other
            // arguments.
            if (String.IsNullOrEmpty(reportingDataSource))
                throw new ArgumentException("ReportingDataSource");

            // In the public constructor dataProvider is dereferenced to load the configuration
            // before this check runs, so a null provider there surfaces as NullReferenceException.
            Guard.VerifyArgumentNotNull(dataProvider);
            Guard.VerifyArgumentNotNull(configuration);

            this.ReportingDataSource = reportingDataSource;
            this.DataProvider = dataProvider;
            this.Configuration = configuration;
        }

        /// <summary>
        /// The IQueryEngine unique ID associated with this data provider
        /// </summary>
        public string ReportingDataSource { get; private set; }

        /// <summary>
        /// Gets the Data Provider instance
        /// </summary>
        public IDataProvider DataProvider { get; private set; }

        /// <summary>
        /// Gets the configuration instance.
        /// </summary>
        public IConfigurationPropertyBag Configuration { get; internal set; }
    }
}
