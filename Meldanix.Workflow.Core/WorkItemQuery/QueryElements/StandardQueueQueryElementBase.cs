using System;
using System.Collections.Generic;
using System.Linq;

using Meldanix.Core;
using Meldanix.Types;
using Meldanix.Data;

using QueueQueryElementStrategy = Meldanix.Workflow.WorkItemQuery.IQueueQueryStrategy;
using WorkItemTableInfo = Meldanix.Workflow.WorkItemQuery.TableInfo.WorkflowMainTableInfo;

using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Workflow.Shared;
using Guard = Meldanix.Workflow.Shared.Guard;
using Meldanix.Workflow.Services;
using Meldanix.Workflow.WorkItemMeta;

namespace Meldanix.Workflow.Core.WorkItemQuery.QueryElements
{
    /// <summary>
    /// Base for query elements that select work items sitting in one or more queues. Concrete types
    /// supply the main table, the FROM text and the WHERE prefix that the queue filter is appended
    /// to.
    /// </summary>
    abstract class StandardQueueQueryElementBase
        : CustomQueryElementBase, IItemDataQueryElement, IEquatable<StandardQueueQueryElementBase>
    {
        /// <summary>
        /// The lock is static, so every instance of every subclass shares it while building its
        /// column list.
        /// </summary>
        private static readonly object _lock = new object();
        private readonly IWorkItemMetaService _workItemMetaService;
        private readonly ISession _session;
        private readonly QueueQueryElementStrategy _queueQueryStrategy;
        /// <summary>
        /// Built lazily by SelectColumns and then kept for the life of the instance.
        /// </summary>
        private List<KeyValuePair<DisplayItemAttribute, string>> _selectColumns;

        public StandardQueueQueryElementBase(ISession session, QueueQueryElementStrategy strategy)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(strategy, nameof(strategy));
            _workItemMetaService = ServiceProvider.GetRequiredService<IWorkItemMetaService>();
            _queueQueryStrategy = strategy;
            _session = session;
        }

        protected abstract WorkItemTableInfo MainTableInfo { get; }
        protected string ItemIdColumnName => MainTableInfo.ItemIdColumnName;
        protected string ItemTypeIdColumnName => MainTableInfo.ItemTypeIdColumnName;
        protected string QueueIdColumnName => MainTableInfo.QueueIdColumnName;

        protected abstract string BasicFromClause { get; }
        protected abstract string BasicWhereClause { get; }
        protected abstract List<KeyValuePair<DisplayItemAttribute, string>> WorkflowTablesSelectColumns { get; }

        /// <summary>
        /// The first read fixes the column list. PrimaryElement and the join setting are looked at
        /// only once, so a later change to either is not reflected.
        /// </summary>
        protected List<KeyValuePair<DisplayItemAttribute, string>> SelectColumns
        {
            get
            {
                if (_selectColumns == null)
                {
                    lock (_lock)
                    {
                        if (_selectColumns == null)
                        {
                            var selectColumns = new List<KeyValuePair<DisplayItemAttribute, string>>(WorkflowTablesSelectColumns.Count);
                            selectColumns.AddRange(WorkflowTablesSelectColumns);
                            // The content name column is added only when this element itself emits
                            // the content table join, that is when it is the primary element and
                            // the settings ask for the join.
                            if (PrimaryElement == null && _queueQueryStrategy.Settings.JoinWorkItemTypeSpecificTable)
                            {
                                selectColumns.Add(new KeyValuePair<DisplayItemAttribute, string>(
                                    DisplayItemAttribute.ContentName, WorkItemContentTableInfo.ItemNameColumnName));
                            }
                            _selectColumns = selectColumns;
                        }
                    }
                }
                return _selectColumns;
            }
        }

        protected WorkItemTypeTableInfo WorkItemContentTableInfo 
            => _workItemMetaService.GetWorkItemTypeTableInfo(_session.DataSourceName, _queueQueryStrategy.WorkItemType, _queueQueryStrategy.ClassID);

        #region CustomQueryElementBase Implementation

