using Meldanix.Data.Legacy;
using FenteLor;

namespace Meldanix.Common.Core.Signatures
{
    /// <summary>
    /// The signature pad settings of one data source, held in its globalsigpadsettings row.
    /// </summary>
    public class GlobalSigpadSettings : CoreDataObjectContainerDataSourceBased<globalsigpadsettings>
    {
        public GlobalSigpadSettings()
        {
        }

        public GlobalSigpadSettings(string dataSourceName, globalsigpadsettings settings)
            : base(settings)
        {
            DataSourceName = dataSourceName;
        }
    }
}
