/*
 * Wraps an aikeywordmap row, in which each property reads or writes one column of the base class's
 * data object. The row ties a capture data type to a document type, a keyword type and a scan
 * queue, and it also carries a class ID and a data address.
 */
using FenteLor;
using Meldanix.Data.Legacy;

namespace Meldanix.Common.DataCapture
{
    /// <summary>
    /// A data capture data type mapped to a document type or keyword type for a scan queue: one row of the aikeywordmap table.
    /// </summary>
    public class ICMappedDataType : CoreDataObjectContainerDataSourceBased<aikeywordmap>
    {
        public ICMappedDataType() { }

        public long CaptureDataTypeID
        {
            get { return base.dataObject.capturedatatypenum; }
            set { base.dataObject.capturedatatypenum = value; }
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

        /// <summary>
        /// ScanQueueID maps to the queuenum column.
        /// </summary>
        public long ScanQueueID
        {
            get { return base.dataObject.queuenum; }
            set { base.dataObject.queuenum = value; }
        }

        public string Guid
        {
            get { return base.dataObject.aggregateguid; }
            set { base.dataObject.aggregateguid = value; }
        }

        /// <summary>
        /// WorkviewClassID and WorkviewDataAddress map to the classid and dataaddress columns;
        /// nothing here enforces a format for the address text.
        /// </summary>
        public long WorkviewClassID
        {
            get { return base.dataObject.classid; }
            set { base.dataObject.classid = value; }
        }

        public string WorkviewDataAddress
        {
            get { return base.dataObject.dataaddress; }
            set { base.dataObject.dataaddress = value; }
        }
    }
}
