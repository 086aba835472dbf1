using Meldanix.Data.Legacy;
using FenteLor;

namespace Meldanix.Core.AppEnabler
{
    /// <summary>
    /// AE MultipartBLOB
    /// </summary>
    public class AEMultipartBLOB : DataObjectContainer<aemultipartblob>
    {
        /// <summary>
        /// Identifier of this AE revision file
        /// </summary>
        public long AERevisionNum
        {
            // A file's content is stored as several chunks. Each chunk is keyed by revision plus
            // this sequence number.
            get { return this.dataObject.aerevisionnum; }
            set { this.dataObject.aerevisionnum = value; }
        }

        /// <summary>
        /// Sequence identifier of the file chunk
        /// </summary>
        public long Sequence
        {
            // Chunks must be joined in sequence order to rebuild the XML, since each row holds
            // only part of it.
            get { return this.dataObject.sequence; }
            set { this.dataObject.sequence = value; }
        }

        /// <summary>
        /// Xml data of the file chunk.
        /// </summary>
        public string XmlData
        {
            get { return this.dataObject.xmldata; }
            set { this.dataObject.xmldata = value; }
        }
    }

    /// <summary>
    /// List of AE MultipartBLOBs
    /// </summary>
    public class AEMultipartBLOBList : DataObjectList<AEMultipartBLOB>
    {
    }
}
