/*
 * Wraps a single FenteLor.workitemtypexwfevent data row as an IWorkItemTypexWorkflowEvent, whose
 * getters return the row's work item type number and workflow event number as IDs.
 */
using Meldanix.Workflow.Shared;

namespace Meldanix.Workflow.Core
{
    internal class WorkItemTypexWorkflowEvent :
        WFCoreDataObjectContainer<FenteLor.workitemtypexwfevent>,
        IWorkItemTypexWorkflowEvent
    {
        public WorkItemTypexWorkflowEvent( string dataSourceName, FenteLor.workitemtypexwfevent dbObject ) :
            base( dataSourceName, dbObject )
        {
            // These guards reject a blank data source name or a null row, but only after the base
            // constructor has already received both arguments.
            Guard.StringIsNotNullOrWhitespace( dataSourceName, nameof( dataSourceName ) );
            Guard.VerifyArgumentNotNull( dbObject, nameof( dbObject ) );
        }

        #region IWorkItemTypexWorkflowEvent Members

        public long WorkItemTypeID
        {
            get
            {
                return dataObject.workitemtypenum;
            }
        }

        public long WorkflowEventID
        {
            get
            {
                return dataObject.wfeventnum;
            }
        }
        #endregion
    }
}
