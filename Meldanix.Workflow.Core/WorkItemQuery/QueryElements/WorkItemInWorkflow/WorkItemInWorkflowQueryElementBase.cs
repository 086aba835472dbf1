using Meldanix.Common.Core;
using Meldanix.Core;
using Meldanix.Data;
using Meldanix.Workflow.Shared;
using Guard = Meldanix.Workflow.Shared.Guard;
using Meldanix.Workflow.WorkItemQuery.TableInfo;
using Meldanix.Workflow.WorkItemMeta;
using Meldanix.Workflow.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using WorkItemTableInfo = Meldanix.Workflow.WorkItemQuery.TableInfo.WorkflowMainTableInfo;

namespace Meldanix.Workflow.Core.WorkItemQuery.QueryElements.WorkItemInWorkflow
{
    /// <summary>
    /// Base for elements that link work items in the workflow table to their content table,
    /// optionally narrowed to a set of queue ids or lifecycle ids.
    /// </summary>
    abstract class WorkItemInWorkflowQueryElementBase
        : CustomQueryElementBase, IEquatable<WorkItemInWorkflowQueryElementBase>
    {
        private readonly IWorkItemMetaService _workItemMetaService;
        private readonly Session _session;
        private readonly WorkItemType _workItemType;
        private readonly long _classID;
        private readonly bool _filterByQueues;
        /// <summary>
        /// This list is owned by the instance: the ids passed in are copied into it, and Clone
        /// gives the copy a list of its own.
        /// </summary>
        private List<long> _filterIDs = new List<long>();

        public WorkItemInWorkflowQueryElementBase(Session session, WorkItemType workItemType, long classID)
        {
            Guard.DoNotVerify(session);
            Guard.DoNotVerify(classID);
            _session = session;
            _workItemType = workItemType;
            _classID = classID;
            _workItemMetaService = ServiceProvider.GetRequiredService<IWorkItemMetaService>();
        }

        public WorkItemInWorkflowQueryElementBase(Session session, WorkItemType workItemType, long classID,
            List<long> filterIds, bool filterByQueues)
            : this(session, workItemType, classID)
        {
            Guard.DoNotVerify(session);
            Guard.DoNotVerify(classID);
            Guard.DoNotVerify(filterIds);

            // Copies the caller's list, so later changes to it do not affect this element.
            _filterIDs.AddRange(filterIds);
            _filterByQueues = filterByQueues;
            _workItemMetaService = ServiceProvider.GetRequiredService<IWorkItemMetaService>();
        }

        public List<long> FilterIDs => _filterIDs;
        protected WorkItemTypeTableInfo WorkItemContentTableInfo
            => _workItemMetaService.GetWorkItemTypeTableInfo(_session.DataSourceName, _workItemType, _classID);


        protected string ItemIdColumnName => MainTableInfo.ItemIdColumnName;
        protected string ItemTypeIdColumnName => MainTableInfo.ItemTypeIdColumnName;

        protected abstract WorkItemTableInfo MainTableInfo { get; }
        protected abstract string BasicFromClause { get; }
        protected abstract string BasicQueueWhereClause { get; }
        protected abstract string BasicLifecycleWhereClause { get; }

        #region CustomQueryElementBase Implementation

        public override string Alias { get { return MainTableInfo.TableAlias; } }

        public override string TableName { get { return MainTableInfo.TableName; } }
        public override bool JoinToPrimary { get { return false; } }

        public override object Clone()
        {
            // MemberwiseClone would share _filterIDs, so the copy gets a list of its own.
            var newElem = MemberwiseClone() as WorkItemInWorkflowQueryElementBase;
            newElem._filterIDs = new List<long>(_filterIDs);
            return newElem;
        }
        public override bool GetFromClause(QueryGeneratorState queryState, QueryClauseDescription desc)
        {
            Guard.DoNotVerify(queryState);
            Guard.DoNotVerify(desc);

            queryState.CheckTableAlias(Alias);
            // When there is a primary element this adds its own main table. Otherwise it adds the
            // content table, and the workflow table is expected to come from elsewhere.
            if (PrimaryElement != null)
            {
                queryState.Builder.AppendFormat("{0} {1}", TableName, Alias);
            }
            else
            {
                queryState.Builder.AppendFormat("{0} {1}", WorkItemContentTableInfo.TableName, WorkItemContentTableInfo.TableAlias);
            }
            return true;
        }

        /// <summary>
        /// Called when the query object needs the recipe that must be used for the WHERE clause.
        /// </summary>
        /// <param name="queryState">The <see cref="QueryGeneratorState"/> object to use when
        /// building the SQL statement.</param>
        /// <param name="desc">The QueryClauseDescription indicating which data set is being
        /// used to build the clauses.</param>
        /// <returns>True if we added code to the WHERE clause.  Otherwise, False.</returns>
        public override bool GetWhereClause(QueryGeneratorState queryState, QueryClauseDescription desc)
        {
            Guard.DoNotVerify(queryState);
            Guard.DoNotVerify(desc);

            // Written as a join condition in the WHERE clause, because this element does not join
            // to the primary (JoinToPrimary is false).
            queryState.Builder.AppendFormat("{0}.{1} = {2}.{3} ", Alias, ItemIdColumnName,
                WorkItemContentTableInfo.TableAlias, WorkItemContentTableInfo.ItemIdColumnName);

            if (!WorkItemContentTableInfo.ItemIdIsUnique)
            {
                queryState.Builder.AppendFormat(" AND {0}.{1} = {2}.{3}", Alias, ItemTypeIdColumnName,
                    WorkItemContentTableInfo.TableAlias, WorkItemContentTableInfo.ItemTypeIdColumnName);
            }

            // With no filter ids, only the join condition is written and every queue or lifecycle
            // matches.
            if (FilterIDs.Count > 0)
            {
                // Both prefixes start with AND and end with the column name, so the = ? or IN list
                // that follows completes the predicate.
                queryState.Builder.Append(_filterByQueues ? BasicQueueWhereClause : BasicLifecycleWhereClause);
                if (FilterIDs.Count == 1)
                {
                    queryState.Builder.Append(" = ? ");
                    queryState.AddParameter(DataType.Long, FilterIDs.First());
                }
                else
                {
                    queryState.Builder.Append(" IN (");
                    bool firstChar = true;
                    foreach (var filterId in FilterIDs)
                    {
                        if (firstChar)
                        {
                            queryState.Builder.Append('?');
                            firstChar = false;
                        }
                        else
                        {
                            queryState.Builder.Append(", ?");
                        }
                        queryState.AddParameter(DataType.Long, filterId);
                    }
                    queryState.Builder.Append(" ) ");
                }
            }
            return true;
        }
        #endregion

        #region Override CustomQueryElementBase

        /// <summary>
        /// Serves as a hash function for a particular type.
        /// <see cref="M:System.Object.GetHashCode"/>.
        /// </summary>
        /// <returns>
        /// A hash code for the current object.
        /// </returns>
        /// <filterpriority>2</filterpriority>
        public override int GetHashCode()
        {
            int code = 0;
            // Each distinct id is combined with XOR, so neither order nor repeats change the hash,
            // matching Equals.
            foreach (var queueId in _filterIDs.Distinct())
            {
                code ^= queueId.GetHashCode();
            }
            return code;
        }

        /// <summary>
        /// Determines whether the specified <see cref="T:System.Object"/> is equal to the current 
        /// <see cref="T:System.Object"/>.
        /// </summary>
        /// <returns>
        /// true if the specified object  is equal to the current object; otherwise, false.
        /// </returns>
        /// <param name="obj">The object to compare with the current object. </param>
        /// <filterpriority>2</filterpriority>
        public override bool Equals(object obj)
        {
            Guard.DoNotVerify(obj);

            // Resolves to the typed overload when obj is of this type.
            var other = obj as WorkItemInWorkflowQueryElementBase;
            return other != null && Equals(other);
        }
        #endregion

        #region IEquatable<WorkItemInWorkflowQueryElementBase> Members

        public bool Equals(WorkItemInWorkflowQueryElementBase other)
        {
            Guard.DoNotVerify(other);

            // Check to see if Filtering by queue is same
            if (other._filterByQueues != _filterByQueues)
            {
                return false;
            }

            // Check to make sure all of the other filter's IDs are in this filter:
            if (!other._filterIDs.All(_filterIDs.Contains))
            {
                return false;
            }

            // Check to make sure all of this filter's IDs are in the other filter:
            foreach (var queueId in _filterIDs)
            {
                if (!other._filterIDs.Contains(queueId))
                {
                    return false;
                }
            }
            return true;
        }
        #endregion
    }
}
