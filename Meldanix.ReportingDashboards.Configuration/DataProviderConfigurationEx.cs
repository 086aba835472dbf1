using System.Collections.ObjectModel;
using Meldanix.ReportingDashboards.Shared.Interfaces;
using Meldanix.ReportingDashboards.Shared.ConfigurationPropertyBag;
using ReportConfig = Meldanix.ReportingDashboards.Configuration;
using Meldanix.ReportingDashboards.CoreAbstractions.Meldanix.Core;

namespace Meldanix.ReportingDashboards.Configuration
{
    /// <summary>
    /// Contains extended information about a the configuration of a data provider.
    /// </summary>
    public class DataProviderConfigurationEx : DataProviderConfiguration
    {

        /// <summary>
        /// All-arg constructor. This is mostly used by the report engine.
        /// </summary>
        /// <param name="reportingDataSource">the reporting datasource</param>
        /// <param name="dataProvider">the data provider</param>
        /// <param name="configuration">The configuration for the data provider instance</param>
        internal DataProviderConfigurationEx(string reportingDataSource, IDataProvider dataProvider, IConfigurationPropertyBag configuration)
            : base(reportingDataSource, dataProvider, configuration)
        {
        }
        /// <summary>
        /// All-arg constructor
        /// </summary>
        /// <param name="reportingDataSource">the reporting datasource</param>
        /// <param name="dataProvider">the data provider</param>
        /// <param name="configuration">The configuration for the data provider instance</param>
        /// <param name="displayColumns">set of display columns associated with the data provider instance</param>
        /// <param name="inputColumns">set of input columns associated with the data provider instance</param>
        public DataProviderConfigurationEx(string reportingDataSource, IDataProvider dataProvider, IConfigurationPropertyBag configuration, ReadOnlyCollection<IDataProviderDisplayColumn> displayColumns, ReadOnlyCollection<IDataProviderInputColumn> inputColumns)
            : this(reportingDataSource, dataProvider, configuration)
        {
            // The collections are stored as given, with no null check; with the internal
            // constructor both remain null until set internally.
            this.DisplayColumns = displayColumns;
            this.InputColumns = inputColumns;
        }

        /// <summary>
        /// Gets the return columns of the data provider.
        /// </summary>
        public ReadOnlyCollection<IDataProviderDisplayColumn> DisplayColumns { get; internal set; }

        /// <summary>
        /// Gets the input columns of the data provider
        /// </summary>
        public ReadOnlyCollection<IDataProviderInputColumn> InputColumns { get; internal set; }
    }
}
