using FenteLor;
using Meldanix.Data.Legacy;

namespace Meldanix.Common.DataCapture
{
    /// <summary>
    /// A data capture configuration option: one row of the aiconfigdata table, holding the
    /// option package serialized as XML.
    /// </summary>
    public class ICConfigurationOption : CoreDataObjectContainerDataSourceBased<aiconfigdata>
    {
        public ICConfigurationOption() { }

        public long ID
        {
            get { return base.dataObject.aiconfignum; }
            set { base.dataObject.aiconfignum = value; }
        }

        public string ConfigurationData
        {
            get { return base.dataObject.obblobdata; }
            set { base.dataObject.obblobdata = value; }
        }

        public string GUID
        {
            get { return base.dataObject.aggregateguid; }
            set { base.dataObject.aggregateguid = value; }
        }
    }
}
