/*
 * Describes the message-item work item type to the workflow engine. Every instance shares one
 * static table description, so lookups by data source or class ID always get the same object.
 * FindWorkItem builds a MessageItemWorkItem from a container ID, and GetWorkItemClass resolves an
 * EISMessageItemType. The CreateWorkItemQuery overloads wrap the caller's queue strategy in a
 * MessageItemTypeWorkItemQuery. Deleting a work item marks its underlying message item completed.
 */
using System;
using Meldanix.Data;
using FenteLor;
using Meldanix.Workflow;
using Meldanix.Workflow.WorkItemMeta;
using Meldanix.Workflow.WorkItemQuery;
using Meldanix.Common;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Integrations.EISWorkflowMessaging.Workflow
{
    class MessageItemTypeWorkItemMeta : IWorkItemMeta
    {
        /// <summary>
        /// This is created once for the type and shared by every instance. The three column
        /// arguments are eiswfcontainer column enum values cast to strings.
        /// </summary>
        static private readonly WorkItemTypeTableInfo _workItemTypeTableInfo = new WorkItemTypeTableInfo(
            "dranerel.eiswfcontainer",
            "eiswfcont", 
            (String)eiswfcontainer.Columns.WFCONTAINERNUM, 
            (String)eiswfcontainer.Columns.CONTITEMTYPENUM, 
            (String)eiswfcontainer.Columns.CONTNAME, 
            true);  //it might seem weird that ItemIdIsUnique is true but that is what the architecture expects right now...
        public static WorkItemTypeTableInfo WorkItemTypeTableInfo
        {
            get { return _workItemTypeTableInfo; }
        }

        public WorkItemType WorkItemType
        {
            get { return WorkItemType.MessageItemType; }
        }

        public bool SupportsItemTypes
        {
            get { return true; }
        }

        /// <summary>
        /// The classID argument is ignored. Because ItemIdIsUnique is set to true above, this
        /// returns false for any class, so an item is found by its container ID alone.
        /// </summary>
        public bool DoesWorkItemTypeRequireClassID(long             classID)
        {
            return !_workItemTypeTableInfo.ItemIdIsUnique;
        }

        /// <summary>
        /// Both arguments are ignored, and the same shared static instance is returned to every
        /// caller.
        /// </summary>
        public  WorkItemTypeTableInfo   GetWorkItemTypeTableInfo(   String            dataSourceName,
                                                                    long              classID)
        {
            return _workItemTypeTableInfo;
        }

        /// <summary>
        /// The classID and applySecurity arguments are not used. The session must actually be a
        /// Meldanix.Core.Session, or the cast throws InvalidCastException. Retrieval throws when
        /// the container holds no message item.
        /// </summary>
        public IWorkItem FindWorkItem( ISession    session,
                                       long        id,
                                       long        classID,
                                       bool        applySecurity)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            return MessageItemWorkItem.RetrieveMessageItemWorkItem((Meldanix.Core.Session)session, id);
        }

        public IWorkItemTypeClass   GetWorkItemClass(   ISession            session,
                                                        long                classID)
        {
            // A missing type becomes an InvalidOperationException naming the class ID, so callers
            // never receive null.
            IWorkItemTypeClass classPasser = EISMessageItemType.FromID( session.DataSourceName, classID);
            if (null == classPasser)
            {
                throw new InvalidOperationException(String.Format("Message Item Type {0} not found", classID));
            }
            return classPasser;
        }

        public IWorkItemQuery CreateWorkItemQuery(  ISession                                                    session,
                                                    Meldanix.Workflow.WorkItemQuery.IQueueQueryStrategy   strategy)
        {
             // The strategy must also implement IQueueQueryStrategyInternal, or the cast throws
             // InvalidCastException.
             return   new MessageItemTypeWorkItemQuery(   session, (Meldanix.Workflow.Core.WorkItemQuery.IQueueQueryStrategyInternal)strategy);
        }

        public IWorkItemQuery   CreateWorkItemQuery(ISession session, Meldanix.Workflow.WorkItemQuery.IQueueQueryStrategy strategy, IWorkItemQuery originalQuery)
        {
            return  new MessageItemTypeWorkItemQuery(session, (Meldanix.Workflow.Core.WorkItemQuery.IQueueQueryStrategyInternal)strategy, originalQuery);
        }

        
        public Meldanix.Workflow.WorkItemQuery.Query.IRelatedWorkItemQuery CreateRelatedItemsQuery(   ISession    session,
                                                                                                    Meldanix.Workflow.Portfolios.IPortfolioRelation              relation,
                                                                                                    Meldanix.Workflow.Portfolios.IRelatedItemQueryOptions        options)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Deletion here marks the underlying message item completed and does not remove a record.
        /// Work items of other types, and containers with no message item, are passed over without
        /// any error.
        /// </summary>
        public void DeleteWorkItem( ISession    session,
                                    IWorkItem   workItem)
        {
            if(workItem is MessageItemWorkItem messageItemWorkItem)
            {

                // Reading MessageItem can replace a proxy container with a fully loaded one, which
                // reads from the data source.
                EISMessageItem msgItem = messageItemWorkItem.MessageItem;
                if (null != msgItem)
                {
                    msgItem.MarkCompleted((Meldanix.Core.Session)session);
                }
            }
        }
    }
}
