/*
 * Reads, updates and deletes workflow item rows in a lifecycle table, and moves those rows to and
 * from a matching unavailable table. Each row is keyed by lifecycle number, content number, an
 * optional content class number and content type. Every database call builds a fresh context from
 * the data source name and runs a query, passing arguments positionally in the same order as the
 * query's Value placeholders. Reads, updates and availability changes decide per call whether the
 * class number joins the key, from the work item's own flag or from the meta service. The delete
 * methods come in fixed pairs, with and without the class number, so the caller picks the form.
 * The only instance state is the injected meta service, and the class is registered as a
 * singleton.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using FenteLor;
using Meldanix.Workflow.Attributes;
using Meldanix.Workflow.Data;
using Meldanix.Workflow.Services;
using Meldanix.Workflow.Shared;
using Guard = Meldanix.Workflow.Shared.Guard;
using Microsoft.Extensions.DependencyInjection;

namespace Meldanix.Workflow.Core.Data
{
    /// <summary>
    /// Unity-specific data access for work items.
    /// </summary>
    [ExcludeFromUnitTestCodeCoverage("We cannot abstract away Meldanix.Data")]
    [DependencyInjected(ServiceLifetime.Singleton, typeof(IUnityWorkItemDataAccess))]
    internal class UnityWorkItemDataAccess : DataAccessBase, IUnityWorkItemDataAccess
    {
        /// <summary>
        /// Finds one item's row in one lifecycle when the class number is not part of the key;
        /// arguments go in as lifecycle number, content number, content type.
        /// </summary>
        private static readonly IQuery _getWorkItemInLifeCycleQuery =
            Select
                .From<workitemlc>()
                .Where.Column(workitemlc.Columns.LCNUM).Equals.Value
                .And.Column(workitemlc.Columns.CONTENTNUM).Equals.Value
                .And.Column(workitemlc.Columns.WFCONTENTTYPE).Equals.Value
                .EndQuery;

        /// <summary>
        /// Same lookup with the class number added; the argument order is lifecycle, content
        /// number, class number, content type, which matches the call in TryGetWorkItemDataObject.
        /// </summary>
        private static readonly IQuery _getWorkItemInLifeCycleWithClassIDQuery =
            Select
                .From<workitemlc>()
                .Where.Column(workitemlc.Columns.LCNUM).Equals.Value
                .And.Column(workitemlc.Columns.CONTENTNUM).Equals.Value
                .And.Column(workitemlc.Columns.CONTENTCLASSNUM).Equals.Value
                .And.Column(workitemlc.Columns.WFCONTENTTYPE).Equals.Value
                .EndQuery;

        /// <summary>
        /// Returns all lifecycle rows for a content number and type across every lifecycle, because
        /// the lifecycle number is not in the filter.
        /// </summary>
        private static readonly IQuery _getGenericWorkItemsByUniqueContentNumQuery =
            Select
                .From<workitemlc>()
                .Where.Column(workitemlc.Columns.CONTENTNUM).Equals.Value
                .And.Column(workitemlc.Columns.WFCONTENTTYPE).Equals.Value
                .EndQuery;

        /// <summary>
        /// Class-qualified form of the cross-lifecycle lookup; the argument order is content
        /// number, class number, content type.
        /// </summary>
        private static readonly IQuery _getGenericWorkItemsByContentNumAndClassQuery =
            Select
                .From<workitemlc>()
                .Where.Column(workitemlc.Columns.CONTENTNUM).Equals.Value
                .And.Column(workitemlc.Columns.CONTENTCLASSNUM).Equals.Value
                .And.Column(workitemlc.Columns.WFCONTENTTYPE).Equals.Value
                .EndQuery;

        /// <summary>
        /// Reads assignment rows by content number, then content type; with no class filter, rows
        /// of every class that share the content number come back.
        /// </summary>
        private static readonly IQuery _getAllUnityLBAssignmentsForItemQuery =
            Select
            .From<workitemlcxassignment>()
            .Where.Column(workitemlcxassignment.Columns.CONTENTNUM).Equals.Value
            .And.Column(workitemlcxassignment.Columns.WFCONTENTTYPE).Equals.Value
            .EndQuery;

        /// <summary>
        /// Each delete query below removes every matching row from one table, and the public delete
        /// methods return the long result of Execute unchanged. This one clears assignment rows by
        /// content number, class number and content type.
        /// </summary>
        private static readonly IModifierQuery<workitemlcxassignment> _deleteAllGenericQueueAssignmentsForWorkItemByContentNumAndClassQuery =
            Delete<workitemlcxassignment>
            .Where.Column(workitemlcxassignment.Columns.CONTENTNUM).Equals.Value
            .And.Column(workitemlcxassignment.Columns.CONTENTCLASSNUM).Equals.Value
            .And.Column(workitemlcxassignment.Columns.WFCONTENTTYPE).Equals.Value
            .EndQuery;

        /// <summary>
        /// Clears last-owner rows for an item, keyed by content number, class number and type.
        /// </summary>
        private static readonly IModifierQuery<workitemlastowner> _deleteAllWorkItemLastOwnerByContentNumAndClassQuery =
            Delete<workitemlastowner>
            .Where.Column(workitemlastowner.Columns.CONTENTNUM).Equals.Value
            .And.Column(workitemlastowner.Columns.CONTENTCLASSNUM).Equals.Value
            .And.Column(workitemlastowner.Columns.WFCONTENTTYPE).Equals.Value
            .EndQuery;

        /// <summary>
        /// Removes the item from every lifecycle at once, since the lifecycle number is not in the
        /// filter; MakeWorkItemUnavailable runs it after copying the rows away.
        /// </summary>
        private static readonly IModifierQuery<workitemlc> _deleteAllWorkItemInLifecycleByContentNumAndClassQuery =
            Delete<workitemlc>
            .Where.Column(workitemlc.Columns.CONTENTNUM).Equals.Value
            .And.Column(workitemlc.Columns.CONTENTCLASSNUM).Equals.Value
            .And.Column(workitemlc.Columns.WFCONTENTTYPE).Equals.Value
            .EndQuery;

        /// <summary>
        /// Clears the unavailable copies of an item; MakeWorkItemAvailable runs it after restoring
        /// them.
        /// </summary>
        private static readonly IModifierQuery<workitemlcunavail> _deleteAllWorkItemInLifecycleUnavailableByContentNumAndClassQuery =
            Delete<workitemlcunavail>
            .Where.Column(workitemlcunavail.Columns.CONTENTNUM).Equals.Value
            .And.Column(workitemlcunavail.Columns.CONTENTCLASSNUM).Equals.Value
            .And.Column(workitemlcunavail.Columns.WFCONTENTTYPE).Equals.Value
            .EndQuery;

        /// <summary>
        /// Class-qualified delete of the item's container rows.
        /// </summary>
        private static readonly IModifierQuery<workitemcontainer> _deleteWorkItemContainerByContentNumAndClassQuery =
            Delete<workitemcontainer>
            .Where.Column(workitemcontainer.Columns.CONTENTNUM).Equals.Value
            .And.Column(workitemcontainer.Columns.CONTENTCLASSNUM).Equals.Value
            .And.Column(workitemcontainer.Columns.WFCONTENTTYPE).Equals.Value
            .EndQuery;

        /// <summary>
        /// This and the next four queries are the class-free counterparts of the five deletes
        /// above. They filter on content number and content type only, so they also hit rows of
        /// every class that share the content number.
        /// </summary>
        private static readonly IModifierQuery<workitemlcxassignment> _deleteAllGenericQueueAssignmentsForWorkItemByUniqueContentNumQuery =
            Delete<workitemlcxassignment>
            .Where.Column(workitemlcxassignment.Columns.CONTENTNUM).Equals.Value
            .And.Column(workitemlcxassignment.Columns.WFCONTENTTYPE).Equals.Value
            .EndQuery;

        private static readonly IModifierQuery<workitemlastowner> _deleteAllWorkItemLastOwnerByUniqueContentNumQuery =
            Delete<workitemlastowner>
            .Where.Column(workitemlastowner.Columns.CONTENTNUM).Equals.Value
            .And.Column(workitemlastowner.Columns.WFCONTENTTYPE).Equals.Value
            .EndQuery;

        /// <summary>
        /// Class-free removal from all lifecycles; used by DeleteItemFromAllUnityLifeCyclesNoClass
        /// and by MakeWorkItemUnavailable.
        /// </summary>
        private static readonly IModifierQuery<workitemlc> _deleteAllWorkItemInLifecycleByUniqueContentNumQuery =
            Delete<workitemlc>
            .Where.Column(workitemlc.Columns.CONTENTNUM).Equals.Value
            .And.Column(workitemlc.Columns.WFCONTENTTYPE).Equals.Value
            .EndQuery;

        /// <summary>
        /// Class-free clearing of unavailable rows; also run at the end of MakeWorkItemAvailable.
        /// </summary>
        private static readonly IModifierQuery<workitemlcunavail> _deleteAllWorkItemInLifecycleUnavailableByUniqueContentNumQuery =
            Delete<workitemlcunavail>
            .Where.Column(workitemlcunavail.Columns.CONTENTNUM).Equals.Value
            .And.Column(workitemlcunavail.Columns.WFCONTENTTYPE).Equals.Value
            .EndQuery;

        private static readonly IModifierQuery<workitemcontainer> _deleteWorkItemContainerByUniqueContentNumQuery =
            Delete<workitemcontainer>
            .Where.Column(workitemcontainer.Columns.CONTENTNUM).Equals.Value
            .And.Column(workitemcontainer.Columns.WFCONTENTTYPE).Equals.Value
            .EndQuery;

        /// <summary>
        /// Reads the unavailable copies that MakeWorkItemAvailable turns back into lifecycle rows,
        /// with no class filter.
        /// </summary>
        private static readonly IQuery _getDeletedWorkItemsByUniqueContentNumQuery =
            Select
                .From<workitemlcunavail>()
                .Where.Column(workitemlcunavail.Columns.CONTENTNUM).Equals.Value
                .And.Column(workitemlcunavail.Columns.WFCONTENTTYPE).Equals.Value
                .EndQuery;

        /// <summary>
        /// Class-qualified form of the unavailable-row lookup; the argument order is content
        /// number, class number, content type.
        /// </summary>
        private static readonly IQuery _getDeletedWorkItemsByContentNumAndClassQuery =
            Select
                .From<workitemlcunavail>()
                .Where.Column(workitemlcunavail.Columns.CONTENTNUM).Equals.Value
                .And.Column(workitemlcunavail.Columns.CONTENTCLASSNUM).Equals.Value
                .And.Column(workitemlcunavail.Columns.WFCONTENTTYPE).Equals.Value
                .EndQuery;

        /// <summary>
        /// Decides from a content type and class number whether the class number must join the key.
        /// The update, the multi-row reads and both availability methods consult it.
        /// </summary>
        private readonly IWorkItemMetaService _workItemMetaService;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="workItemMetaService"></param>
        public UnityWorkItemDataAccess(IWorkItemMetaService workItemMetaService)
        {
            // A null meta service is rejected here, so later calls can use the field without
            // checking it.
            Guard.VerifyArgumentNotNull(workItemMetaService, nameof(workItemMetaService));

            _workItemMetaService = workItemMetaService;
        }

        #region Private Methods

        /// <summary>
        /// Looks up the single lifecycle row for an item and reports whether one was found. The
        /// item's UniqueWorkItemIDRequiresClassID flag, not the meta service, picks the
        /// class-qualified query. The enum work item type is cast to int to match the stored type
        /// column. If several rows match, the first one returned wins; with none, dbObject is null
        /// and the result is false.
        /// </summary>
        private bool TryGetWorkItemDataObject(string dataSourceName, IWorkItem workItem, ILifeCycle lifeCycle, out workitemlc dbObject)
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));
            Guard.VerifyArgumentNotNull(workItem, nameof(workItem));
            Guard.VerifyArgumentNotNull(lifeCycle, nameof(lifeCycle));

            // The context is created on each call from the data source name rather than held in a
            // field.
            DatabaseContext context = NewDatabaseContext(dataSourceName);

            IEnumerable<AggregateDataObject> rawResults;
            if (workItem.UniqueWorkItemIDRequiresClassID)
            {
                // The arguments must follow the order of the Value placeholders: lifecycle,
                // content number, class number, type.
                rawResults = context.Execute(_getWorkItemInLifeCycleWithClassIDQuery, lifeCycle.ID, workItem.ID, workItem.ClassID, (int)workItem.WorkItemType);
            }
            else
            {
                rawResults = context.Execute(_getWorkItemInLifeCycleQuery, lifeCycle.ID, workItem.ID, (int)workItem.WorkItemType);
            }

            dbObject = rawResults.Select(o => o.GetDataObject<workitemlc>()).FirstOrDefault();

            return dbObject != null;
        }

        /// <summary>
        /// Fetches the row and projects one column out of it through fnGetColumnValue, so each
        /// TryGet...ForWorkItem method only supplies a selector. When no row exists, the selector
        /// is never called and result is the type's default, for example 0 for a long or
        /// DateTime.MinValue for a date, paired with false.
        /// </summary>
        private bool TryGetWorkItemDataObjectColumnValue<Tdatatype>(string dataSourceName, IWorkItem workItem, ILifeCycle lifeCycle,
            Func<workitemlc,Tdatatype> fnGetColumnValue, out Tdatatype result)
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));
            Guard.VerifyArgumentNotNull(workItem, nameof(workItem));
            Guard.VerifyArgumentNotNull(lifeCycle, nameof(lifeCycle));
            Guard.VerifyArgumentNotNull(fnGetColumnValue, nameof(fnGetColumnValue));

            workitemlc dataObject;
            if (TryGetWorkItemDataObject(dataSourceName, workItem, lifeCycle, out dataObject))
            {
                result = fnGetColumnValue(dataObject);
                return true;
            }
            else
            {
                result = default(Tdatatype);
                return false;
            }
        }

        /// <summary>
        /// Writes one column of one lifecycle row and returns true when Execute reports more than
        /// zero rows, so false means the item is not in that lifecycle. It takes raw identifiers
        /// and asks the meta service whether the class number belongs in the key. workItemClassID
        /// is passed on without a check.
        /// </summary>
        private bool UpdateWorkItemDataObjectColumnValue<Tdatatype>(string dataSourceName, long lifeCycleID, WorkItemType workItemType, long workItemID, long workItemClassID,
            DatabaseColumn columnNameToUpdate, Tdatatype newValue)
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));
            Guard.VerifyArgumentGreaterThanZero(lifeCycleID, nameof(lifeCycleID));
            Guard.VerifyArgumentGreaterThanZero(workItemID, nameof(workItemID));
            Guard.DoNotVerify(workItemClassID);
            Guard.StringIsNotNullOrWhitespace(columnNameToUpdate, nameof(columnNameToUpdate));
            Guard.DoNotVerify(newValue);

            DatabaseContext context = NewDatabaseContext(dataSourceName);

            long rowsUpdated;
            if (_workItemMetaService.DoesWorkItemTypeRequireClassID(workItemType, workItemClassID))
            {
                // The query is built on every call rather than held in a static field, because the
                // column in the SET clause varies by caller.
                IModifierQuery<workitemlc> updateForClassIDQuery = Update<workitemlc>
                .Set
                .Column(columnNameToUpdate).Equals.Value
                .Where.Column(workitemlc.Columns.LCNUM).Equals.Value
                .And.Column(workitemlc.Columns.CONTENTNUM).Equals.Value
                .And.Column(workitemlc.Columns.CONTENTCLASSNUM).Equals.Value
                .And.Column(workitemlc.Columns.WFCONTENTTYPE).Equals.Value
                .EndQuery;

                // The new value comes first because the SET placeholder precedes the WHERE
                // placeholders. For example, setting priority 3 for lifecycle 10, item 42, class
                // 7, type 1 passes (3, 10, 42, 7, 1).
                rowsUpdated = context.Execute(updateForClassIDQuery, newValue, lifeCycleID, workItemID, workItemClassID, (int)workItemType);
            }
            else
            {
                IModifierQuery<workitemlc> updateQuery = Update<workitemlc>
                .Set
                .Column(columnNameToUpdate).Equals.Value
                .Where.Column(workitemlc.Columns.LCNUM).Equals.Value
                .And.Column(workitemlc.Columns.CONTENTNUM).Equals.Value
                .And.Column(workitemlc.Columns.WFCONTENTTYPE).Equals.Value
                .EndQuery;

                // Same order without the class number: (value, lifecycle, item, type).
                rowsUpdated = context.Execute(updateQuery, newValue, lifeCycleID, workItemID, (int)workItemType);
            }

            return rowsUpdated > 0;
        }

        #endregion

        #region IUnityWorkItemDataAccess Members

        /// <inheritdoc/>
        public bool ContainsWorkItem(string dataSourceName, IWorkItem workItem, ILifeCycle lifeCycle)
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));
            Guard.VerifyArgumentNotNull(workItem, nameof(workItem));
            Guard.VerifyArgumentNotNull(lifeCycle, nameof(lifeCycle));

            workitemlc dataObject;

            // Existence check only; the fetched row is discarded.
            return TryGetWorkItemDataObject(dataSourceName, workItem, lifeCycle, out dataObject);
        }

        /// <inheritdoc/>
        public bool TryGetQueueIdContainingWorkItem(string dataSourceName, IWorkItem workItem, ILifeCycle lifeCycle, out long queueID)
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));
            Guard.VerifyArgumentNotNull(workItem, nameof(workItem));
            Guard.VerifyArgumentNotNull(lifeCycle, nameof(lifeCycle));

            // The queue ID is read from the row's statenum column.
            return TryGetWorkItemDataObjectColumnValue(dataSourceName, workItem, lifeCycle, o => o.statenum, out queueID);
        }

        /// <inheritdoc/>
        public bool TryGetPriorityForWorkItem(string dataSourceName, IWorkItem workItem, ILifeCycle lifeCycle, out long priority)
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));
            Guard.VerifyArgumentNotNull(workItem, nameof(workItem));
            Guard.VerifyArgumentNotNull(lifeCycle, nameof(lifeCycle));

            // Priority comes straight from the row's priority column; on a miss the out value is
            // 0.
            return TryGetWorkItemDataObjectColumnValue(dataSourceName, workItem, lifeCycle, o => o.priority, out priority);
        }

        /// <inheritdoc/>
        public bool SetPriorityForWorkItem(string dataSourceName, IWorkItem workItem, ILifeCycle lifeCycle, long priority)
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));
            Guard.VerifyArgumentNotNull(workItem, nameof(workItem));
            Guard.VerifyArgumentNotNull(lifeCycle, nameof(lifeCycle));
            Guard.DoNotVerify(priority);

            // Priority is stored as given, with no range check. In the update, the meta service
            // decides the key shape, not the item's UniqueWorkItemIDRequiresClassID flag that the
            // reads use.
            return UpdateWorkItemDataObjectColumnValue(dataSourceName, lifeCycle.ID, workItem.WorkItemType, workItem.ID, workItem.ClassID, workitemlc.Columns.PRIORITY, priority);
        }

        /// <inheritdoc/>
        public bool TryGetEntryDateForWorkItem(string dataSourceName, IWorkItem workItem, ILifeCycle lifeCycle, out DateTime entryDate)
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));
            Guard.VerifyArgumentNotNull(workItem, nameof(workItem));
            Guard.VerifyArgumentNotNull(lifeCycle, nameof(lifeCycle));

            // The entry date is the row's transdate column; on a miss the out value is the default
            // DateTime.
            return TryGetWorkItemDataObjectColumnValue(dataSourceName, workItem, lifeCycle, o => o.transdate, out entryDate);
        }

        /// <inheritdoc/>
        public bool SetEntryDateForWorkItem(string dataSourceName, IWorkItem workItem, ILifeCycle lifeCycle, DateTime entryDate)
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));
            Guard.VerifyArgumentNotNull(workItem, nameof(workItem));
            Guard.VerifyArgumentNotNull(lifeCycle, nameof(lifeCycle));

            // Overwrites transdate for the item in this lifecycle and returns false when no row
            // matched.
            return UpdateWorkItemDataObjectColumnValue(dataSourceName, lifeCycle.ID, workItem.WorkItemType, workItem.ID, workItem.ClassID, workitemlc.Columns.TRANSDATE, entryDate);
        }

        /// <inheritdoc/>
        public bool TryGetOwnerIDForWorkItem(string dataSourceName, IWorkItem workItem, ILifeCycle lifeCycle, out long ownerID)
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));
            Guard.VerifyArgumentNotNull(workItem, nameof(workItem));
            Guard.VerifyArgumentNotNull(lifeCycle, nameof(lifeCycle));

            // The owner ID comes from ownernum. A stored zero and a missing row both give 0, so
            // check the return value to tell them apart.
            return TryGetWorkItemDataObjectColumnValue(dataSourceName, workItem, lifeCycle, o => o.ownernum, out ownerID);
        }

        /// <inheritdoc/>
        public bool TryGetOwnedStatusForWorkItem(string dataSourceName, IWorkItem workItem, ILifeCycle lifeCycle, out OwnedStatus ownedStatus)
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));
            Guard.VerifyArgumentNotNull(workItem, nameof(workItem));
            Guard.VerifyArgumentNotNull(lifeCycle, nameof(lifeCycle));

            // The stored ownedstatus number is cast straight to OwnedStatus, with no check that it
            // names a defined member.
            return TryGetWorkItemDataObjectColumnValue(dataSourceName, workItem, lifeCycle, o=> (OwnedStatus)o.ownedstatus, out ownedStatus);
        }

        /// <inheritdoc/>
        public IEnumerable<long> GetQueueIDsForWorkItem(string dataSourceName, long contentid, long classid, WorkItemType contenttype)
        {
            // Collects the distinct queue numbers the item sits in across all lifecycles. classid
            // and contenttype are not validated here; the meta service decides whether classid
            // joins the filter.
            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));
            Guard.VerifyArgumentGreaterThanZero(contentid, nameof(contentid));
            Guard.DoNotVerify(classid);
            Guard.DoNotVerify(contenttype);

            List<long> queueIDs = new List<long>();

            DatabaseContext context = NewDatabaseContext(dataSourceName);

            IEnumerable<AggregateDataObject> rawResults;
            if (_workItemMetaService.DoesWorkItemTypeRequireClassID(contenttype, classid))
            {
                rawResults = context.Execute(_getGenericWorkItemsByContentNumAndClassQuery, contentid, classid, (int)contenttype);
            }
            else
            {
                rawResults = context.Execute(_getGenericWorkItemsByUniqueContentNumQuery, contentid, (int)contenttype);
            }

            // Duplicates are dropped and first-seen order is kept, so rows with statenum 5, 7, 5
            // give [5, 7]. An item in no lifecycle yields an empty list, not null.
            foreach (AggregateDataObject rawResult in rawResults)
            {
                workitemlc dataObject = rawResult.GetDataObject<workitemlc>();

                if (!queueIDs.Contains(dataObject.statenum))
                {
                    queueIDs.Add(dataObject.statenum);
                }
            }

            return queueIDs;
        }

        /// <inheritdoc/>
        public IEnumerable<long> GetLifeCycleIDsForWorkItem(string dataSourceName, long contentid, long classid, WorkItemType contenttype)
        {
            // Uses the same query selection as GetQueueIDsForWorkItem but collects lifecycle
            // numbers; rows in lifecycles 3, 3, 8 give [3, 8].
            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));
            Guard.VerifyArgumentGreaterThanZero(contentid, nameof(contentid));
            Guard.DoNotVerify(classid);
            Guard.DoNotVerify(contenttype);

            List<long> lifecycleIDs = new List<long>();

            DatabaseContext context = NewDatabaseContext(dataSourceName);

            IEnumerable<AggregateDataObject> rawResults;
            if (_workItemMetaService.DoesWorkItemTypeRequireClassID(contenttype, classid))
            {
                rawResults = context.Execute(_getGenericWorkItemsByContentNumAndClassQuery, contentid, classid, (int)contenttype);
            }
            else
            {
                rawResults = context.Execute(_getGenericWorkItemsByUniqueContentNumQuery, contentid, (int)contenttype);
            }

            foreach (AggregateDataObject rawResult in rawResults)
            {
                workitemlc dataObject = rawResult.GetDataObject<workitemlc>();

                if (!lifecycleIDs.Contains(dataObject.lcnum))
                {
                    lifecycleIDs.Add(dataObject.lcnum);
                }
            }

            return lifecycleIDs;
        }

        /// <inheritdoc/>
        public List<long> GetAllUnityQueuesWhereItemIsAssigned(string dataSourceName, long contentType, long contentID)
        {
            // Reads queue numbers from the assignment table rather than the lifecycle table.
            // contentType comes first in the signature, but contentID is passed first, to match
            // the query's placeholders.
            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));
            Guard.VerifyArgumentGreaterThanZero(contentID, nameof(contentID));
            Guard.DoNotVerify(contentType);

            DatabaseContext context = NewDatabaseContext(dataSourceName);

            IEnumerable<AggregateDataObject> rawResults =
                context.Execute(_getAllUnityLBAssignmentsForItemQuery, contentID, contentType);

            // The HashSet removes repeated queue numbers, and rows without an assignment object
            // are skipped. The list's order comes from enumerating the set, so callers should not
            // rely on it.
            return new HashSet<long>(
                from o in rawResults
                let dataObject = o.GetDataObject<workitemlcxassignment>()
                where dataObject != null
                select dataObject.statenum
                ).ToList();
        }

        /// <inheritdoc/>
        public long DeleteAllUnityLBAssignmentsForItem(string dataSourceName, long itemID, long classID, long contenttype)
        {
            // The class-qualified deletes all require classID above zero, unlike the reads, which
            // hand the class number to the meta service. For items keyed without a class, the
            // NoClass variants are the ones that apply.
            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));
            Guard.VerifyArgumentGreaterThanZero(itemID, nameof(itemID));
            Guard.VerifyArgumentGreaterThanZero(classID, nameof(classID));
            Guard.DoNotVerify(contenttype);

            DatabaseContext context = NewDatabaseContext(dataSourceName);

            // contenttype is passed as a long here, whereas the WorkItemType-based methods cast to
            // int; the Execute result goes back to the caller unchanged.
            return context.Execute(_deleteAllGenericQueueAssignmentsForWorkItemByContentNumAndClassQuery, itemID, classID, contenttype);
        }

        /// <inheritdoc/>
        public long DeleteAllLastOwnersForItem(string dataSourceName, long itemID, long classID, long contenttype)
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));
            Guard.VerifyArgumentGreaterThanZero(itemID, nameof(itemID));
            Guard.VerifyArgumentGreaterThanZero(classID, nameof(classID));
            Guard.DoNotVerify(contenttype);

            DatabaseContext context = NewDatabaseContext(dataSourceName);

            return context.Execute(_deleteAllWorkItemLastOwnerByContentNumAndClassQuery, itemID, classID, contenttype);
        }

        /// <inheritdoc/>
        public long DeleteItemFromAllUnityLifeCycles(string dataSourceName, long itemID, long classID, long contenttype)
        {
            // Removes the item from every lifecycle, not just one, because the filter has no
            // lifecycle number.
            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));
            Guard.VerifyArgumentGreaterThanZero(itemID, nameof(itemID));
            Guard.VerifyArgumentGreaterThanZero(classID, nameof(classID));
            Guard.DoNotVerify(contenttype);

            DatabaseContext context = NewDatabaseContext(dataSourceName);

            return context.Execute(_deleteAllWorkItemInLifecycleByContentNumAndClassQuery, itemID, classID, contenttype);
        }

        /// <inheritdoc/>
        public long DeleteAllWorkItemDeleted(string dataSourceName, long itemID, long classID, long contenttype)
        {
            // Drops the item's unavailable rows, after which MakeWorkItemAvailable finds nothing
            // to restore for it.
            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));
            Guard.VerifyArgumentGreaterThanZero(itemID, nameof(itemID));
            Guard.VerifyArgumentGreaterThanZero(classID, nameof(classID));
            Guard.DoNotVerify(contenttype);

            DatabaseContext context = NewDatabaseContext(dataSourceName);

            return context.Execute(_deleteAllWorkItemInLifecycleUnavailableByContentNumAndClassQuery, itemID, classID, contenttype);
        }

        /// <inheritdoc/>
        public long DeleteAllWorkItemContainersForItem(string dataSourceName, long itemID, long classID, long contenttype)
        {
            // Class-qualified delete of every container row for the item and type.
            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));
            Guard.VerifyArgumentGreaterThanZero(itemID, nameof(itemID));
            Guard.VerifyArgumentGreaterThanZero(classID, nameof(classID));
            Guard.DoNotVerify(contenttype);

            DatabaseContext context = NewDatabaseContext(dataSourceName);

            return context.Execute(_deleteWorkItemContainerByContentNumAndClassQuery, itemID, classID, contenttype);
        }

        /// <inheritdoc/>
        public long DeleteAllUnityLBAssignmentsForItemNoClass(string dataSourceName, long itemID, long contenttype)
        {
            // Class-free delete: every assignment row with this content number and type is
            // removed, whatever its class number.
            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));
            Guard.VerifyArgumentGreaterThanZero(itemID, nameof(itemID));
            Guard.DoNotVerify(contenttype);

            DatabaseContext context = NewDatabaseContext(dataSourceName);

            return context.Execute(_deleteAllGenericQueueAssignmentsForWorkItemByUniqueContentNumQuery, itemID, contenttype);
        }

        /// <inheritdoc/>
        public long DeleteAllLastOwnersForItemNoClass(string dataSourceName, long itemID, long contenttype)
        {
            // Class-free delete of last-owner rows, across all class numbers.
            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));
            Guard.VerifyArgumentGreaterThanZero(itemID, nameof(itemID));
            Guard.DoNotVerify(contenttype);

            DatabaseContext context = NewDatabaseContext(dataSourceName);

            return context.Execute(_deleteAllWorkItemLastOwnerByUniqueContentNumQuery, itemID, contenttype);
        }

        /// <inheritdoc/>
        public long DeleteItemFromAllUnityLifeCyclesNoClass(string dataSourceName, long itemID, long contenttype)
        {
            // Removes every lifecycle row for the content number and type, in all classes and all
            // lifecycles.
            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));
            Guard.VerifyArgumentGreaterThanZero(itemID, nameof(itemID));
            Guard.DoNotVerify(contenttype);

            DatabaseContext context = NewDatabaseContext(dataSourceName);

            return context.Execute(_deleteAllWorkItemInLifecycleByUniqueContentNumQuery, itemID, contenttype);
        }

        /// <inheritdoc/>
        public long DeleteAllWorkItemDeletedNoClass(string dataSourceName, long itemID, long contenttype)
        {
            // Class-free clearing of unavailable rows, which leaves nothing for
            // MakeWorkItemAvailable to restore.
            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));
            Guard.VerifyArgumentGreaterThanZero(itemID, nameof(itemID));
            Guard.DoNotVerify(contenttype);

            DatabaseContext context = NewDatabaseContext(dataSourceName);

            return context.Execute(_deleteAllWorkItemInLifecycleUnavailableByUniqueContentNumQuery, itemID, contenttype);
        }

        /// <inheritdoc/>
        public long DeleteAllWorkItemContainersForItemNoClass(string dataSourceName, long itemID, long contenttype)
        {
            // Class-free delete of container rows for the content number and type.
            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));
            Guard.VerifyArgumentGreaterThanZero(itemID, nameof(itemID));
            Guard.DoNotVerify(contenttype);

            DatabaseContext context = NewDatabaseContext(dataSourceName);

            return context.Execute(_deleteWorkItemContainerByUniqueContentNumQuery, itemID, contenttype);
        }

        /// <inheritdoc/>
        public void MakeWorkItemUnavailable(ISession session, long contentid, long classid, WorkItemType contenttype)
        {
            // Moves every lifecycle row of the item into the unavailable table. Each row is copied
            // field by field and inserted, and the originals are deleted only after all copies are
            // written. The copying must come first, because the delete removes the very rows the
            // loop reads.
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentGreaterThanZero(contentid, nameof(contentid));
            Guard.DoNotVerify(classid);
            Guard.DoNotVerify(contenttype);

            DatabaseContext context = NewDatabaseContext(session.DataSourceName);

            IEnumerable<AggregateDataObject> rawResults;

            // The same meta-service decision picks this read and the delete below, so both act on
            // the same set of rows.
            if (_workItemMetaService.DoesWorkItemTypeRequireClassID(contenttype, classid))
            {
                rawResults = context.Execute(_getGenericWorkItemsByContentNumAndClassQuery, contentid, classid, (int)contenttype);
            }
            else
            {
                rawResults = context.Execute(_getGenericWorkItemsByUniqueContentNumQuery, contentid, (int)contenttype);
            }

            foreach (AggregateDataObject rawResult in rawResults)
            {
                workitemlc dataObject = rawResult.GetDataObject<workitemlc>();

                // All thirteen columns are copied, so MakeWorkItemAvailable can rebuild an
                // identical row; a column added to both tables must be added to both copy blocks.
                workitemlcunavail deletedObject = new workitemlcunavail();
                deletedObject.lcnum = dataObject.lcnum;
                deletedObject.statenum = dataObject.statenum;
                deletedObject.contentnum = dataObject.contentnum;
                deletedObject.wfcontenttype = dataObject.wfcontenttype;
                deletedObject.contentclassnum = dataObject.contentclassnum;
                deletedObject.transdate = dataObject.transdate;
                deletedObject.priority = dataObject.priority;
                deletedObject.versionid = dataObject.versionid;
                deletedObject.ownernum = dataObject.ownernum;
                deletedObject.ownedstatus = dataObject.ownedstatus;
                deletedObject.ownedsince = dataObject.ownedsince;
                deletedObject.lastupdated = dataObject.lastupdated;
                deletedObject.flags = dataObject.flags;

                context.Insert(deletedObject, false);
            }

            // The delete has no lifecycle filter, so it removes the item from every lifecycle it
            // was copied from.
            if (_workItemMetaService.DoesWorkItemTypeRequireClassID(contenttype, classid))
            {
                context.Execute(_deleteAllWorkItemInLifecycleByContentNumAndClassQuery, contentid, classid, (int)contenttype);
            }
            else
            {
                context.Execute(_deleteAllWorkItemInLifecycleByUniqueContentNumQuery, contentid, (int)contenttype);
            }
        }

        /// <inheritdoc/>
        public void MakeWorkItemAvailable(ISession session, long contentid, long classid, WorkItemType contenttype)
        {
            // Reverses MakeWorkItemUnavailable: unavailable rows are copied back into the
            // lifecycle table, then the unavailable rows are deleted. The read and the delete use
            // the same class decision.
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentGreaterThanZero(contentid, nameof(contentid));
            Guard.DoNotVerify(classid);
            Guard.DoNotVerify(contenttype);

            DatabaseContext context = NewDatabaseContext(session.DataSourceName);

            IEnumerable<AggregateDataObject> rawResults;

            if (_workItemMetaService.DoesWorkItemTypeRequireClassID(contenttype, classid))
            {
                rawResults = context.Execute(_getDeletedWorkItemsByContentNumAndClassQuery, contentid, classid, (int)contenttype);
            }
            else
            {
                rawResults = context.Execute(_getDeletedWorkItemsByUniqueContentNumQuery, contentid, (int)contenttype);
            }

            foreach (AggregateDataObject rawResult in rawResults)
            {
                workitemlcunavail deletedObject = rawResult.GetDataObject<workitemlcunavail>();

                // Field-for-field mirror of the copy in MakeWorkItemUnavailable; the two must stay
                // in step.
                workitemlc availableObject = new workitemlc();
                availableObject.lcnum = deletedObject.lcnum;
                availableObject.statenum = deletedObject.statenum;
                availableObject.contentnum = deletedObject.contentnum;
                availableObject.wfcontenttype = deletedObject.wfcontenttype;
                availableObject.contentclassnum = deletedObject.contentclassnum;
                availableObject.transdate = deletedObject.transdate;
                availableObject.priority = deletedObject.priority;
                availableObject.versionid = deletedObject.versionid;
                availableObject.ownernum = deletedObject.ownernum;
                availableObject.ownedstatus = deletedObject.ownedstatus;
                availableObject.ownedsince = deletedObject.ownedsince;
                availableObject.lastupdated = deletedObject.lastupdated;
                availableObject.flags = deletedObject.flags;

                context.Insert(availableObject, false);
            }

            // Runs only after every row has been reinserted; deleting first would leave nothing to
            // restore.
            if (_workItemMetaService.DoesWorkItemTypeRequireClassID(contenttype, classid))
            {
                context.Execute(_deleteAllWorkItemInLifecycleUnavailableByContentNumAndClassQuery, contentid, classid, (int)contenttype);
            }
            else
            {
                context.Execute(_deleteAllWorkItemInLifecycleUnavailableByUniqueContentNumQuery, contentid, (int)contenttype);
            }
        }

        #endregion
    }
}
