using FenteLor;
using Meldanix.Data.Legacy;

namespace Meldanix.Common.DataCapture
{
    /// <summary>
    /// One row of the rcmcapturelearn table with the text of the learning blob it points to.
    /// </summary>
    public class ICEOBCaptureLearnData : CoreDataObjectContainerDataSourceBased<rcmcapturelearn>
    {
        public ICEOBCaptureLearnData() { }

        public long OBBlobNum
        {
            get { return base.dataObject.obblobnum; }
            set { base.dataObject.obblobnum = value; }
        }

        /// <summary>
        /// The learning blob's text, as read after the row was loaded.
        /// </summary>
        public string SerializedLearnedData { get; set; }
    }
}
