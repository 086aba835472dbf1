using Meldanix.Common;
using Meldanix.Common.Core.Configuration;
using Meldanix.Core.Applications.AgendaMinutes.Services;
using Meldanix.Core.Workflow.Tasks.Entity.Rules.RelatedEntityExists;
using Meldanix.Entity;
using Meldanix.Workflow;
using Meldanix.Workflow.Core;
using Meldanix.Workflow.Services;
using Meldanix.Workflow.Tasks;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Meldanix.Core.Workflow.Tasks.AgendaManager.Rules.RelatedEntityExists
{
    using Meldanix.Core.Workflow.Tasks.Configuration.AgendaManager.Rules.RelatedEntityExists;

    /// <summary>
    /// Related-entity rule that reorders results for two agenda relationships so routed items
    /// follow the agenda outline or the attachment order; any other relationship keeps the base
    /// rule's order.
    /// </summary>
    internal class Execution
        : Entity.Rules.RelatedEntityExists.Execution<Configuration>
    {
        /// <summary>
        /// Creates a new instance of the <see cref="Execution"/> type.
        /// </summary>
        /// <param name="taskExecutionUtils">The <see cref="ITaskExecutionUtils"/> instance to use.</param>
        /// <param name="propertyBagService">The <see cref="IPropertyBagService"/> instance to use.</param>
        public Execution(ITaskExecutionUtils taskExecutionUtils, IPropertyBagService propertyBagService) : base(taskExecutionUtils, propertyBagService)
        {
            Guard.VerifyArgumentNotNull<ITaskExecutionUtils>(taskExecutionUtils, "taskExecutionUtils");
            Guard.VerifyArgumentNotNull<IPropertyBagService>(propertyBagService, "propertyBagService");
        }

        /// <summary>
        /// Executes the action on the <see cref="IWorkItem" /> using the specified configuration.
        /// </summary>
        /// <param name="sessionIn">The session to use.</param>
        /// <param name="itemIn">The <see cref="IWorkItem" /> to execute on.</param>
        /// <param name="queue">The <see cref="IQueue" /> containing the item.</param>
        /// <param name="configuration">The task configuration.</param>
        /// <param name="args">The arguments available to the action.</param>
        /// <returns>
        /// The result of the execution.
        /// </returns>
        public override ExecutionResult Execute(ISession sessionIn, IWorkItem itemIn, IQueue queue, Configuration configuration, ITaskExecutionArgs args)
        {
            Guard.VerifyArgumentNotNull<ISession>(sessionIn, "sessionIn");
            Guard.VerifyArgumentNotNull<IWorkItem>(itemIn, "itemIn");
            Guard.VerifyArgumentNotNull<Configuration>(configuration, "configuration");
            Guard.VerifyArgumentNotNull<ITaskExecutionArgs>(args, "args");
            Session session = (Session)sessionIn;

            var executionResult = base.Execute(sessionIn, itemIn, queue, configuration, args);

            if (executionResult.RelatedItems != null && executionResult.RelatedItems.HasItems())
            {
                var routedEntity = this.GetEntityItem(itemIn);

                // The "as" cast gives null if the base result is not a List of RoutableEntityItem,
                // and both reorder helpers would then fail on it.
                var routableEntityItems = executionResult.RelatedItems as List<RoutableEntityItem>;

                // Both checks compare fixed database IDs for the routed entity type and the
                // configured related type; only these two pairings are reordered.
                if (routedEntity.EntityType.ID == 25870L
                    && (((GenericTaskConfigurationBase)configuration).TaskConfiguration["RelatedEntityTypeId"] as ItemID).DatabaseID ==
                    25957L)
                {
                    // Put the AM - Agenda items in tree-order (i.e. in the same order displayed in the Agenda Outline of the Agenda Manager Module
                    routableEntityItems = this.PutAgendaItemsInTreeOrder(session, routableEntityItems, routedEntity);
                }
                else if (routedEntity.EntityType.ID == 25957L
                  && (((GenericTaskConfigurationBase)configuration).TaskConfiguration["RelatedEntityTypeId"] as ItemID).DatabaseID ==
                  26022L)
                {
                    // Put the AM - Attached Document List in the order they were synched with the agenda item
                    routableEntityItems = this.PutAgendaDocsInTreeOrder(session, routableEntityItems, routedEntity);
                }

                // A new result is built even when neither reorder branch ran, so the routed items
                // always come from this list.
                executionResult = new ExecutionResult(routableEntityItems);
            }

            return executionResult;
        }

        /// <summary>
        /// Put the agenda attachment documents in the same order that the attachments were synched with the agenda item
        /// </summary>
        /// <param name="session">The Meldanix.Workflow.Core.Session</param>
        /// <param name="relatedItems">The Meldanix.Workflow.Core.RoutableEntityItem List</param>
        /// <param name="routedEntity">The Agenda item Meldanix.Workflow.Core.RoutableEntityItem</param>
        /// <returns>The List of Meldanix.Workflow.Core.RoutableEntityItem in the correct order</returns>
        private List<RoutableEntityItem> PutAgendaDocsInTreeOrder(Session session, List<RoutableEntityItem> relatedItems, RoutableEntityItem routedEntity)
        {
            var orderedItems = new List<RoutableEntityItem>();
            TypeRepository entityTypeRepository = TypeRepository.GetRepository(session.DataSourceName);

            var module = new AgendaUnityFormsModule(session);
            // Syncing first makes the attachment list query below reflect the current supporting
            // documents before it is used as the sort order.
            module.SyncSuppportingDocumentsForAgendaItem(routedEntity.ID);

            var qryAgendaDocs = entityTypeRepository.CreateQuery(session, "AM - Attachment List");
            qryAgendaDocs.AddConstraint("agendaitemnum", routedEntity.ID);

            var agendaDocResults = getRelatedItems(qryAgendaDocs);

            // Loop through for sorting
            foreach (var item in agendaDocResults)
            {
                int index = -1;
                // Matching compares "itemnum" as strings. Related items with no match in the
                // attachment list are dropped, and an item listed twice is added twice.
                index = relatedItems.FindIndex(_ => _["itemnum"].ToString().Equals(item["itemnum"].ToString()));

                if (index > -1)
                {
                    orderedItems.Add(relatedItems[index]);
                }
            }

            return orderedItems;
        }

        /// <summary>
        /// Put the agenda items into the current tree structure
        /// </summary>
        /// <param name="session">The Meldanix.Workflow.Core.Session</param>
        /// <param name="relatedItems">The Meldanix.Workflow.Core.RoutableEntityItem List</param>
        /// <param name="routedEntity">The Agenda item Meldanix.Workflow.Core.RoutableEntityItem</param>
        /// <returns>The List of Meldanix.Workflow.Core.RoutableEntityItem in the correct order</returns>
        private List<RoutableEntityItem> PutAgendaItemsInTreeOrder(Session session, List<RoutableEntityItem> relatedItems, RoutableEntityItem routedEntity)
        {
            TypeRepository entityTypeRepository = TypeRepository.GetRepository(session.DataSourceName);

            // Get every node in the agenda outline for this meeting
            var qryOutline = entityTypeRepository.CreateQuery(session, "AM - Agenda Section");
            qryOutline.AddConstraint("agendaoutlinenum.ammeetingnum", routedEntity.ID);

            var outlineNodes = getRelatedItems(qryOutline);
            var treeNodes = new List<AgendaEntityItemTreeNode>();

            foreach (var item in outlineNodes)
            {
                // Unparsable or missing values fall back to 0, and a parent of 0 places the
                // section at the top level.
                long parentId = 0;
                long seqNum = 0;

                long.TryParse(item["seqnum"].ToString(), out seqNum);
                long.TryParse(item["parentsecnum"].ToString(), out parentId);

                // Sections are marked true so BuildTreeNode recurses into them instead of emitting
                // them as items.
                treeNodes.Add(new AgendaEntityItemTreeNode(item, parentId, true, seqNum));
            }

            // Get every node in ammeetxagendaitem for this meeting
            var qryMeetingItems = CreateUnnamedQuery("ammeetxagendaitem", entityTypeRepository, session);
            qryMeetingItems.AddConstraint("ammeetingnum", routedEntity.ID);
            // Sorting here only picks which row FirstOrDefault finds first; the final order comes
            // from the sequence numbers in BuildTreeNode.
            qryMeetingItems.AddSort("seqnum", true);

            var meetingItemResults = getRelatedItems(qryMeetingItems);

            foreach (var item in relatedItems)
            {
                // Only the first join row per agenda item is used. Related items with no row for
                // this meeting are left out of the result entirely.
                var meetingItem = meetingItemResults.FirstOrDefault(s => s["agendaitemnum"].ToString().Equals(item.ID.ToString()));
                if (meetingItem != null)
                {
                    long parentId = 0;
                    long seqNum = 0;
                    long.TryParse(meetingItem["agendasectionnum"].ToString(), out parentId);
                    long.TryParse(meetingItem["seqnum"].ToString(), out seqNum);
                    treeNodes.Add(new AgendaEntityItemTreeNode(item, parentId, false, seqNum));
                }               
            }

            // Stitch the tree together with an always-top-level parent node
            var topLevelNode = new AgendaEntityItemTreeNode(null, 0, true, 0);

            var orderedItems = new List<RoutableEntityItem>();

            // Add the entity items to the list in the correct order
            this.BuildTreeNode(treeNodes, topLevelNode, orderedItems);

            return orderedItems;
        }

        /// <summary>
        /// Recursively construct the All Agenda Item tree by section
        /// </summary>
        /// <param name="allNodes">All tree nodes</param>
        /// <param name="parentNode">The current parant node to search against</param>
        /// <param name="resultingItems">The resulting tree List</param>
        private void BuildTreeNode(List<AgendaEntityItemTreeNode> allNodes, AgendaEntityItemTreeNode parentNode, List<RoutableEntityItem> resultingItems)
        {
            // Get all children of this node
            var childrenOfThisNode = allNodes.FindAll(s => s.ParentId == parentNode.ID);

            // Recursion has no cycle guard, so a section that is its own ancestor would recurse
            // until the stack overflows.
            if (childrenOfThisNode != null && childrenOfThisNode.LongCount() > 0)
            {
                // Sort by sequence number
                childrenOfThisNode.Sort();
                foreach (var childNode in childrenOfThisNode)
                {
                    if (!childNode.IsSection)
                    {
                        // Item is not a section, add it
                        resultingItems.Add(childNode.EntityItem);
                    }
                    else
                    {
                        // Item is a section, look for it's child nodes
                        this.BuildTreeNode(allNodes, childNode, resultingItems);
                    }
                }
            }
        }

        /// <summary>
        /// Helper to get the results of a query
        /// </summary>
        /// <param name="query">The unexecuted query</param>
        /// <returns>The List of Meldanix.Workflow.Core.RoutableEntityItem returned</returns>
        private static List<RoutableEntityItem> getRelatedItems(Query query)
        {
            // Each result row is drained from the cursor and wrapped; an empty query gives an
            // empty list.
            List<RoutableEntityItem> finalResults = new List<RoutableEntityItem>();

            Results results = query.Execute();
            EntityItem result = results.GetNextResultItem();

            while (result != null)
            {
                RoutableEntityItem item = RoutableEntityItem.FromEntityItem(result);
                finalResults.Add(item);
                result = results.GetNextResultItem();
            }

            return finalResults;
        }

        /// <summary>
        /// Helper to build an unnamed query
        /// </summary>
        /// <param name="entityTypeName">The name of the type</param>
        /// <param name="entityTypeRepository">The type repository to use</param>
        /// <param name="session">The current session</param>
        /// <returns>The unique Meldanix.Entity.Query</returns>
        private Query CreateUnnamedQuery(string entityTypeName, TypeRepository entityTypeRepository, Session session)
        {
            EntityType entityType = entityTypeRepository.GetType(entityTypeName);
            Query query = entityTypeRepository.CreateQuery(session, entityType);
            // Requests all columns so later lookups such as "agendaitemnum" and "seqnum" are
            // present on the rows.
            query.AddColumn("*");
            return query;
        }

        /// <summary>
        /// Helper class for the Agenda Item sort
        /// </summary>
        public class AgendaEntityItemTreeNode : IComparable
        {
            private RoutableEntityItem _entityItem;
            private List<AgendaEntityItemTreeNode> _children = new List<AgendaEntityItemTreeNode>();
            private long _parentId;
            private bool _isSection;
            private long _sequenceNumber;

            public AgendaEntityItemTreeNode(RoutableEntityItem item, long parentId, bool isSection, long sequenceNumber)
            {
                this._entityItem = item;
                this._parentId = parentId;
                this._isSection = isSection;
                this._sequenceNumber = sequenceNumber;
            }

            public RoutableEntityItem EntityItem { get => this._entityItem; set => this._entityItem = value; }

            public long ID
            {
                get
                {
                    long id = 0;
                    if (this._entityItem != null)
                    {
                        id = this._entityItem.ID;
                    }

                    return id;
                }
            }

            public long ParentId { get => this._parentId; set => this._parentId = value; }

            public bool IsSection { get => this._isSection; set => this._isSection = value; }

            public long SequenceNumber => this._sequenceNumber;

            public List<AgendaEntityItemTreeNode> Children => this._children;

            public int CompareTo(object obj)
            {
                if (obj is AgendaEntityItemTreeNode)
                {
                    return this.SequenceNumber.CompareTo((obj as AgendaEntityItemTreeNode).SequenceNumber);
                }

                // Comparison is defined only among tree nodes; mixing other types throws.
                throw new InvalidCastException();
            }
        }
    }
}
