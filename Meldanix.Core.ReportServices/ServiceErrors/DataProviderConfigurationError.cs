using Meldanix.ReportingDashboards;
using Meldanix.Types;

namespace Meldanix.Core.ReportServices.ServiceErrors
{
    /// <summary>
    /// Error for when something is not configured correctly for a data provider
    /// </summary>
    public class DataProviderConfigurationError : MeldanixException
    {
        /// <summary>
        /// The provider is optional, so DataProvider can be null when the error is raised without
        /// one.
        /// </summary>
        private IDataProvider _dataProvider;

        /// <summary>
        /// Error constructor
        /// </summary>
        /// <param name="message">The error message</param>
        /// <param name="dataProvider">The data provider that is not configured properly.</param>
        public DataProviderConfigurationError(string message, IDataProvider dataProvider = null) : base(message, "DATAPROVIDER_CONFIG_ERR") 
        {
            this._dataProvider = dataProvider;
        }

        /// <summary>
        /// The data provider that experienced the configuration error
        /// </summary>
        public IDataProvider DataProvider => _dataProvider;
    }
}
