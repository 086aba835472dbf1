/*
 * Error raised for a faulty data provider configuration, carrying the code
 * "DATAPROVIDER_CONFIG_ERR" and, when one is given, the data provider involved, which callers can
 * read back through DataProvider.
 */
using Meldanix.Types;
using Meldanix.ReportingDashboards.Shared.CoreAbstractions;

namespace Meldanix.ReportingDashboards.Core.ServiceErrors
{
    public class DataProviderConfigurationError : MeldanixException
    {
        private IDataProvider _dataProvider;
        public DataProviderConfigurationError(string message, IDataProvider dataProvider = null) : base(message, "DATAPROVIDER_CONFIG_ERR")
        {
            _dataProvider = dataProvider;
        }

        public IDataProvider DataProvider
        {
            get { return _dataProvider; }
        }
    }
}
