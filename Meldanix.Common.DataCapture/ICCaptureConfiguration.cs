using FenteLor;
using Meldanix.Data.Legacy;

namespace Meldanix.Common.DataCapture
{
    /// <summary>
    /// A data capture configuration: one row of the aicapconfig table, its definition kept as XML
    /// in a blob (aicapconfigblob).
    /// </summary>
    public class ICCaptureConfiguration : CoreDataObjectContainerDataSourceBased<aicapconfig>
    {
        public ICCaptureConfiguration() { }

        public long ConfigurationID
        {
            get { return base.dataObject.aicapconfignum; }
            set { base.dataObject.aicapconfignum = value; }
        }

        public string ConfigurationName
        {
            get { return base.dataObject.aicapconfigname; }
            set { base.dataObject.aicapconfigname = value; }
        }

        public long ConfigurationTypeNum
        {
            get { return base.dataObject.aicapconfigtype; }
            set { base.dataObject.aicapconfigtype = value; }
        }

        public ConfigurationType ConfigurationType
        {
            get { return (ConfigurationType)base.dataObject.aicapconfigtype; }
            set { base.dataObject.aicapconfigtype = (long)value; }
        }

        public long ConfigurationLevel
        {
            get { return base.dataObject.aicapconfiglevel; }
            set { base.dataObject.aicapconfiglevel = value; }
        }

        public long BlobID
        {
            get { return base.dataObject.obblobnum; }
            set { base.dataObject.obblobnum = value; }
        }

        public string AggregateGuid
        {
            get { return base.dataObject.aggregateguid; }
            set { base.dataObject.aggregateguid = value; }
        }

        /// <summary>
        /// The configuration's XML as read from its blob; not loaded with the row.
        /// </summary>
        public string SerializedConfigurationXml { get; set; }

        /// <summary>
        /// The configuration object read from SerializedConfigurationXml, of the type its
        /// configuration type names.
        /// </summary>
        public object DeserializedConfiguration { get; set; }
    }
}
