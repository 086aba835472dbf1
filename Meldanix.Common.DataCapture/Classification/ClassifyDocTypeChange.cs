/*
 * Wraps one classifydoctypechanges row recording a document moved from one classifier document
 * type to another. Each property reads and writes a column of the inherited dataObject. The
 * six-argument constructor fills every property, taking them in the order original type, new type,
 * system, item, batch, user.
 */
using FenteLor;
using Meldanix.Data.Legacy;

namespace Meldanix.Common.DataCapture.Classification
{
    /// <summary>
    /// A document whose classified document type a user changed: one row of the classifydoctypechanges table.
    /// </summary>
    public class ClassifyDocTypeChange : CoreDataObjectContainerDataSourceBased<classifydoctypechanges>
    {
        public ClassifyDocTypeChange() { }

        /// <summary>
        /// Every argument is a long, so a swapped pair still compiles; keep the argument order when
        /// calling.
        /// </summary>
        public ClassifyDocTypeChange(long originalDocTypeId, long newDocTypeId, long systemId, long itemId, long batchId, long userId)
        {
            OriginalDocTypeID = originalDocTypeId;
            NewDocTypeID = newDocTypeId;
            SystemID = systemId;
            ItemID = itemId;
            BatchID = batchId;
            UserID = userId;
        }

        /// <summary>
        /// ItemID lives in itemnum, the same column that ClassifyCrawler fills with its document
        /// ID.
        /// </summary>
        public long ItemID
        {
            get { return base.dataObject.itemnum; }
            set { base.dataObject.itemnum = value; }
        }

        public long OriginalDocTypeID
        {
            get { return base.dataObject.cloriginaldoctypenum; }
            set { base.dataObject.cloriginaldoctypenum = value; }
        }

        public long NewDocTypeID
        {
            get { return base.dataObject.clnewdoctypenum; }
            set { base.dataObject.clnewdoctypenum = value; }
        }

        public long SystemID
        {
            get { return base.dataObject.clsystemnum; }
            set { base.dataObject.clsystemnum = value; }
        }

        public long BatchID
        {
            get { return base.dataObject.batchnum; }
            set { base.dataObject.batchnum = value; }
        }

        public long UserID
        {
            get { return base.dataObject.usernum; }
            set { base.dataObject.usernum = value; }
        }
    }
}