        public override string Alias { get { return MainTableInfo.TableAlias; } }
        public override string TableName { get { return MainTableInfo.TableName; } }
        public override bool JoinToPrimary { get { return true; } }
        public override string CountColumn { get { return ItemIdColumnName; } }
        public override long SelectColumnCount { get { return SelectColumns.Count; } }

        /// <summary>
        /// Takes a zero-based index that must be below SelectColumnCount. Anything outside that
        /// range throws instead of reading past the list.
        /// </summary>
        private KeyValuePair<DisplayItemAttribute, string> getSelectColumn(long index)
        {
            Guard.DoNotVerify(index);

            if (index < 0 || index >= SelectColumnCount)
            {
                throw new InvalidOperationException($"Invalid Column Index {index.ToString()}");
            }

            return SelectColumns[OnBaseUtility.ConvertToInt32(index)];
        }

        public override bool GetSelectClauseColumn(QueryGeneratorState queryState, QueryClauseDescription desc, long index)
        {
            Guard.DoNotVerify(queryState);
            Guard.DoNotVerify(desc);
            Guard.DoNotVerify(index);

            var column = getSelectColumn(index);

            // The content name lives in the joined content table, so it is qualified with that
            // table's alias. Every other column comes from the main table.
            var tableAlias = column.Key == DisplayItemAttribute.ContentName ? WorkItemContentTableInfo.TableAlias : Alias;
            queryState.Builder.AppendFormat("{0}.{1}", tableAlias, column.Value);
            return true;
        }

        public override long GetSortItemColumn(QueryDisplayItem item)
        {
            Guard.DoNotVerify(item);
            // When there is no direct match for content type, the sort falls back to the content
            // name column. As the condition is grouped, content class always takes the content
            // name column, whether or not it has a match of its own.
            var findIndex = SelectColumns.FindIndex(kvp => kvp.Key == item.TokenValue);
            if (((findIndex < 0)
                && (item.TokenValue == DisplayItemAttribute.ContentType))
                || (item.TokenValue == DisplayItemAttribute.ContentClass))
            {
                findIndex = SelectColumns.FindIndex(kvp => kvp.Key == DisplayItemAttribute.ContentName);
            }

            // Sort column indexes are 1 based
            return (findIndex >= 0 ? ++findIndex : (long)0);
        }

        /// <summary>
        /// Called when the query object needs the tables that must be used for the FROM clause.
        /// </summary>
        /// <param name="queryState">The <see cref="QueryGeneratorState"/> object to use when
        /// building the SQL statement.</param>
        /// <param name="desc">The QueryClauseDescription indicating which data set is being
        /// used to build the clauses.</param>
        /// <returns>True if we added code to the FROM clause.  Otherwise, False.</returns>
        public override bool GetFromClause(QueryGeneratorState queryState, QueryClauseDescription desc)
        {
            Guard.DoNotVerify(queryState);
            Guard.DoNotVerify(desc);

            // Registers the alias before anything is written to the FROM clause.
            queryState.CheckTableAlias(Alias);
            // As the primary element this writes the base table and, if the settings ask for it,
            // joins the content table to it. Otherwise it only appends a join of its own table
            // onto the content table.
            if (PrimaryElement == null)
            {
                queryState.Builder.Append(BasicFromClause);
                if (_queueQueryStrategy.Settings.JoinWorkItemTypeSpecificTable)
                {
                    AddJoinToContentTable(queryState);
                }
            }
            else
            {
                AddJoinToContentTable(queryState);
            }
            return true;
        }

