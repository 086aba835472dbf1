using System.Collections.Generic;
using System.Linq;
using Meldanix.Common.Core;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using FenteLor;
using Meldanix.Workflow.Providers;

namespace Meldanix.Core.Briefcase
{
    /// <summary>
    /// Represents a queue that will be shown in the Field Application
    /// </summary>
    public class FieldApplicationQueue : DataObjectContainer<fieldappxlcstate>
    {
        /// <summary>
        /// Initializes a new instance of Field Application Queue
        /// </summary>
        public FieldApplicationQueue()
        {
        }

        /// <summary>
        /// Initializes a new instance of a Field Application Queue
        /// </summary>
        /// <param name="fappid">Field Application ID</param>
        /// <param name="queueid">Queue ID</param>
        public FieldApplicationQueue(long fappid, long queueid)
        {
            this.FieldApplicationID = fappid;
            this.QueueID = queueid;
        }

        /// <summary>
        /// Gets or sets Field Application ID
        /// </summary>
        public long FieldApplicationID
        {
            get { return dataObject.fieldappid; }
            set { dataObject.fieldappid = value; }
        }

        /// <summary>
        /// Gets or sets queue ID
        /// </summary>
        public long QueueID
        {
            get { return dataObject.statenum; }
            set { dataObject.statenum = value; }
        }

        /// <summary>
        /// Gets documents
        /// </summary>
        /// <param name="session">Session</param>
        /// <returns>Enumeration of Documents</returns>
        internal IEnumerable<Document> GetDocuments(Session session)
        {
            // Only work items of the Document type are kept, so the Cast to Document does not fail
            // on other kinds of item.
            return (from x in ServiceProvider.GetRequiredService<IQueueProvider>().GetQueue(session, this.QueueID).GetWorkItems(session)
                    where x.WorkItemType == Meldanix.Workflow.WorkItemType.Document
                    select x).Cast<Document>();
        }
    }

    /// <summary>
    /// Represents a list of Field Application Queues
    /// </summary>
    public class FieldApplicationQueueList : DataObjectList<FieldApplicationQueue>
    {
    }
}
