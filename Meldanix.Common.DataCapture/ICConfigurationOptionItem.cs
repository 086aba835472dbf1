/*
 * Maps each property straight onto a column of the aiconfigxitem row held in the base class's
 * dataObject, with enum casts for the type and product columns and no checks of its own. The ID
 * properties carry the same bindings as the ID fields of ICConfigurationLevelPackage, so one item
 * row records where one option applies.
 */
using FenteLor;
using Meldanix.Data.Legacy;

namespace Meldanix.Common.DataCapture
{
    /// <summary>
    /// The level (product, scan queue, vendor, document type, keyword type, keyword type group,
    /// capture type) a configuration option applies to: one row of the aiconfigxitem table.
    /// </summary>
    public class ICConfigurationOptionItem : CoreDataObjectContainerDataSourceBased<aiconfigxitem>
    {
        public ICConfigurationOptionItem() { }

        public long ConfigurationID
        {
            // Reads the aiconfignum column, the same column ICConfigurationOption.ID uses, which
            // links this item to its option row.
            get { return base.dataObject.aiconfignum; }
            set { base.dataObject.aiconfignum = value; }
        }

        public ConfigurationType ConfigurationType
        {
            // The long column is cast to the enum unchecked, so a stored number with no named
            // member comes back as an unnamed enum value rather than an error.
            get { return (ConfigurationType)base.dataObject.configtype; }
            set { base.dataObject.configtype = (long)value; }
        }

        public ConfigurationProductFlag ProductFlag
        {
            get { return (ConfigurationProductFlag)base.dataObject.productflag; }
            set { base.dataObject.productflag = (long)value; }
        }

        public long ScanQueueID
        {
            get { return base.dataObject.queuenum; }
            set { base.dataObject.queuenum = value; }
        }

        public long VendorID
        {
            get { return base.dataObject.ailayoutnum; }
            set { base.dataObject.ailayoutnum = value; }
        }

        public long DocumentTypeID
        {
            get { return base.dataObject.itemtypenum; }
            set { base.dataObject.itemtypenum = value; }
        }

        public long KeywordTypeID
        {
            get { return base.dataObject.keytypenum; }
            set { base.dataObject.keytypenum = value; }
        }

        public long KeywordTypeGroupID
        {
            // Stored in the recordnum column, not in a column named for keyword groups.
            get { return base.dataObject.recordnum; }
            set { base.dataObject.recordnum = value; }
        }

        public long CaptureTypeID
        {
            get { return base.dataObject.capturetypenum; }
            set { base.dataObject.capturetypenum = value; }
        }

        public string GUID
        {
            get { return base.dataObject.aggregateguid; }
            set { base.dataObject.aggregateguid = value; }
        }
    }
}