        private void AddJoinToContentTable(QueryGeneratorState queryState)
        {
            Guard.DoNotVerify(queryState);
            if (PrimaryElement != null)
            {
                // This text has no leading space, so the builder must already end with whitespace
                // at this point.
                queryState.Builder.AppendFormat("INNER JOIN {0} {1} ON ({1}.{2} = {3}.{4}",
                    TableName, Alias, ItemIdColumnName,
                    WorkItemContentTableInfo.TableAlias, WorkItemContentTableInfo.ItemIdColumnName);
            }
            else
            {
                queryState.Builder.AppendFormat(" INNER JOIN {0} {1} ON ({1}.{2} = {3}.{4}",
                    WorkItemContentTableInfo.TableName, WorkItemContentTableInfo.TableAlias,
                    WorkItemContentTableInfo.ItemIdColumnName, Alias, ItemIdColumnName);
            }

            // When the item id is not unique across item types, the join also has to match the
            // item type id, or rows of different types would pair up.
            if (!WorkItemContentTableInfo.ItemIdIsUnique)
            {
                queryState.Builder.AppendFormat(" AND {0}.{1} = {2}.{3}", Alias, ItemTypeIdColumnName,
                    WorkItemContentTableInfo.TableAlias, WorkItemContentTableInfo.ItemTypeIdColumnName);
            }
            queryState.Builder.Append(")");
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

            // BasicWhereClause ends with the queue column, so the comparison appended next
            // completes the predicate.
            queryState.Builder.Append(BasicWhereClause);
            // QueueIds is enumerated several times here, so it should give the same sequence on
            // every pass. With no ids the result is the text "IN ( )".
            if (_queueQueryStrategy.QueueIds.Count() == 1)
            {
                // Placeholders are appended in the same order as their parameters, so that each ?
                // binds to its matching id.
                queryState.Builder.Append(" = ? ");
                queryState.AddParameter(DataType.Long, _queueQueryStrategy.QueueIds.First());
            }
            else
            {
                queryState.Builder.Append(" IN (");
                bool firstChar = true;
                foreach (var queueId in _queueQueryStrategy.QueueIds)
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
                    queryState.AddParameter(DataType.Long, queueId);
                }
                queryState.Builder.Append(" ) ");
            }
            return true;
        }
        #endregion

        #region IItemDataQueryElement Implementation

        /// <summary>
        /// Filtering by document type is not supported on this element and always throws.
        /// </summary>
        void IItemDataQueryElement.AddDocumentType(DocumentType docType)
        {
            Guard.DoNotVerify(docType);

            throw new InvalidOperationException();
        }

        void IItemDataQueryElement.AddDocumentTypeGroups(DocumentTypeGroupList groups)
        {
            Guard.DoNotVerify(groups);

            // An empty group list is accepted and ignored. Any groups at all throw.
            if (groups.Count > 0)
            {
                throw new InvalidOperationException();
            }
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
            // The hash is computed in a long and then truncated to int. For ids {5, 7}: 2*29+5=63,
            // then 63*29+7=1834.
            long code = _queueQueryStrategy.QueueIds.Count();
            foreach (var queueId in _queueQueryStrategy.QueueIds)
            {
                code = (code * 29) + queueId;
            }
            return (int)code;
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

            // Only an element of this type can be equal; it is compared by the typed Equals below.
            return obj is StandardQueueQueryElementBase other && Equals(other);
        }
        #endregion

        #region IEquatable<StandardQueueQueryElementBase> Members

        /// <summary>
        /// Indicates whether the current object is equal to another object of the same type.
        /// </summary>
        /// <returns>
        /// true if the current object is equal to the <paramref name="other"/> parameter; otherwise, false.
        /// </returns>
        /// <param name="other">An object to compare with this object.</param>
        public bool Equals(StandardQueueQueryElementBase other)
        {
            Guard.DoNotVerify(other);

            var sameQueues = true;

            // Queue lists compare in order. The same ids in a different order count as unequal.
            if (_queueQueryStrategy.QueueIds.Count() != other._queueQueryStrategy.QueueIds.Count())
            {
                sameQueues = false;
            }
            else
            {
                for (int i = 0; i < _queueQueryStrategy.QueueIds.Count(); i++)
                {
                    if (_queueQueryStrategy.QueueIds.ElementAt(i) != other._queueQueryStrategy.QueueIds.ElementAt(i))
                    {
                        sameQueues = false;
                        break;
                    }
                }
            }

            return sameQueues;
        }
        #endregion
    }
}
