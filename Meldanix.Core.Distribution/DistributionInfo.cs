/*
 * A queued distribution request backed by a distributionqueue row. The properties map columns and
 * convert request type and status between enums and stored numbers. DatasourceName is not a
 * column; it is filled only by GetDistributionInformationWithLock, which loads and locks a batch
 * for a task. The ILockable members identify the lock by request id and take its time from the
 * data source clock.
 */
using System;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Data.Legacy;
using FenteLor;

namespace Meldanix.Core.Distribution
{
    public class DistributionInfo : DataObjectContainer<distributionqueue>, ILockable
    {
        #region Construction
        public DistributionInfo()
        {
            // New instances start as EmailV2 requests.
            RequestType = RequestType.EmailV2;
        }
        #endregion

        #region DataObject Properties

        public RequestType RequestType
        {
            get { return (RequestType)this.dataObject.requesttype; }
            set { this.dataObject.requesttype = System.Convert.ToInt64( value ); }
        }

        public long RequestId
        {
            get { return dataObject.distrequestnum; }
            set { dataObject.distrequestnum = value; }
        }

        public RequestStatus DistRequestStatus
        {
            get { return (RequestStatus)dataObject.requeststatus; }
            set { dataObject.requeststatus = (long)value; }
        }

        public long UserId
        {
            get { return dataObject.usernum; }
            set { dataObject.usernum = value; }
        }

        public long ProcessingWorkstation
        {
            get { return dataObject.processingid; }
            set { dataObject.processingid = value; }
        }

        public DateTime RequestDate
        {
            get { return dataObject.requestdate; }
            set { dataObject.requestdate = value; }
        }

        #endregion

        #region DistributionInfo Properties

        /// <summary>
        /// The private setter is used only by GetDistributionInformationWithLock. An instance
        /// created with new keeps null here, and LockTime and ToString use whatever value it holds.
        /// </summary>
        public string DatasourceName
        {
            get;
            private set;
        }

        public long Retries
        {
            get { return this.dataObject.retries; }
            set { this.dataObject.retries = value; }
        }

        public long BlobID
        {
            get { return this.dataObject.obblobnum; }
            set { this.dataObject.obblobnum = value; }
        }

        public long ItemNum
        {
            get { return this.dataObject.itemnum; }
            set { this.dataObject.itemnum = value; }
        }
        #endregion

        #region ILockable Implementation

        public long LockKeyID
        {
            get { return this.RequestId; }
        }

        public LockType LockType
        {
            get { return LockType.DistributionQueue; }
        }

        public DateTime LockTime
        {
            // Read from the data source each time the property is used, so two reads can differ.
            get { return DataSource.GetDataSourceTime(DatasourceName); }
        }

        #endregion

        public override string ToString()
        {
            // For data source "Main" and request 42, this gives "'Main' 42".
            return string.Format( "'{0}' {1}", DatasourceName, RequestId );
        }

        /// <summary>
        /// Retrieves a set of DistributionInfo objects from the DistributionQueue table. Records are locked until this service connection is closed.
        /// </summary>
        /// <param name="dataSource">The datasource to use when selecting the records.</param>
        /// <param name="taskID">The ID of the task to use when selecting the records.</param>
        /// <returns>A set of DistributionInfo objects.</returns>
        public static DistributionInfoList GetDistributionInformationWithLock( string dataSource, long taskID )
        {
            DistributionInfoList diList = Data.DistributionDataAccessRegistry.Instance.GetService().Create( dataSource ).GetDistributionInformationWithLock( taskID );

            // Stamps the caller's datasource name on every returned item, which LockTime needs in
            // order to query the data source clock.
            diList.Action( p => p.DatasourceName = dataSource );

            return diList;
        }
    }
}
