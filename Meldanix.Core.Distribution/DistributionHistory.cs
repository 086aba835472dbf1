/*
 * A distribution history row built from a queued request. The constructor copies the request id,
 * type, status, retries, user, processing workstation and item from a DistributionInfo, and stamps
 * the completion date. The properties then map a subset of those columns, casting the stored
 * numbers to enums.
 */
using Meldanix.Data.Legacy;
using FenteLor;

namespace Meldanix.Core.Distribution
{
    public class DistributionHistory : DataObjectContainer<distributionhist>
    {
        /// <summary>
        /// Use the parameterized constructor.
        /// </summary>
        [System.Obsolete("Do not use.")]
        public DistributionHistory()
        {

        }
        public DistributionHistory( DistributionInfo info )
        {
            this.dataObject.distrequestnum = info.RequestId;
            this.dataObject.requesttype = System.Convert.ToInt64( info.RequestType );
            this.dataObject.requeststatus = System.Convert.ToInt64( info.DistRequestStatus );
            // The completion date is the data source time when this object is created, not a value
            // from the queue entry; DateSent returns it.
            this.dataObject.completiondate = DataSource.GetDataSourceTime(info.DatasourceName);
            this.dataObject.retries = info.Retries;
            this.dataObject.usernum = info.UserId;
            this.dataObject.processingid = info.ProcessingWorkstation;
            this.dataObject.itemnum = info.ItemNum;
        }

        public RequestType RequestType
        {
            // requesttype is stored as a long. Convert.ToInt64 on the enum stores its numeric
            // value, so an enum value of 3 is stored as 3 and cast back on read.
            get { return (RequestType)this.dataObject.requesttype; }
            set { this.dataObject.requesttype = System.Convert.ToInt64( value ); }
        }

        public long RequestId
        {
            get { return dataObject.distrequestnum; }
            set { dataObject.distrequestnum = value; }
        }

        public System.DateTime DateSent
        {
            get { return dataObject.completiondate; }
            set { dataObject.completiondate = value; }
        }

        public long UserNum
        {
            get { return dataObject.usernum; }
            set { dataObject.usernum = value; }
        }

        public RequestStatus Status
        {
            get { return (RequestStatus)dataObject.requeststatus; }
            set { dataObject.requeststatus = (long)value; }
        }

        public long ItemNum
        {
            get { return dataObject.itemnum; }
            set { dataObject.itemnum = value; }
        }
    }
}
