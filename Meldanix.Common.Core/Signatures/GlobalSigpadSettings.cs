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

        /// <summary>
        /// The data source's settings; with no stored row, line weight 1 and no flags.
        /// </summary>
        public static GlobalSigpadSettings GetGlobalSigpadSettings(string dataSourceName)
        {
            return Meldanix.Core.Signatures.SignatureDataAccessRegistry.Instance.GetService().Create(dataSourceName).GetGlobalSigpadSettings();
        }

        /// <summary>The weight of the line the signature pad draws.</summary>
        public long SigLineWeight
        {
            get { return dataObject.siglineweight; }
            set { dataObject.siglineweight = value; }
        }

        public long Flags
        {
            get { return dataObject.flags; }
            set { dataObject.flags = value; }
        }
    }
}
