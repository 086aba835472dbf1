using FenteLor;
using Meldanix.Data.Legacy;

namespace Meldanix.Common.DataCapture
{
    /// <summary>
    /// An EOB capture data type mapped to a document type or keyword type for a scan queue: one row of the rcmcapturemap table.
    /// </summary>
    public class EOBMappedDataType : CoreDataObjectContainerDataSourceBased<rcmcapturemap>
    {
        public EOBMappedDataType() { }

        public long CaptureDataTypeID
        {
            get { return base.dataObject.capturetypenum; }
            set { base.dataObject.capturetypenum = value; }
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
    }
}
