using FenteLor;
using Meldanix.Data.Legacy;

namespace Meldanix.Common.DataCapture
{
    /// <summary>
    /// The metadata of one stored block of EOB learning data (its blob number): one row of the rcmcapturelearn table.
    /// </summary>
    public class EOBCaptureLearn : CoreDataObjectContainerDataSourceBased<rcmcapturelearn>
    {
        public EOBCaptureLearn() { }

        public long OBBlobNum
        {
            get { return base.dataObject.obblobnum; }
            set { base.dataObject.obblobnum = value; }
        }
    }
}
