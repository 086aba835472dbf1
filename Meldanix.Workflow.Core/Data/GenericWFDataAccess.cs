/*
 * Reads and changes the database rows that track workflow work items: their containers, their
 * per-lifecycle rows in workitemlc and workitemlcunavail, load-balance assignments, last owners,
 * approval rows, wflog history, and the legacy itemlc and itemlcxuser tables that the Document
 * type also uses. Each query is built once as a static field with value placeholders, and methods
 * pass their arguments in the order those placeholders appear. Most methods open a fresh
 * DatabaseContext on _dataSourceName and ask _workItemMetaService whether the work item type needs
 * its class ID. That answer picks either the content-number-and-class variant or the
 * content-number-only variant of a query, and the rows that come back are wrapped in domain
 * objects bound to _session. The three instance fields are assigned only in the constructors and
 * are only read afterwards.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix;
using Meldanix.Core;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using FenteLor;
using Meldanix.Common.Core;
using Meldanix.Workflow.Data;
using Meldanix.Workflow.Services;
using Meldanix.Workflow.Shared;
using Guard = Meldanix.Workflow.Shared.Guard;

using Meldanix.Workflow.Core.History;
using Meldanix.Workflow.Core.Trace;
using Meldanix.Workflow.Core.UnityLifeCycles;


using WL = Meldanix.Workflow.LoadBalancer;

namespace Meldanix.Workflow.Core.Data
{
    /// <summary>
    /// Extends DataAccessBase, handing it the data source name, and adds typed workflow queries on
    /// top. Single-row lookups return null when nothing matches, list lookups return an empty list,
    /// and most remove methods return the row count reported by DatabaseContext.Execute.
    /// </summary>
    public class GenericWFDataAccess : Meldanix.Data.Legacy.DataAccessBase
    {
        /// <summary>
        /// Decides, for a work item type and class ID, whether a query must also match
        /// CONTENTCLASSNUM. Nearly every method consults it before choosing between the two
        /// variants of a query, and both constructors resolve it from ServiceProvider.
        /// </summary>
        readonly IWorkItemMetaService _workItemMetaService;
        /// <summary>
        /// Concrete session handed to every domain object built from a row. Only the ISession
        /// constructor sets it; an instance built from a data source name keeps it null, so objects
        /// created by that instance get a null session and OnSessionAttach throws.
        /// </summary>
        Session _session;
        /// <summary>
        /// Name of the data source that NewDatabaseContext opens for every query run by this class.
        /// </summary>
        string _dataSourceName;

        /// <summary>
        /// Takes the data source name from the session and keeps the session for binding results.
        /// The cast to the concrete Session type throws InvalidCastException for any other ISession
        /// implementation.
        /// </summary>
        public GenericWFDataAccess(ISession session) : base(session.DataSourceName)
        {
            Guard.VerifyArgumentNotNull(session, "session");

            _session = (Session)session;
            _dataSourceName = session.DataSourceName;
            _workItemMetaService = ServiceProvider.GetRequiredService<IWorkItemMetaService>();
        }

        /// <summary>
        /// Builds an instance bound only to a data source name. _session stays null here, which
        /// matters for any method that wraps rows or attaches session state.
        /// </summary>
        internal GenericWFDataAccess(string dataSource) : base(dataSource)
        {
            Guard.VerifyArgumentNotNull(dataSource, "dataSource");
            _dataSourceName = dataSource;
            _workItemMetaService = ServiceProvider.GetRequiredService<IWorkItemMetaService>();
        }

        #region WorkItemContainer

        /// <summary>
        /// Selects every workitemlc row for one content number and work item type, across all
        /// lifecycles. It is used when the type does not need a class ID, and its arguments are
        /// content number, then type.
        /// </summary>
        static readonly IQuery
        _getGenericWorkItemsByUniqueContentNumQuery = Select.From<workitemlc>()
                .Where.Column(workitemlc.Columns.CONTENTNUM).Equals.Value
                .And.Column(workitemlc.Columns.WFCONTENTTYPE).Equals.Value
            .EndQuery;
        /// <summary>
        /// Same selection with CONTENTCLASSNUM added, for types whose content numbers must be
        /// paired with a class. Its arguments are content number, class, then type.
        /// </summary>
        static readonly IQuery _getGenericWorkItemsByContentNumAndClassQuery = Select.From<workitemlc>()
                .Where.Column(workitemlc.Columns.CONTENTNUM).Equals.Value
                    .And.Column(workitemlc.Columns.CONTENTCLASSNUM).Equals.Value
                    .And.Column(workitemlc.Columns.WFCONTENTTYPE).Equals.Value
            .EndQuery;

        /// <summary>
        /// Counterparts of the two workitemlc lookups over workitemlcunavail; the rows they return
        /// become WorkItemInLifecycleDeleted objects.
        /// </summary>
        static readonly IQuery _getGenericWorkItemsUnavailableByUniqueContentNumQuery = Select.From<workitemlcunavail>()
                .Where.Column(workitemlcunavail.Columns.CONTENTNUM).Equals.Value
                .And.Column(workitemlcunavail.Columns.WFCONTENTTYPE).Equals.Value
            .EndQuery;
        static readonly IQuery _getGenericWorkItemsUnavailableByContentNumAndClassQuery = Select.From<workitemlcunavail>()
                .Where.Column(workitemlcunavail.Columns.CONTENTNUM).Equals.Value
                    .And.Column(workitemlcunavail.Columns.CONTENTCLASSNUM).Equals.Value
                    .And.Column(workitemlcunavail.Columns.WFCONTENTTYPE).Equals.Value
            .EndQuery;
        /// <summary>
        /// Selects legacy itemlc rows by ITEMNUM and STATUS; GetLegacyWorkItemInLifecycleCollection
        /// always binds STATUS to zero.
        /// </summary>
        static readonly IQuery _getLegacyWorkItemsQuery = Select.From<itemlc>()
                .Where.Column(itemlc.Columns.ITEMNUM).Equals.Value
                .And.Column(itemlc.Columns.STATUS).Equals.Value
            .EndQuery;
        /// <summary>
        /// Finds the workitemlc row of one content in one lifecycle. The lifecycle number is the
        /// first argument because LCNUM is the first placeholder.
        /// </summary>
        static readonly IQuery
            _getWorkItemInLifecycleForLifecycleIdByUniqueContentNumQuery = Select.From<workitemlc>()
                .Where.Column(workitemlc.Columns.LCNUM).Equals.Value
                    .And.Column(workitemlc.Columns.CONTENTNUM).Equals.Value
                    .And.Column(workitemlc.Columns.WFCONTENTTYPE).Equals.Value
            .EndQuery;
        static readonly IQuery
            _getWorkItemInLifecycleForLifecycleIdByContentNumAndClassQuery = Select.From<workitemlc>()
                .Where.Column(workitemlc.Columns.LCNUM).Equals.Value
                    .And.Column(workitemlc.Columns.CONTENTNUM).Equals.Value
                    .And.Column(workitemlc.Columns.CONTENTCLASSNUM).Equals.Value
                    .And.Column(workitemlc.Columns.WFCONTENTTYPE).Equals.Value
            .EndQuery;
        /// <summary>
        /// Like the lifecycle lookup, but matches STATENUM, which callers bind to a queue ID, so it
        /// finds the content's row in that queue.
        /// </summary>
        static readonly IQuery
            _getWorkItemInLifecycleForQueueIdByUniqueContentNumQuery = Select.From<workitemlc>()
                .Where.Column(workitemlc.Columns.STATENUM).Equals.Value
                    .And.Column(workitemlc.Columns.CONTENTNUM).Equals.Value
                    .And.Column(workitemlc.Columns.WFCONTENTTYPE).Equals.Value
            .EndQuery;
        static readonly IQuery
            _getWorkItemInLifecycleForQueueIdByContentNumAndClassQuery = Select.From<workitemlc>()
                .Where.Column(workitemlc.Columns.STATENUM).Equals.Value
                    .And.Column(workitemlc.Columns.CONTENTNUM).Equals.Value
                    .And.Column(workitemlc.Columns.CONTENTCLASSNUM).Equals.Value
                    .And.Column(workitemlc.Columns.WFCONTENTTYPE).Equals.Value
            .EndQuery;

        /// <summary>
        /// Reads the workitemcontainer row for a content; GetWorkItemForContent keeps only the
        /// first match.
        /// </summary>
        static readonly IQuery
            _getWorkItemByUniqueContentNumQuery = Select.From<workitemcontainer>()
                .Where.Column(workitemcontainer.Columns.CONTENTNUM).Equals.Value
                   .And.Column(workitemcontainer.Columns.WFCONTENTTYPE).Equals.Value
            .EndQuery;
        static readonly IQuery
            _getWorkItemByContentNumAndClassQuery = Select.From<workitemcontainer>()
                .Where.Column(workitemcontainer.Columns.CONTENTNUM).Equals.Value
                   .And.Column(workitemcontainer.Columns.CONTENTCLASSNUM).Equals.Value
                   .And.Column(workitemcontainer.Columns.WFCONTENTTYPE).Equals.Value
            .EndQuery;

        /// <summary>
        /// Deletes container rows. RemoveFromWorkflow runs it on every removal, and
        /// RemoveFromGenericLifecycle runs it only when the count shows one lifecycle row and that
        /// row was just deleted.
        /// </summary>
        static readonly IModifierQuery<workitemcontainer>
             _deleteWorkItemContainerByUniqueContentNumQuery = Meldanix.Data.Delete<workitemcontainer>.Where
                .Column(workitemcontainer.Columns.CONTENTNUM).Equals.Value
                .And.Column(workitemcontainer.Columns.WFCONTENTTYPE).Equals.Value
            .EndQuery;
        static readonly IModifierQuery<workitemcontainer>
             _deleteWorkItemContainerByContentNumAndClassQuery = Meldanix.Data.Delete<workitemcontainer>.Where
                .Column(workitemcontainer.Columns.CONTENTNUM).Equals.Value
                .And.Column(workitemcontainer.Columns.CONTENTCLASSNUM).Equals.Value
                .And.Column(workitemcontainer.Columns.WFCONTENTTYPE).Equals.Value
            .EndQuery;

        /// <summary>
        /// Deletes a document from every legacy itemlc row, whatever the lifecycle.
        /// </summary>
        static readonly IModifierQuery<itemlc>
            _deleteDocumentFromAllLegacyLifecyclesQuery = Meldanix.Data.Delete<itemlc>.Where
                .Column(itemlc.Columns.ITEMNUM).Equals.Value
            .EndQuery;
        /// <summary>
        /// Deletes a document from one legacy lifecycle; its arguments are item number, then
        /// lifecycle number.
        /// </summary>
        static readonly IModifierQuery<itemlc>
            _deleteDocumentFromSpecificLegacyLifecycleQuery = Meldanix.Data.Delete<itemlc>.Where
                .Column(itemlc.Columns.ITEMNUM).Equals.Value
                .And.Column(itemlc.Columns.LCNUM).Equals.Value
            .EndQuery;
        /// <summary>
        /// Deletes every itemlcxuser row for a document, across all legacy lifecycles and queues.
        /// </summary>
        static readonly Meldanix.Data.IModifierQuery<FenteLor.itemlcxuser>
            _deleteAllLegacyQueueAssignmentsForDocumentQuery = Meldanix.Data.Delete<FenteLor.itemlcxuser>.Where
                .Column(FenteLor.itemlcxuser.Columns.ITEMNUM).Equals.Value
            .EndQuery;

        /// <summary>
        /// Lifecycle history lookup in wflog, where the content number is matched against the
        /// ITEMNUM column. HasContentBeenInLifeCycle only checks whether any row comes back.
        /// </summary>
        static readonly IQuery
            _workItemLifecycleHistoryByUniqueContentNumQuery = Select.From<wflog>()
                .Where.Column(wflog.Columns.LCNUM).Equals.Value
                .And.Column(wflog.Columns.ITEMNUM).Equals.Value
                .And.Column(wflog.Columns.WFCONTENTTYPE).Equals.Value
            .EndQuery;
        static readonly IQuery
            _workItemLifecycleHistoryByContentNumAndClassQuery = Select.From<wflog>()
                .Where.Column(wflog.Columns.LCNUM).Equals.Value
                .And.Column(wflog.Columns.ITEMNUM).Equals.Value
                .And.Column(wflog.Columns.CONTENTCLASSNUM).Equals.Value
                .And.Column(wflog.Columns.WFCONTENTTYPE).Equals.Value
            .EndQuery;
        /// <summary>
        /// Document variant of the lifecycle history query. The bracketed scope accepts either of
        /// two type values or a null WFCONTENTTYPE, so log rows written without a type still count.
        /// HasContentBeenInLifeCycle binds GenericDocument and Document to the two type
        /// placeholders.
        /// </summary>
        static readonly IQuery
           _documentLifecycleHistoryQuery = Select.From<wflog>()
                .Where.Column(wflog.Columns.LCNUM).Equals.Value
                .And.Column(wflog.Columns.ITEMNUM).Equals.Value
                .And.BeginScope.Column(wflog.Columns.WFCONTENTTYPE).Equals.Value
                    .Or.Column(wflog.Columns.WFCONTENTTYPE).Equals.Value
                    .Or.Column(wflog.Columns.WFCONTENTTYPE).Is.Null.EndScope
            .EndQuery;

        /// <summary>
        /// Queue history lookup, which matches STATENUM against a queue ID instead of LCNUM.
        /// </summary>
        static readonly IQuery
            _workItemQueueHistoryByUniqueContentNumQuery = Select.From<wflog>()
                .Where.Column(wflog.Columns.STATENUM).Equals.Value
                .And.Column(wflog.Columns.ITEMNUM).Equals.Value
                .And.Column(wflog.Columns.WFCONTENTTYPE).Equals.Value
            .EndQuery;
        static readonly IQuery
            _workItemQueueHistoryByContentNumAndClassQuery = Select.From<wflog>()
                .Where.Column(wflog.Columns.STATENUM).Equals.Value
                .And.Column(wflog.Columns.ITEMNUM).Equals.Value
                .And.Column(wflog.Columns.CONTENTCLASSNUM).Equals.Value
                .And.Column(wflog.Columns.WFCONTENTTYPE).Equals.Value
            .EndQuery;
        /// <summary>
        /// Document variant of the queue history query, with the same either-type-or-null scope as
        /// the lifecycle variant.
        /// </summary>
        static readonly IQuery
           _documentQueueHistoryQuery = Select.From<wflog>()
                .Where.Column(wflog.Columns.STATENUM).Equals.Value
                .And.Column(wflog.Columns.ITEMNUM).Equals.Value
                .And.BeginScope.Column(wflog.Columns.WFCONTENTTYPE).Equals.Value
                    .Or.Column(wflog.Columns.WFCONTENTTYPE).Equals.Value
                    .Or.Column(wflog.Columns.WFCONTENTTYPE).Is.Null.EndScope
            .EndQuery;

        /// <summary>
        /// Current stay in a queue. It matches STATENUM and an EXITTIME equal to the value
        /// GetLogEntry binds, and it sorts by ENTRYTIME ascending, so the first row returned is the
        /// earliest such entry.
        /// </summary>
        static readonly IQuery
            _workItemCurrentQueueHistoryByUniqueContentNumQuery = Select.From<wflog>()
                .Where.Column(wflog.Columns.STATENUM).Equals.Value
                .And.Column(wflog.Columns.EXITTIME).Equals.Value
                .And.Column(wflog.Columns.ITEMNUM).Equals.Value
                .And.Column(wflog.Columns.WFCONTENTTYPE).Equals.Value
            .OrderAscendingBy.Column(wflog.Columns.ENTRYTIME)
            .EndQuery;
        static readonly IQuery
            _workItemCurrentQueueHistoryByContentNumAndClassQuery = Select.From<wflog>()
                .Where.Column(wflog.Columns.STATENUM).Equals.Value
                .And.Column(wflog.Columns.EXITTIME).Equals.Value
                .And.Column(wflog.Columns.ITEMNUM).Equals.Value
                .And.Column(wflog.Columns.CONTENTCLASSNUM).Equals.Value
                .And.Column(wflog.Columns.WFCONTENTTYPE).Equals.Value
            .OrderAscendingBy.Column(wflog.Columns.ENTRYTIME)
            .EndQuery;
        /// <summary>
        /// Document variant of the current-queue query, combining the exit-time match with the
        /// either-type-or-null scope.
        /// </summary>
        static readonly IQuery _documentCurrentQueueHistoryQuery = Select.From<wflog>()
                .Where.Column(wflog.Columns.STATENUM).Equals.Value
                .And.Column(wflog.Columns.EXITTIME).Equals.Value
                .And.Column(wflog.Columns.ITEMNUM).Equals.Value
                .And.BeginScope.Column(wflog.Columns.WFCONTENTTYPE).Equals.Value
                    .Or.Column(wflog.Columns.WFCONTENTTYPE).Equals.Value
                    .Or.Column(wflog.Columns.WFCONTENTTYPE).Is.Null.EndScope
                .OrderAscendingBy.Column(wflog.Columns.ENTRYTIME)
    .EndQuery;

        #endregion

        #region ItemLCxUser and WorkItemLCxAssignment

        /// <summary>
        /// Deletes one specific assignment of a content in a queue, identified also by assignment
        /// number and assignment type. It takes five arguments, and the class variant below takes
        /// six.
        /// </summary>
        static readonly Meldanix.Data.IModifierQuery<FenteLor.workitemlcxassignment>
            _deleteAssignmentForWorkItemInGenericQueueByUniqueContentNumQuery =
                Meldanix.Data.Delete<FenteLor.workitemlcxassignment>.Where
                .Column(FenteLor.workitemlcxassignment.Columns.STATENUM).Equals.Value
                .And.Column(FenteLor.workitemlcxassignment.Columns.CONTENTNUM).Equals.Value
                .And.Column(FenteLor.workitemlcxassignment.Columns.WFCONTENTTYPE).Equals.Value
                .And.Column(FenteLor.workitemlcxassignment.Columns.ASSIGNMENTNUM).Equals.Value
                .And.Column(FenteLor.workitemlcxassignment.Columns.ASSIGNMENTTYPE).Equals.Value
            .EndQuery;
        static readonly Meldanix.Data.IModifierQuery<FenteLor.workitemlcxassignment>
            _deleteAssignmentForWorkItemInGenericQueueByContentNumAndClassQuery =
                Meldanix.Data.Delete<FenteLor.workitemlcxassignment>.Where
                .Column(FenteLor.workitemlcxassignment.Columns.STATENUM).Equals.Value
                .And.Column(FenteLor.workitemlcxassignment.Columns.CONTENTNUM).Equals.Value
                .And.Column(FenteLor.workitemlcxassignment.Columns.CONTENTCLASSNUM).Equals.Value
                .And.Column(FenteLor.workitemlcxassignment.Columns.WFCONTENTTYPE).Equals.Value
                .And.Column(FenteLor.workitemlcxassignment.Columns.ASSIGNMENTNUM).Equals.Value
                .And.Column(FenteLor.workitemlcxassignment.Columns.ASSIGNMENTTYPE).Equals.Value
            .EndQuery;

        /// <summary>
        /// Reads the load-balance assignments of a content in one queue; each row becomes a
        /// WorkItemLoadBalanceAssignment.
        /// </summary>
        static readonly IQuery
            _getAssignmentsForWorkItemInGenericQueueByUniqueContentNumQuery = Select.From<FenteLor.workitemlcxassignment>()
                .Where.Column(FenteLor.workitemlcxassignment.Columns.STATENUM).Equals.Value
                .And.Column(FenteLor.workitemlcxassignment.Columns.CONTENTNUM).Equals.Value
                .And.Column(FenteLor.workitemlcxassignment.Columns.WFCONTENTTYPE).Equals.Value
            .EndQuery;
        static readonly IQuery
            _getAssignmentsForWorkItemInGenericQueueByContentNumAndClassQuery = Select.From<FenteLor.workitemlcxassignment>()
                .Where.Column(FenteLor.workitemlcxassignment.Columns.STATENUM).Equals.Value
                .And.Column(FenteLor.workitemlcxassignment.Columns.CONTENTNUM).Equals.Value
                .And.Column(FenteLor.workitemlcxassignment.Columns.CONTENTCLASSNUM).Equals.Value
                .And.Column(FenteLor.workitemlcxassignment.Columns.WFCONTENTTYPE).Equals.Value
            .EndQuery;


        /// <summary>
        /// Deletes every assignment of a content in one queue, whatever the assignment number or
        /// type.
        /// </summary>
        static readonly IModifierQuery<workitemlcxassignment>
            _deleteAllAssignmentsForWorkItemInGenericQueueByUniqueContentNumQuery = Meldanix.Data.Delete<workitemlcxassignment>.Where
                .Column(workitemlcxassignment.Columns.STATENUM).Equals.Value
                .And.Column(workitemlcxassignment.Columns.CONTENTNUM).Equals.Value
                .And.Column(workitemlcxassignment.Columns.WFCONTENTTYPE).Equals.Value
            .EndQuery;
        static readonly IModifierQuery<workitemlcxassignment>
            _deleteAllAssignmentsForWorkItemInGenericQueueByContentNumAndClassQuery = Meldanix.Data.Delete<workitemlcxassignment>.Where
                .Column(workitemlcxassignment.Columns.STATENUM).Equals.Value
                .And.Column(workitemlcxassignment.Columns.CONTENTNUM).Equals.Value
                .And.Column(workitemlcxassignment.Columns.CONTENTCLASSNUM).Equals.Value
                .And.Column(workitemlcxassignment.Columns.WFCONTENTTYPE).Equals.Value
            .EndQuery;
        /// <summary>
        /// Deletes every assignment of a content within one lifecycle. Because it matches LCNUM
        /// instead of STATENUM, the content is cleared from all queues of that lifecycle at once.
        /// </summary>
        static readonly IModifierQuery<workitemlcxassignment>
            _deleteAllAssignmentsForWorkItemInGenericLCByUniqueContentNumQuery = Meldanix.Data.Delete<workitemlcxassignment>.Where
                .Column(workitemlcxassignment.Columns.LCNUM).Equals.Value
                .And.Column(workitemlcxassignment.Columns.CONTENTNUM).Equals.Value
                .And.Column(workitemlcxassignment.Columns.WFCONTENTTYPE).Equals.Value
            .EndQuery;
        static readonly IModifierQuery<workitemlcxassignment>
            _deleteAllAssignmentsForWorkItemInGenericLCByContentNumAndClassQuery = Meldanix.Data.Delete<workitemlcxassignment>.Where
                .Column(workitemlcxassignment.Columns.LCNUM).Equals.Value
                .And.Column(workitemlcxassignment.Columns.CONTENTNUM).Equals.Value
                .And.Column(workitemlcxassignment.Columns.CONTENTCLASSNUM).Equals.Value
                .And.Column(workitemlcxassignment.Columns.WFCONTENTTYPE).Equals.Value
            .EndQuery;

        /// <summary>
        /// Legacy counterpart for one queue: itemlcxuser rows keyed by STATENUM and ITEMNUM, with
        /// no type or class columns.
        /// </summary>
        static readonly IModifierQuery<itemlcxuser>
            _deleteAllAssignmentsForDocumentInLegacyQueueQuery = Meldanix.Data.Delete<itemlcxuser>.Where
                .Column(itemlcxuser.Columns.STATENUM).Equals.Value
                .And.Column(itemlcxuser.Columns.ITEMNUM).Equals.Value
            .EndQuery;
        /// <summary>
        /// Legacy counterpart for a whole lifecycle, keyed by LCNUM and ITEMNUM.
        /// </summary>
        static readonly IModifierQuery<itemlcxuser>
            _deleteAllAssignmentsForDocumentInLegacyLCQuery = Meldanix.Data.Delete<itemlcxuser>.Where
                .Column(itemlcxuser.Columns.LCNUM).Equals.Value
            .And.Column(itemlcxuser.Columns.ITEMNUM).Equals.Value
        .EndQuery;
        /// <summary>
        /// Deletes all assignments of a content in every lifecycle and queue; only
        /// RemoveFromWorkflow uses it.
        /// </summary>
        static readonly IModifierQuery<workitemlcxassignment>
            _deleteAllGenericQueueAssignmentsForWorkItemByUniqueContentNumQuery = Meldanix.Data.Delete<workitemlcxassignment>.Where
                .Column(workitemlcxassignment.Columns.CONTENTNUM).Equals.Value
                .And.Column(workitemlcxassignment.Columns.WFCONTENTTYPE).Equals.Value
            .EndQuery;
        static readonly IModifierQuery<workitemlcxassignment>
            _deleteAllGenericQueueAssignmentsForWorkItemByContentNumAndClassQuery = Meldanix.Data.Delete<workitemlcxassignment>.Where
                .Column(workitemlcxassignment.Columns.CONTENTNUM).Equals.Value
                .And.Column(workitemlcxassignment.Columns.CONTENTCLASSNUM).Equals.Value
                .And.Column(workitemlcxassignment.Columns.WFCONTENTTYPE).Equals.Value
            .EndQuery;

        #endregion

        #region WorkItemXXX

        /// <summary>
        /// Counts workitemlc rows in a queue whose TRANSDATE is earlier than the bound date.
        /// GetAgeCount reads the count back through the CONTENTNUM column.
        /// </summary>
        static readonly IQuery
            _numberOfWorkItemsInQueueOlderThanQuery = Select.Columns(
                    Meldanix.Data.FunctionExtensions.SQLCountOf(workitemlc.Columns.CONTENTNUM)
                )
                .From<workitemlc>().Where.Column(workitemlc.Columns.STATENUM).Equals.Value
                .And.Column(workitemlc.Columns.TRANSDATE).LessThan.Value
            .EndQuery;


        /// <summary>
        /// Counts the workitemlc rows of a content across all lifecycles, because no LCNUM filter
        /// is applied. RemoveFromGenericLifecycle compares this count with 1.
        /// </summary>
        static readonly IQuery
            _numberOfLifecyclesForWorkItemByUniqueContentNumQuery = Select.Columns(
                    Meldanix.Data.FunctionExtensions.SQLCountOf(workitemlc.Columns.CONTENTNUM)
                )
                .From<workitemlc>().Where.Column(workitemlc.Columns.CONTENTNUM).Equals.Value
                .And.Column(workitemlc.Columns.WFCONTENTTYPE).Equals.Value
            .EndQuery;
        static readonly IQuery
            _numberOfLifecyclesForWorkItemByContentNumAndClassQuery = Select.Columns(
                    Meldanix.Data.FunctionExtensions.SQLCountOf(workitemlc.Columns.CONTENTNUM)
                )
                .From<workitemlc>().Where.Column(workitemlc.Columns.CONTENTNUM).Equals.Value
                .And.Column(workitemlc.Columns.CONTENTCLASSNUM).Equals.Value
                .And.Column(workitemlc.Columns.WFCONTENTTYPE).Equals.Value
            .EndQuery;

        /// <summary>
        /// Deletes a content's workitemlc rows in every lifecycle at once.
        /// </summary>
        static readonly IModifierQuery<workitemlc>
            _deleteAllWorkItemInLifecycleByUniqueContentNumQuery = Meldanix.Data.Delete<workitemlc>.Where
                .Column(workitemlc.Columns.CONTENTNUM).Equals.Value
                .And.Column(workitemlc.Columns.WFCONTENTTYPE).Equals.Value
            .EndQuery;
        static readonly IModifierQuery<workitemlc>
            _deleteAllWorkItemInLifecycleByContentNumAndClassQuery = Meldanix.Data.Delete<workitemlc>.Where
                .Column(workitemlc.Columns.CONTENTNUM).Equals.Value
                .And.Column(workitemlc.Columns.CONTENTCLASSNUM).Equals.Value
                .And.Column(workitemlc.Columns.WFCONTENTTYPE).Equals.Value
            .EndQuery;
        /// <summary>
        /// Deletes a content from one lifecycle. LCNUM is the last placeholder, so the lifecycle ID
        /// is the last argument.
        /// </summary>
        static readonly IModifierQuery<workitemlc>
            _deleteSpecificWorkItemInLifecycleByUniqueContentNumQuery = Meldanix.Data.Delete<workitemlc>.Where
                .Column(workitemlc.Columns.CONTENTNUM).Equals.Value
                .And.Column(workitemlc.Columns.WFCONTENTTYPE).Equals.Value
                .And.Column(workitemlc.Columns.LCNUM).Equals.Value
            .EndQuery;
        static readonly IModifierQuery<workitemlc>
            _deleteSpecificWorkItemInLifecycleByContentNumAndClassQuery = Meldanix.Data.Delete<workitemlc>.Where
                .Column(workitemlc.Columns.CONTENTNUM).Equals.Value
                .And.Column(workitemlc.Columns.CONTENTCLASSNUM).Equals.Value
                .And.Column(workitemlc.Columns.WFCONTENTTYPE).Equals.Value
                .And.Column(workitemlc.Columns.LCNUM).Equals.Value
            .EndQuery;

        /// <summary>
        /// Deletes all workitemlcunavail rows for a content.
        /// </summary>
        static readonly IModifierQuery<workitemlcunavail>
            _deleteAllWorkItemInLifecycleUnavailableByUniqueContentNumQuery = Meldanix.Data.Delete<workitemlcunavail>.Where
                .Column(workitemlcunavail.Columns.CONTENTNUM).Equals.Value
                .And.Column(workitemlcunavail.Columns.WFCONTENTTYPE).Equals.Value
            .EndQuery;
        static readonly IModifierQuery<workitemlcunavail>
            _deleteAllWorkItemInLifecycleUnavailableByContentNumAndClassQuery = Meldanix.Data.Delete<workitemlcunavail>.Where
                .Column(workitemlcunavail.Columns.CONTENTNUM).Equals.Value
                .And.Column(workitemlcunavail.Columns.CONTENTCLASSNUM).Equals.Value
                .And.Column(workitemlcunavail.Columns.WFCONTENTTYPE).Equals.Value
            .EndQuery;

        /// <summary>
        /// Deletes every last-owner record of a content, across all queues.
        /// </summary>
        static readonly IModifierQuery<workitemlastowner>
            _deleteAllWorkItemLastOwnerByUniqueContentNumQuery = Meldanix.Data.Delete<workitemlastowner>.Where
                .Column(workitemlastowner.Columns.CONTENTNUM).Equals.Value
                .And.Column(workitemlastowner.Columns.WFCONTENTTYPE).Equals.Value
            .EndQuery;
        static readonly IModifierQuery<workitemlastowner>
            _deleteAllWorkItemLastOwnerByContentNumAndClassQuery = Meldanix.Data.Delete<workitemlastowner>.Where
                .Column(workitemlastowner.Columns.CONTENTNUM).Equals.Value
                .And.Column(workitemlastowner.Columns.CONTENTCLASSNUM).Equals.Value
                .And.Column(workitemlastowner.Columns.WFCONTENTTYPE).Equals.Value
            .EndQuery;

        /// <summary>
        /// Reads the last-owner record of a content in one queue. STATENUM is the last placeholder
        /// here, so the queue ID is passed last, unlike in the assignment queries, where it comes
        /// first.
        /// </summary>
        static readonly IQuery
            _getWorkitemLastOwnerInQueueByUniqueContentNumQuery = Select.From<workitemlastowner>()
                   .Where.Column(workitemlastowner.Columns.CONTENTNUM).Equals.Value
                   .And.Column(workitemlastowner.Columns.WFCONTENTTYPE).Equals.Value
                   .And.Column(workitemlastowner.Columns.STATENUM).Equals.Value
            .EndQuery;
        static readonly IQuery
            _getWorkitemLastOwnerInQueueByContentNumAndClassQuery = Select.From<workitemlastowner>()
               .Where.Column(workitemlastowner.Columns.CONTENTNUM).Equals.Value
                   .And.Column(workitemlastowner.Columns.CONTENTCLASSNUM).Equals.Value
                   .And.Column(workitemlastowner.Columns.WFCONTENTTYPE).Equals.Value
                   .And.Column(workitemlastowner.Columns.STATENUM).Equals.Value
            .EndQuery;
        #endregion

        /// <summary>
        /// Approval rows have no class-less variant and are always matched on CONTENTCLASSNUM.
        /// RemoveFromWorkflow therefore passes the class ID as given, even for types that do not
        /// need one.
        /// </summary>
        static readonly Meldanix.Data.IModifierQuery<FenteLor.workitemapproval1>
            _deleteWorkItemApprovalQuery = Meldanix.Data.Delete<FenteLor.workitemapproval1>.Where
                .Column(FenteLor.workitemapproval1.Columns.CONTENTNUM).Equals.Value
                .And.Column(FenteLor.workitemapproval1.Columns.CONTENTCLASSNUM).Equals.Value
                .And.Column(FenteLor.workitemapproval1.Columns.WFCONTENTTYPE).Equals.Value
            .EndQuery;
        /// <summary>
        /// Same keys as the approval delete, applied to the approver status rows.
        /// </summary>
        static readonly Meldanix.Data.IModifierQuery<FenteLor.workitemapproverstatus1>
            _deleteWorkItemApproversQuery = Meldanix.Data.Delete<FenteLor.workitemapproverstatus1>.Where
                .Column(FenteLor.workitemapproverstatus1.Columns.CONTENTNUM).Equals.Value
                .And.Column(FenteLor.workitemapproverstatus1.Columns.CONTENTCLASSNUM).Equals.Value
                .And.Column(FenteLor.workitemapproverstatus1.Columns.WFCONTENTTYPE).Equals.Value
            .EndQuery;

        /// <summary>
        /// All assignments of a content within one lifecycle, used to list the queues where it is
        /// assigned. The class column is not matched.
        /// </summary>
        static readonly IQuery
            _getAllAssignmentsForItemInUnityLCQuery = Select.From<workitemlcxassignment>()
                .Where.Column(workitemlcxassignment.Columns.CONTENTNUM).Equals.Value
                .And.Column(workitemlcxassignment.Columns.WFCONTENTTYPE).Equals.Value
                .And.Column(workitemlcxassignment.Columns.LCNUM).Equals.Value
            .EndQuery;

        /// <summary>
        /// First of the two legacy sources for one lifecycle: the itemlcxuser rows for the item.
        /// </summary>
        static readonly IQuery
            _getAllAssignmentsForItemInLC_RuleBasedLegacy_Query = Select.From<itemlcxuser>()
                .Where.Column(itemlcxuser.Columns.ITEMNUM).Equals.Value
                .And.Column(itemlcxuser.Columns.LCNUM).Equals.Value
            .EndQuery;
        /// <summary>
        /// Second legacy source: the itemlc rows for the item in the lifecycle. Callers count them
        /// as assignments only when a user or group is set.
        /// </summary>
        static readonly IQuery
            _getAllAssignmentsForItemInLC_NRBLegacy_Query = Select.From<itemlc>()
                .Where.Column(itemlc.Columns.ITEMNUM).Equals.Value
                .And.Column(itemlc.Columns.LCNUM).Equals.Value
            .EndQuery;

        /// <summary>
        /// All workitemlcxassignment rows of a content across lifecycles.
        /// </summary>
        static readonly IQuery
            _getAllUnityLBAssignmentsForItemQuery = Select.From<workitemlcxassignment>()
                .Where.Column(workitemlcxassignment.Columns.CONTENTNUM).Equals.Value
                .And.Column(workitemlcxassignment.Columns.WFCONTENTTYPE).Equals.Value
                .EndQuery;
        /// <summary>
        /// itemlcxuser rows of an item across all legacy lifecycles.
        /// </summary>
        static readonly IQuery
            _getAllLegacyRBAssignmentsForItemQuery = Select.From<itemlcxuser>()
                .Where.Column(itemlcxuser.Columns.ITEMNUM).Equals.Value
                .EndQuery;
        /// <summary>
        /// itemlc rows of an item across all legacy lifecycles; the caller filters them by their
        /// group and user columns.
        /// </summary>
        static readonly IQuery
            _getAllLegacyLBAssignmentsForItemQuery = Select.From<itemlc>()
                .Where.Column(itemlc.Columns.ITEMNUM).Equals.Value
                .EndQuery;

        /// <summary>
        /// Rewrites all thirteen listed columns of a workitemlc row found by LCNUM, CONTENTNUM and
        /// WFCONTENTTYPE. The thirteen SET values come first and the three key values last, sixteen
        /// arguments in all. CONTENTCLASSNUM is written but not matched.
        /// </summary>
        static readonly IModifierQuery<workitemlc>
            _updateWorkItelLcAllColumnsQuery = Meldanix.Data.Update<workitemlc>.Set
                    .Column(workitemlc.Columns.CONTENTCLASSNUM).Equals.Value
                    .Column(workitemlc.Columns.CONTENTNUM).Equals.Value
                    .Column(workitemlc.Columns.FLAGS).Equals.Value
                    .Column(workitemlc.Columns.LASTUPDATED).Equals.Value
                    .Column(workitemlc.Columns.LCNUM).Equals.Value
                    .Column(workitemlc.Columns.OWNEDSINCE).Equals.Value
                    .Column(workitemlc.Columns.OWNEDSTATUS).Equals.Value
                    .Column(workitemlc.Columns.OWNERNUM).Equals.Value
                    .Column(workitemlc.Columns.PRIORITY).Equals.Value
                    .Column(workitemlc.Columns.STATENUM).Equals.Value
                    .Column(workitemlc.Columns.TRANSDATE).Equals.Value
                    .Column(workitemlc.Columns.VERSIONID).Equals.Value
                    .Column(workitemlc.Columns.WFCONTENTTYPE).Equals.Value
                .Where.Column(workitemlc.Columns.LCNUM).Equals.Value
                    .And.Column(workitemlc.Columns.CONTENTNUM).Equals.Value
                    .And.Column(workitemlc.Columns.WFCONTENTTYPE).Equals.Value
            .EndQuery;

        #region Generic.WorkItemContainer

        /// <summary>
        /// Returns the container of a content, or null when none exists. If several rows match,
        /// only the first row returned is used.
        /// </summary>
        internal WorkItemContainer GetWorkItemForContent(long contentid, long classid, WorkItemType contenttype)
        {
            Guard.DoNotVerify(contentid);
            Guard.DoNotVerify(classid);

            DatabaseContext dbContext = NewDatabaseContext(_dataSourceName);
            // For a type that needs a class ID, content 42 in class 7 binds (42, 7, type).
            // Otherwise it binds (42, type), and any class ID passed in is ignored.
            var row = _workItemMetaService.DoesWorkItemTypeRequireClassID(contenttype, classid)
                ? dbContext.Execute(_getWorkItemByContentNumAndClassQuery, contentid, classid, (long)contenttype).FirstOrDefault()
                : dbContext.Execute(_getWorkItemByUniqueContentNumQuery, contentid, (long)contenttype).FirstOrDefault();

            if (row != null)
                return new WorkItemContainer(_session, row.GetDataObject<workitemcontainer>());

            return null;
        }

        #endregion

        #region Generic.WFQueueAssignments

        /// <summary>
        /// Unpacks the ID, class ID and type from the work item and the ID from the queue, then
        /// delegates to the overload below.
        /// </summary>
        internal IEnumerable<IWorkItemLoadBalanceAssignment> GetLoadBalanceAssignmentsForWorkItemInGenericQueue(IWorkItem content, IQueue queue)
        {
            Guard.DoNotVerify(content);
            Guard.DoNotVerify(queue);

            return GetLoadBalanceAssignmentsForWorkItemInGenericQueue(content.ID, content.ClassID, content.WorkItemType, queue.ID);
        }

        /// <summary>
        /// Returns every assignment row of the content in the queue as a new list, which is empty
        /// when nothing matches.
        /// </summary>
        internal IEnumerable<IWorkItemLoadBalanceAssignment> GetLoadBalanceAssignmentsForWorkItemInGenericQueue(long contentid, long classid, WorkItemType contenttype, long queueid)
        {
            Guard.DoNotVerify(contentid);
            Guard.DoNotVerify(classid);
            Guard.DoNotVerify(queueid);

            DatabaseContext dbContext = NewDatabaseContext(_dataSourceName);
            // The queue ID is bound first because STATENUM is the first placeholder in both
            // variants.
            var rows = _workItemMetaService.DoesWorkItemTypeRequireClassID(contenttype, classid)
                    ? dbContext.Execute(_getAssignmentsForWorkItemInGenericQueueByContentNumAndClassQuery, queueid, contentid, classid, (long)contenttype)
                    : dbContext.Execute(_getAssignmentsForWorkItemInGenericQueueByUniqueContentNumQuery, queueid, contentid, (long)contenttype);

            var results = new CoreObjectList<IWorkItemLoadBalanceAssignment>();
            foreach (var row in rows)
                results.Add(new WorkItemLoadBalanceAssignment(_session, row.GetDataObject<FenteLor.workitemlcxassignment>()));

            return results;
        }

        /// <summary>
        /// Deletes the assignment rows that match queue, content, type, assignment number and
        /// assignment type, and returns the deleted row count, so 0 means nothing matched. Both
        /// enums are bound as long values.
        /// </summary>
        internal long RemoveSpecificLoadBalanceAssignmentForWorkItemInGenericQueue(
            long contentid, long classid, WorkItemType contenttype, long queueid, long assignmentid, Meldanix.Workflow.LoadBalancer.LoadBalanceMemberType assignmenttype)
        {
            Guard.DoNotVerify(contentid);
            Guard.DoNotVerify(classid);
            Guard.DoNotVerify(queueid);
            Guard.DoNotVerify(assignmentid);

            DatabaseContext dbContext = NewDatabaseContext(_dataSourceName);
            long results = 0;

            if (_workItemMetaService.DoesWorkItemTypeRequireClassID(contenttype, classid))
                results = dbContext.Execute(_deleteAssignmentForWorkItemInGenericQueueByContentNumAndClassQuery, queueid, contentid, classid, (long)contenttype, assignmentid, (long)assignmenttype);
            else
                results = dbContext.Execute(_deleteAssignmentForWorkItemInGenericQueueByUniqueContentNumQuery, queueid, contentid, (long)contenttype, assignmentid, (long)assignmenttype);

            return results;
        }

        /// <summary>
        /// Clears every assignment of the content in one queue and returns the deleted row count.
        /// </summary>
        internal long RemoveLoadBalanceAssignmentsForWorkItemInGenericQueue(long contentid, long classid, WorkItemType contenttype, long queueid)
        {
            Guard.DoNotVerify(contentid);
            Guard.DoNotVerify(classid);
            Guard.DoNotVerify(queueid);

            DatabaseContext dbContext = NewDatabaseContext(_dataSourceName);
            long results = 0;

            if (_workItemMetaService.DoesWorkItemTypeRequireClassID(contenttype, classid))
                results = dbContext.Execute(_deleteAllAssignmentsForWorkItemInGenericQueueByContentNumAndClassQuery, queueid, contentid, classid, (long)contenttype);
            else
                results = dbContext.Execute(_deleteAllAssignmentsForWorkItemInGenericQueueByUniqueContentNumQuery, queueid, contentid, (long)contenttype);

            return results;
        }

        /// <summary>
        /// Clears the content's assignments in every queue of one lifecycle and returns the deleted
        /// row count.
        /// </summary>
        internal long RemoveLoadBalanceAssignmentsForWorkItemInGenericLC(long contentid, long classid, WorkItemType contenttype, long lifecycleID)
        {
            Guard.DoNotVerify(contentid);
            Guard.DoNotVerify(classid);
            Guard.DoNotVerify(lifecycleID);

            DatabaseContext dbContext = NewDatabaseContext(_dataSourceName);
            long results = 0;

            if (_workItemMetaService.DoesWorkItemTypeRequireClassID(contenttype, classid))
                results = dbContext.Execute(_deleteAllAssignmentsForWorkItemInGenericLCByContentNumAndClassQuery, lifecycleID, contentid, classid, (long)contenttype);
            else
                results = dbContext.Execute(_deleteAllAssignmentsForWorkItemInGenericLCByUniqueContentNumQuery, lifecycleID, contentid, (long)contenttype);

            return results;
        }

        #endregion

        #region Legacy.WFQueueAssignments
 
        /// <summary>
        /// Legacy queue version. It makes no type or class test, because itemlcxuser is keyed only
        /// by item and queue, and it returns the deleted row count.
        /// </summary>
        internal long RemoveLoadBalanceAssignmentsForDocumentInLegacyQueue(long documentid, long queueid)
        {
            Guard.DoNotVerify(documentid);
            Guard.DoNotVerify(queueid);

            DatabaseContext dbContext = NewDatabaseContext(_dataSourceName);
            return dbContext.Execute(_deleteAllAssignmentsForDocumentInLegacyQueueQuery, queueid, documentid);
        }

        /// <summary>
        /// Legacy lifecycle version; the lifecycle ID is bound first to match the LCNUM
        /// placeholder.
        /// </summary>
        internal long RemoveLoadBalanceAssignmentsForDocumentInLegacyLC(long documentid, long lifecycleID)
        {
            Guard.DoNotVerify(documentid);
            Guard.DoNotVerify(lifecycleID);

            DatabaseContext dbContext = NewDatabaseContext(_dataSourceName);
            return dbContext.Execute(_deleteAllAssignmentsForDocumentInLegacyLCQuery, lifecycleID, documentid);
        }

        /// <summary>
        /// Lists the distinct queues where a content is assigned within one lifecycle. contenttype
        /// is the first parameter but is bound second, after the content ID. A HashSet removes
        /// duplicates, so rows in queues 5, 5 and 9 give two entries, and the order of the returned
        /// list is not defined.
        /// </summary>
        internal List<Int64> GetAllQueuesWhereItemIsAssignedInUnityLC(long contenttype, long contentID, long lifecycleID)
        {
            Guard.DoNotVerify(contenttype);
            Guard.DoNotVerify(contentID);
            Guard.DoNotVerify(lifecycleID);
            DatabaseContext dbContext = NewDatabaseContext(_dataSourceName);
            IEnumerable<AggregateDataObject> rows = dbContext.Execute(_getAllAssignmentsForItemInUnityLCQuery, contentID, contenttype, lifecycleID);
            HashSet<Int64> results = new HashSet<Int64>();
            foreach (var row in rows)
            {
                workitemlcxassignment assignment = row.GetDataObject<workitemlcxassignment>();
                results.Add(assignment.statenum);
            }
            return results.ToList();
        }
        /// <summary>
        /// Merges both legacy sources into one set of distinct queue IDs. Every itemlcxuser row
        /// counts, but an itemlc row counts only when its group or user assignment is nonzero, so
        /// an itemlc row in queue 4 with both at zero adds nothing.
        /// </summary>
        internal List<Int64> GetAllQueuesWhereItemIsAssignedInLegacyLC(long docID, long lifecycleID)
        {
            Guard.DoNotVerify(docID);
            Guard.DoNotVerify(lifecycleID);
            DatabaseContext dbContext = NewDatabaseContext(_dataSourceName);
            HashSet<Int64> results = new HashSet<Int64>();

            var rbRows = dbContext.Execute(_getAllAssignmentsForItemInLC_RuleBasedLegacy_Query, docID, lifecycleID);
            foreach (var rbRow in rbRows)
            {
                var assignment = rbRow.GetDataObject<itemlcxuser>();
                results.Add(assignment.statenum);
            }

            var nrbRows = dbContext.Execute(_getAllAssignmentsForItemInLC_NRBLegacy_Query, docID, lifecycleID);
            foreach (var nrbRow in nrbRows)
            {
                var assignment = nrbRow.GetDataObject<itemlc>();
                if (assignment.assignedtogroup != 0 || assignment.assignedtouser != 0)
                    results.Add(assignment.statenum);
            }

            return results.ToList();
        }

        /// <summary>
        /// Same as GetAllQueuesWhereItemIsAssignedInUnityLC but across all lifecycles, since the
        /// query has no LCNUM filter.
        /// </summary>
        internal List<Int64> GetAllUnityQueuesWhereItemIsAssigned(long contenttype, long contentID)
        {
            Guard.DoNotVerify(contenttype);
            Guard.DoNotVerify(contentID);
            DatabaseContext dbContext = NewDatabaseContext(_dataSourceName);
            IEnumerable<AggregateDataObject> rows = dbContext.Execute(_getAllUnityLBAssignmentsForItemQuery, contentID, contenttype);
            HashSet<Int64> results = new HashSet<Int64>();
            foreach (var row in rows)
            {
                workitemlcxassignment assignment = row.GetDataObject<workitemlcxassignment>();
                results.Add(assignment.statenum);
            }
            return results.ToList();
        }
        /// <summary>
        /// Across-lifecycle version of the legacy merge, with the same nonzero group-or-user rule
        /// for itemlc rows.
        /// </summary>
        internal List<Int64> GetAllLegacyQueuesWhereItemIsAssigned(long docID)
        {
            Guard.DoNotVerify(docID);
            DatabaseContext dbContext = NewDatabaseContext(_dataSourceName);
            HashSet<Int64> results = new HashSet<Int64>();
 
            var rbRows = dbContext.Execute(_getAllLegacyRBAssignmentsForItemQuery, docID);
            foreach (var rbRow in rbRows)
            {
                var assignment = rbRow.GetDataObject<itemlcxuser>();
                results.Add(assignment.statenum);
            }
            
            var nrbRows = dbContext.Execute(_getAllLegacyLBAssignmentsForItemQuery, docID);
            foreach (var nrbRow in nrbRows)
            {
                var assignment = nrbRow.GetDataObject<itemlc>();
                if(assignment.assignedtogroup != 0 || assignment.assignedtouser != 0)
                    results.Add(assignment.statenum);
            }

            return results.ToList();
        }

        #endregion

        #region Legacy.ItemLC (WorkItemInLifecycle)

        /// <summary>
        /// Wraps each itemlc row of the document whose STATUS is zero in a LegacyWorkItem, and
        /// returns an empty list when there are none.
        /// </summary>
        internal ICoreObjectList<LegacyWorkItem> GetLegacyWorkItemInLifecycleCollection(long documentID)
        {
            Guard.DoNotVerify(documentID);

            DatabaseContext dbContext = NewDatabaseContext(_dataSourceName);
            var rows = dbContext.Execute(_getLegacyWorkItemsQuery, documentID, 0L);

            var results = new CoreObjectList<LegacyWorkItem>();
            foreach (var row in rows)
                results.Add(new LegacyWorkItem(_session, row.GetDataObject<itemlc>()));

            return results;
        }

        /// <summary>
        /// Deletes the document's itemlc row in one lifecycle, traces the count and returns true
        /// only when exactly one row was deleted. Zero rows and duplicate rows both give false,
        /// although duplicates are still deleted.
        /// </summary>
        internal bool RemoveFromLegacyLifecycle(long documentid, long lifecycleid)
        {
            Guard.DoNotVerify(documentid);
            Guard.DoNotVerify(lifecycleid);

            DatabaseContext dbContext = NewDatabaseContext(_dataSourceName);
            IWorkflowTrace trace = WorkflowTrace.GetWorkflowTrace(_session);

            long rowCount = dbContext.Execute(_deleteDocumentFromSpecificLegacyLifecycleQuery, documentid, lifecycleid);
            trace.WriteAlways(WorkflowTraceLevel.Verbose, "Deleted {0} Rows from itemlc for Doc {1} LC {2}", rowCount, documentid, lifecycleid);

            return rowCount == 1;
        }

        #endregion

        #region Generic.WFItemLC (WorkItemInLifecycle)

        /// <summary>
        /// Checks content with VerifyArgumentNotNull, then delegates with its ID, class ID and
        /// type.
        /// </summary>
        internal ICoreObjectList<UnityWorkItem> GetWorkItemInLifecycleCollection(IWorkItem content)
        {
            Guard.VerifyArgumentNotNull(content, "content");

            return GetWorkItemInLifecycleCollection(content.ID, content.ClassID, content.WorkItemType);
        }

        /// <summary>
        /// Returns every workitemlc row of the content as a UnityWorkItem, one per lifecycle row,
        /// or an empty list.
        /// </summary>
        internal ICoreObjectList<UnityWorkItem> GetWorkItemInLifecycleCollection(long contentid, long classid, WorkItemType contenttype)
        {
            Guard.DoNotVerify(contentid);
            Guard.DoNotVerify(classid);

            DatabaseContext dbContext = NewDatabaseContext(_dataSourceName);
            var rows = _workItemMetaService.DoesWorkItemTypeRequireClassID(contenttype, classid)
                ? dbContext.Execute(_getGenericWorkItemsByContentNumAndClassQuery, contentid, classid, (long)contenttype)
                : dbContext.Execute(_getGenericWorkItemsByUniqueContentNumQuery, contentid, (long)contenttype);

            var results = new CoreObjectList<UnityWorkItem>();
            foreach (var row in rows)
                results.Add(new UnityWorkItem(_session, row.GetDataObject<workitemlc>()));

            return results;
        }

        /// <summary>
        /// Same selection as GetWorkItemInLifecycleCollection, run over workitemlcunavail, with
        /// rows wrapped as WorkItemInLifecycleDeleted.
        /// </summary>
        internal ICoreObjectList<WorkItemInLifecycleDeleted> GetWorkItemInLifecycleDeletedCollection(long contentid, long classid, WorkItemType contenttype)
        {
            Guard.DoNotVerify(contentid);
            Guard.DoNotVerify(classid);

            DatabaseContext dbContext = NewDatabaseContext(_dataSourceName);
            var rows = _workItemMetaService.DoesWorkItemTypeRequireClassID(contenttype, classid)
                ? dbContext.Execute(_getGenericWorkItemsUnavailableByContentNumAndClassQuery, contentid, classid, (long)contenttype)
                : dbContext.Execute(_getGenericWorkItemsUnavailableByUniqueContentNumQuery, contentid, (long)contenttype);

            var results = new CoreObjectList<WorkItemInLifecycleDeleted>();
            foreach (var row in rows)
                results.Add(new WorkItemInLifecycleDeleted(_session, row.GetDataObject<workitemlcunavail>()));

            return results;
        }

        /// <summary>
        /// Returns the content's row in one lifecycle, or null; only the first matching row is
        /// used.
        /// </summary>
        internal Meldanix.Workflow.Core.UnityLifeCycles.UnityWorkItem GetWorkItemInLifecycleByLifecycleId(long contentid, long classid, WorkItemType contenttype, long lifecycleid)
        {
            Guard.DoNotVerify(contentid);
            Guard.DoNotVerify(classid);
            Guard.DoNotVerify(lifecycleid);

            DatabaseContext dbContext = NewDatabaseContext(_dataSourceName);
            var row = _workItemMetaService.DoesWorkItemTypeRequireClassID(contenttype, classid)
                ? dbContext.Execute(_getWorkItemInLifecycleForLifecycleIdByContentNumAndClassQuery, lifecycleid, contentid, classid, (long)contenttype).FirstOrDefault()
                : dbContext.Execute(_getWorkItemInLifecycleForLifecycleIdByUniqueContentNumQuery, lifecycleid, contentid, (long)contenttype).FirstOrDefault();

            // The null-conditional call leaves dataObject null when no row came back, and the
            // check below then returns null.
            var dataObject = row?.GetDataObject<workitemlc>();

            if (row != null)
                return new UnityWorkItem(_session, dataObject);

            return null;
        }

        /// <summary>
        /// Same as the lifecycle lookup but keyed by queue, with STATENUM matched against queueid.
        /// </summary>
        internal UnityWorkItem GetWorkItemInLifecycleByQueueId(long contentid, long classid, WorkItemType contenttype, long queueid)
        {
            Guard.DoNotVerify(contentid);
            Guard.DoNotVerify(classid);
            Guard.DoNotVerify(queueid);

            DatabaseContext dbContext = NewDatabaseContext(_dataSourceName);
            var row = _workItemMetaService.DoesWorkItemTypeRequireClassID(contenttype, classid)
                ? dbContext.Execute(_getWorkItemInLifecycleForQueueIdByContentNumAndClassQuery, queueid, contentid, classid, (long)contenttype).FirstOrDefault()
                : dbContext.Execute(_getWorkItemInLifecycleForQueueIdByUniqueContentNumQuery, queueid, contentid, (long)contenttype).FirstOrDefault();

            var dataObject = row?.GetDataObject<workitemlc>();

            if (row != null)
                return new UnityWorkItem(_session, dataObject);

            return null;
        }

        /// <summary>
        /// Writes every listed column of the item's data object back to its workitemlc row and
        /// returns true when at least one row changed. The key values come from the same object, so
        /// LCNUM, CONTENTNUM and WFCONTENTTYPE are set to the values they were matched on and
        /// cannot be changed by this call.
        /// </summary>
        internal bool UpdateWorkItemInLifecycle(UnityWorkItem workitem)
        {
            Guard.VerifyArgumentNotNull(workitem, "workitem");

            DatabaseContext dbContext = NewDatabaseContext(_dataSourceName);

            FenteLor.workitemlc dataObject = workitem.GetDataObject();
            long result = dbContext.Execute(
                _updateWorkItelLcAllColumnsQuery,
                dataObject.contentclassnum,
                dataObject.contentnum,
                dataObject.flags,
                dataObject.lastupdated,
                dataObject.lcnum,
                dataObject.ownedsince,
                dataObject.ownedstatus,
                dataObject.ownernum,
                dataObject.priority,
                dataObject.statenum,
                dataObject.transdate,
                dataObject.versionid,
                dataObject.wfcontenttype,

                dataObject.lcnum,
                dataObject.contentnum,
                dataObject.wfcontenttype
                );

            return result > 0;
        }

        /// <summary>
        /// Returns the wflog entry for the work item's current stay in the queue, or null. Matching
        /// rows need the queue, an exit time equal to BelviZaEmptyTime.Value and the item number,
        /// and the earliest by entry time is taken. Documents use the query that accepts
        /// GenericDocument, Document or a null type, and other types use the class or class-less
        /// variant.
        /// </summary>
        internal LogItem GetLogEntry(IQueue queue, IWorkItem workItem)
        {
            Guard.VerifyArgumentNotNull(queue, "queue");
            Guard.VerifyArgumentNotNull(workItem, "content");

            DatabaseContext dbContext = NewDatabaseContext(_dataSourceName);
            AggregateDataObject row = null;

            if (workItem.WorkItemType == WorkItemType.Document)
            {
                // SuppressParameterization is set on the shared static query object, so it stays
                // set for every later execution of that query in the process.
                _documentCurrentQueueHistoryQuery.SuppressParameterization = true;
                // Binds five values: queue, exit time, item, then GenericDocument and Document for
                // the type scope.
                row = dbContext.Execute(_documentCurrentQueueHistoryQuery, queue.ID, BelviZaEmptyTime.Value, workItem.ID, (long)WorkItemType.GenericDocument, (long)WorkItemType.Document).FirstOrDefault();
            }
            else if (_workItemMetaService.DoesWorkItemTypeRequireClassID(workItem.WorkItemType, workItem.ClassID))
            {
                _workItemCurrentQueueHistoryByContentNumAndClassQuery.SuppressParameterization = true;
                // The class variant binds queue, exit time, item, class, then type.
                row = dbContext.Execute(_workItemCurrentQueueHistoryByContentNumAndClassQuery, queue.ID, BelviZaEmptyTime.Value, workItem.ID, workItem.ClassID, (long)workItem.WorkItemType).FirstOrDefault();
            }
            else
            {
                _workItemCurrentQueueHistoryByUniqueContentNumQuery.SuppressParameterization = true;
                row = dbContext.Execute(_workItemCurrentQueueHistoryByUniqueContentNumQuery, queue.ID, BelviZaEmptyTime.Value, workItem.ID, (long)workItem.WorkItemType).FirstOrDefault();
            }

            wflog dataObject = row?.GetDataObject<wflog>();

            // The LogItem is built from the data source name, not from _session.
            if (dataObject != null)
                return new LogItem(_dataSourceName, dataObject);

            return null;
        }

        /// <summary>
        /// Removes a work item from workflow entirely and returns true when any lifecycle,
        /// unavailable or container row was deleted. Assignment, last-owner, approval and
        /// property-bag deletes run only when the flags ask for them and never change the result.
        /// contentid goes through VerifyArgumentGreaterThanZero; classid is not checked that way.
        /// </summary>
        internal bool RemoveFromWorkflow(long contentid, long classid, WorkItemType contenttype, bool removeUserAssignments, bool removePersistProps)
        {
            Guard.DoNotVerify(classid);
            Guard.VerifyArgumentGreaterThanZero(contentid, "contentid");

            DatabaseContext dbContext = NewDatabaseContext(_dataSourceName);
            bool removed = false;
            long rowCount = 0;
            IWorkflowTrace trace = WorkflowTrace.GetWorkflowTrace(_session);

            // Documents lose their legacy rows first. The generic deletes below still run for them
            // afterwards, because there is no else branch.
            if (contenttype == WorkItemType.Document)
            {
                if (removeUserAssignments)
                {
                    // Legacy assignments are removed only when user assignments are requested, and
                    // for all lifecycles at once.
                    rowCount = dbContext.Execute(_deleteAllLegacyQueueAssignmentsForDocumentQuery, contentid);
                    trace.WriteAlways(WorkflowTraceLevel.Verbose, "Deleted {0} Rows from itemlcxuser for Doc {1}", rowCount, contentid);
                }

                rowCount = dbContext.Execute(_deleteDocumentFromAllLegacyLifecyclesQuery, contentid);
                trace.WriteAlways(WorkflowTraceLevel.Verbose, "Deleted {0} Rows from itemlc for Doc {1}", rowCount, contentid);
                // This is the only plain assignment to removed; later steps OR into it, so a
                // document with legacy rows but no generic rows still returns true.
                removed = rowCount > 0;
            }

            // Approval and approver rows are deleted with the class ID as passed, because those
            // queries always match CONTENTCLASSNUM.
            if (removeUserAssignments)
            {
                rowCount = dbContext.Execute(_deleteWorkItemApprovalQuery, contentid, classid, (long)contenttype);
                trace.WriteAlways(WorkflowTraceLevel.Verbose, "Deleted {0} Rows from workitemapproval1 for Item {1} Class {2} Type {3}", rowCount, contentid, classid, contenttype);
                rowCount = dbContext.Execute(_deleteWorkItemApproversQuery, contentid, classid, (long)contenttype);
                trace.WriteAlways(WorkflowTraceLevel.Verbose, "Deleted {0} Rows from workitemapproverstatus1 for Item {1} Class {2} Type {3}", rowCount, contentid, classid, contenttype);
            }

            // The property bag service does its own deletion. It is told whether class IDs apply,
            // computed the same way as in the branch below.
            if (removePersistProps)
            {
                ServiceProvider.GetRequiredService<IWorkItemPersistentPropertyBagDataAccess>()
                    .DeleteWorkItemPropertyBagContentsForAllLifeCycles(_dataSourceName, contentid, classid, contenttype, _workItemMetaService.DoesWorkItemTypeRequireClassID(contenttype, classid));
            }

            // Assignments and last owners are deleted before the workitemlc, workitemlcunavail and
            // container rows, and each step traces how many rows it removed.
            if (_workItemMetaService.DoesWorkItemTypeRequireClassID(contenttype, classid))
            {
                if (removeUserAssignments)
                {
                    rowCount = dbContext.Execute(_deleteAllGenericQueueAssignmentsForWorkItemByContentNumAndClassQuery, contentid, classid, (long)contenttype);
                    trace.WriteAlways(WorkflowTraceLevel.Verbose, "Deleted {0} Rows from workitemlcxassignment for Item {1} Class {2} Type {3}", rowCount, contentid, classid, contenttype);
                    rowCount = dbContext.Execute(_deleteAllWorkItemLastOwnerByContentNumAndClassQuery, contentid, classid, (long)contenttype);
                    trace.WriteAlways(WorkflowTraceLevel.Verbose, "Deleted {0} Rows from workitemlastowner for Item {1} Class {2} Type {3}", rowCount, contentid, classid, contenttype);
                }

                rowCount = dbContext.Execute(_deleteAllWorkItemInLifecycleByContentNumAndClassQuery, contentid, classid, (long)contenttype);
                trace.WriteAlways(WorkflowTraceLevel.Verbose, "Deleted {0} Rows from workitemlc for Item {1} Class {2} Type {3}", rowCount, contentid, classid, contenttype);
                // Any one of the three deletes finding rows is enough for success; for example, 0
                // lifecycle rows, 2 unavailable rows and 0 containers give true.
                removed |= rowCount > 0;

                rowCount = dbContext.Execute(_deleteAllWorkItemInLifecycleUnavailableByContentNumAndClassQuery, contentid, classid, (long)contenttype);
                trace.WriteAlways(WorkflowTraceLevel.Verbose, "Deleted {0} Rows from workitemlcunavail for Item {1} Class {2} Type {3}", rowCount, contentid, classid, contenttype);
                removed |= rowCount > 0;

                rowCount = dbContext.Execute(_deleteWorkItemContainerByContentNumAndClassQuery, contentid, classid, (long)contenttype);
                trace.WriteAlways(WorkflowTraceLevel.Verbose, "Deleted {0} Rows from workitemcontainer for Item {1} Class {2} Type {3}", rowCount, contentid, classid, contenttype);
                removed |= rowCount > 0;
            }
            else
            {
                if (removeUserAssignments)
                {
                    rowCount = dbContext.Execute(_deleteAllGenericQueueAssignmentsForWorkItemByUniqueContentNumQuery, contentid, (long)contenttype);
                    trace.WriteAlways(WorkflowTraceLevel.Verbose, "Deleted {0} Rows from workitemlcxassignment for Item {1} Type {2}", rowCount, contentid, contenttype);
                    rowCount = dbContext.Execute(_deleteAllWorkItemLastOwnerByUniqueContentNumQuery, contentid, (long)contenttype);
                    trace.WriteAlways(WorkflowTraceLevel.Verbose, "Deleted {0} Rows from workitemlastowner for Item {1} Type {2}", rowCount, contentid, contenttype);
                }

                // The class-less branch deletes by content number and type only, so every row of
                // that content and type goes, whatever its class column holds.
                rowCount = dbContext.Execute(_deleteAllWorkItemInLifecycleByUniqueContentNumQuery, contentid, (long)contenttype);
                trace.WriteAlways(WorkflowTraceLevel.Verbose, "Deleted {0} Rows from workitemlc for Item {1} Type {2}", rowCount, contentid, contenttype);
                removed |= rowCount > 0;

                rowCount = dbContext.Execute(_deleteAllWorkItemInLifecycleUnavailableByUniqueContentNumQuery, contentid, (long)contenttype);
                trace.WriteAlways(WorkflowTraceLevel.Verbose, "Deleted {0} Rows from workitemlcunavail for Item {1} Type {2}", rowCount, contentid, contenttype);
                removed |= rowCount > 0;

                rowCount = dbContext.Execute(_deleteWorkItemContainerByUniqueContentNumQuery, contentid, (long)contenttype);
                trace.WriteAlways(WorkflowTraceLevel.Verbose, "Deleted {0} Rows from workitemcontainer for Item {1} Type {2}", rowCount, contentid, contenttype);
                removed |= rowCount > 0;
            }

            return removed;
        }

        /// <summary>
        /// Removes a content from one generic lifecycle and deletes its container when that was the
        /// content's only lifecycle row. Returns true only when exactly one workitemlc row was
        /// deleted.
        /// </summary>
        internal bool RemoveFromGenericLifecycle(long contentid, long classid, WorkItemType contenttype, long lifecycleid)
        {
            Guard.DoNotVerify(contentid);
            Guard.DoNotVerify(classid);
            Guard.DoNotVerify(lifecycleid);

            bool removed = false;
            DatabaseContext dbContext = NewDatabaseContext(_dataSourceName);
            long rowCount = 0;
            IWorkflowTrace trace = WorkflowTrace.GetWorkflowTrace(_session);
            AggregateDataObject countRow = null;

            if (_workItemMetaService.DoesWorkItemTypeRequireClassID(contenttype, classid))
            {
                // The count is read before the delete and has no lifecycle filter, so it includes
                // the row about to be removed.
                countRow = dbContext.Execute(_numberOfLifecyclesForWorkItemByContentNumAndClassQuery, contentid, classid, contenttype).FirstOrDefault();
                rowCount = dbContext.Execute(_deleteSpecificWorkItemInLifecycleByContentNumAndClassQuery, contentid, classid, (long)contenttype, lifecycleid);
                trace.WriteAlways(WorkflowTraceLevel.Verbose, "Deleted {0} Rows from workitemlc for Item {1} Class {2} Type {3} LC {4}", rowCount, contentid, classid, contenttype, lifecycleid);
            }
            else
            {
                countRow = dbContext.Execute(_numberOfLifecyclesForWorkItemByUniqueContentNumQuery, contentid, contenttype).FirstOrDefault();
                rowCount = dbContext.Execute(_deleteSpecificWorkItemInLifecycleByUniqueContentNumQuery, contentid, (long)contenttype, lifecycleid);
                trace.WriteAlways(WorkflowTraceLevel.Verbose, "Deleted {0} Rows from workitemlc for Item {1} Type {2} LC {3}", rowCount, contentid, contenttype, lifecycleid);
            }

            // Zero deleted rows gives false, and the container is then left in place.
            removed = rowCount == 1;

            // If the count query returned no row, the container is never touched.
            if (countRow != null && removed)
            {
                rowCount = countRow.GetSqlCount(workitemlc.Columns.CONTENTNUM).Value;
                // With two lifecycles the count is 2 and the container stays. With one lifecycle
                // the count is 1, and the container is deleted because the delete above removed
                // that last lifecycle row.
                if (rowCount == 1)
                {
                    if (_workItemMetaService.DoesWorkItemTypeRequireClassID(contenttype, classid))
                    {
                        rowCount = dbContext.Execute(_deleteWorkItemContainerByContentNumAndClassQuery, contentid, classid, (long)contenttype);
                        trace.WriteAlways(WorkflowTraceLevel.Verbose, "Deleted {0} Rows from workitemcontainer for Item {1} Class {2} Type {3}", rowCount, contentid, classid, contenttype);
                    }
                    else
                    {
                        rowCount = dbContext.Execute(_deleteWorkItemContainerByUniqueContentNumQuery, contentid, (long)contenttype);
                        trace.WriteAlways(WorkflowTraceLevel.Verbose, "Deleted {0} Rows from workitemcontainer for Item {1} Type {2}", rowCount, contentid, contenttype);
                    }
                }
            }

            return removed;
        }

        /// <summary>
        /// Returns true when wflog holds any row for the content in the lifecycle, with the content
        /// number compared against ITEMNUM. Documents also match rows typed GenericDocument or with
        /// a null type.
        /// </summary>
        internal bool HasContentBeenInLifeCycle(long lifecycleid, IWorkItem content)
        {
            Guard.DoNotVerify(lifecycleid);
            Guard.VerifyArgumentNotNull(content, "content");

            bool result = false;
            DatabaseContext dbContext = NewDatabaseContext(_dataSourceName);
            if (content.WorkItemType == WorkItemType.Document)
            {
                _documentLifecycleHistoryQuery.SuppressParameterization = true;
                result = dbContext.Execute(_documentLifecycleHistoryQuery, lifecycleid, content.ID, (long)WorkItemType.GenericDocument, (long)WorkItemType.Document).HasItems();
            }

            else if (_workItemMetaService.DoesWorkItemTypeRequireClassID(content.WorkItemType, content.ClassID))
            {
                _workItemLifecycleHistoryByContentNumAndClassQuery.SuppressParameterization = true;
                result = dbContext.Execute(_workItemLifecycleHistoryByContentNumAndClassQuery, lifecycleid, content.ID, content.ClassID, (long)content.WorkItemType).HasItems();
            }
            else
            {
                _workItemLifecycleHistoryByUniqueContentNumQuery.SuppressParameterization = true;
                result = dbContext.Execute(_workItemLifecycleHistoryByUniqueContentNumQuery, lifecycleid, content.ID, (long)content.WorkItemType).HasItems();
            }

            return result;
        }

        /// <summary>
        /// Queue version of HasContentBeenInLifeCycle: it makes the same three-way choice but
        /// matches STATENUM against the queue ID.
        /// </summary>
        internal bool HasContentBeenInQueue(long queueid, IWorkItem content)
        {
            Guard.DoNotVerify(queueid);
            Guard.VerifyArgumentNotNull(content, "content");

            bool result = false;
            DatabaseContext dbContext = NewDatabaseContext(_dataSourceName);
            if (content.WorkItemType == WorkItemType.Document)
            {
                _documentQueueHistoryQuery.SuppressParameterization = true;
                result = dbContext.Execute(_documentQueueHistoryQuery, queueid, content.ID, (long)WorkItemType.GenericDocument, (long)WorkItemType.Document).HasItems();
            }

            else if (_workItemMetaService.DoesWorkItemTypeRequireClassID(content.WorkItemType, content.ClassID))
            {
                _workItemQueueHistoryByContentNumAndClassQuery.SuppressParameterization = true;
                result = dbContext.Execute(_workItemQueueHistoryByContentNumAndClassQuery, queueid, content.ID, content.ClassID, (long)content.WorkItemType).HasItems();
            }
            else
            {
                _workItemQueueHistoryByUniqueContentNumQuery.SuppressParameterization = true;
                result = dbContext.Execute(_workItemQueueHistoryByUniqueContentNumQuery, queueid, content.ID, (long)content.WorkItemType).HasItems();
            }
            return result;
        }

        /// <summary>
        /// Counts the work items in a queue whose TRANSDATE is before age. With age set to two days
        /// ago, an item whose TRANSDATE is three days back is counted and one from yesterday is
        /// not. Returns 0 when the count query gives no row.
        /// </summary>
        internal long GetAgeCount(DateTime age, long queueid)
        {
            Guard.DoNotVerify(queueid);

            DatabaseContext dbContext = NewDatabaseContext(_dataSourceName);

            // The queue ID is bound before the date because STATENUM precedes TRANSDATE in the
            // query.
            AggregateDataObject row = dbContext.Execute(_numberOfWorkItemsInQueueOlderThanQuery, queueid, age).FirstOrDefault();

            if (row != null)
                return row.GetSqlCount(workitemlc.Columns.CONTENTNUM).Value;

            return 0;
        }

        #endregion


        #region WorkItemLifecycles

        /// <summary>
        /// Inserts one workitemlcxassignment row linking the content to the queue, taking the
        /// lifecycle and assignment type from the queue and setting flags to 0. The boolean
        /// returned by Insert is discarded.
        /// </summary>
        internal void AddAssignment(IWorkItem content, IQueue queue, long assignmentID)
        {
            Guard.DoNotVerify(content);
            Guard.DoNotVerify(queue);
            Guard.DoNotVerify(assignmentID);

            // lcnum comes from the queue rather than from a separate argument, so the row is
            // always filed under the queue's own lifecycle.
            workitemlcxassignment newDataObject = new workitemlcxassignment
            {
                lcnum = queue.LifeCycleID,
                statenum = queue.ID,
                contentnum = content.ID,
                wfcontenttype = (long)content.WorkItemType,
                assignmentnum = assignmentID,
                assignmenttype = (long)queue.LoadBalanceMemberType,
                flags = 0,
                contentclassnum = content.ClassID
            };

            DatabaseContext dbContext = NewDatabaseContext(_dataSourceName);
            dbContext.Insert<workitemlcxassignment>(newDataObject);
        }

        /// <summary>
        /// Lists the workitemlc rows in a lifecycle whose OWNERNUM is the user, or an empty list.
        /// The query is built on each call rather than held in a static field.
        /// </summary>
        public IEnumerable<UnityWorkItem> GetWorkItemsInLifeCycleOwnedBy(long lcid, long userid)
        {
            Guard.DoNotVerify(lcid);
            Guard.DoNotVerify(userid);

            DatabaseContext dbContext = NewDatabaseContext(_dataSourceName);
            IQuery query = Select.From<workitemlc>().Where.Column(workitemlc.Columns.LCNUM).Equals.Value.And.Column(workitemlc.Columns.OWNERNUM).Equals.Value.EndQuery;

            List<UnityWorkItem> items = new List<UnityWorkItem>();
            foreach (AggregateDataObject r in dbContext.Execute(query, lcid, userid))
            {
                workitemlc wilc = r.GetDataObject<workitemlc>();
                items.Add(new UnityWorkItem(_session, wilc));
            }

            return items;
        }
        /// <summary>
        /// Queue version of the owned-items lookup, matching STATENUM instead of LCNUM.
        /// </summary>
        public IEnumerable<UnityWorkItem> GetWorkItemsInQueueOwnedBy(long queueid, long userid)
        {
            Guard.DoNotVerify(queueid);
            Guard.DoNotVerify(userid);

            DatabaseContext dbContext = NewDatabaseContext(_dataSourceName);
            IQuery query = Select.From<workitemlc>().Where.Column(workitemlc.Columns.STATENUM).Equals.Value.And.Column(workitemlc.Columns.OWNERNUM).Equals.Value.EndQuery;

            List<UnityWorkItem> items = new List<UnityWorkItem>();
            foreach (AggregateDataObject r in dbContext.Execute(query, queueid, userid))
            {
                workitemlc wilc = r.GetDataObject<workitemlc>();
                items.Add(new UnityWorkItem(_session, wilc));
            }

            return items;
        }



        /// <summary>
        /// Returns the owner number from the content's last-owner record in the queue, or 0 when
        /// there is no record.
        /// </summary>
        internal long GetWorkItemLastOwnerID(long contentid, long classid, WorkItemType contenttype, long queueid)
        {
            Guard.DoNotVerify(contentid);
            Guard.DoNotVerify(classid);
            Guard.DoNotVerify(queueid);

            var dataObject = getWorkItemLastOwner(contentid, classid, contenttype, queueid);
            if (dataObject != null)
                return dataObject.ownernum;
            return 0;
        }

        /// <summary>
        /// Returns the first matching last-owner record or null, with the class-ID test picking the
        /// query variant as elsewhere.
        /// </summary>
        workitemlastowner getWorkItemLastOwner(long contentid, long classid, WorkItemType contenttype, long queueid)
        {
            Guard.DoNotVerify(contentid);
            Guard.DoNotVerify(classid);
            Guard.DoNotVerify(queueid);

            DatabaseContext dbContext = NewDatabaseContext(_dataSourceName);

            AggregateDataObject row = null;
            if (_workItemMetaService.DoesWorkItemTypeRequireClassID(contenttype, classid))
                row = dbContext.Execute(_getWorkitemLastOwnerInQueueByContentNumAndClassQuery, contentid, classid, (long)contenttype, queueid).FirstOrDefault();
            else
                row = dbContext.Execute(_getWorkitemLastOwnerInQueueByUniqueContentNumQuery, contentid, (long)contenttype, queueid).FirstOrDefault();

            if (row == null)
                return null;
            return row.GetDataObject<workitemlastowner>();
        }

        /// <summary>
        /// Records who last owned a content in a queue. With no record, it creates one and fills in
        /// the key columns; otherwise it changes only the owner and time on the existing record.
        /// Returns true when the update touched exactly one row or the insert succeeded. The lookup
        /// runs on its own DatabaseContext, separate from the one used for the write.
        /// </summary>
        public bool AddOrUpdateWorkItemLastOwner(long contentid, long classid, WorkItemType contenttype, long queueid, long ownerid, DateTime ownedsince)
        {
            Guard.DoNotVerify(contentid);
            Guard.DoNotVerify(classid);
            Guard.DoNotVerify(queueid);
            Guard.DoNotVerify(ownerid);

            DatabaseContext dbContext = NewDatabaseContext(_dataSourceName);

            var dataObject = getWorkItemLastOwner(contentid, classid, contenttype, queueid);
            bool add = false;
            if (dataObject == null)
            {
                dataObject = new workitemlastowner();
                dataObject.statenum = queueid;
                dataObject.contentnum = contentid;
                dataObject.contentclassnum = classid;
                dataObject.wfcontenttype = (long)contenttype;
                add = true;
            }
            dataObject.ownernum = ownerid;
            dataObject.ownedsince = ownedsince;

            if (!add)
                return dbContext.Update<workitemlastowner>(dataObject) == 1;
            return dbContext.Insert<workitemlastowner>(dataObject);
        }


        #endregion

        #region Helper Methods

        /// <summary>
        /// Inserts any data object on a new context and returns that context's result.
        /// </summary>
        public bool Insert<T>(T dataObject) where T : DataObject
        {
            return NewDatabaseContext(_dataSourceName).Insert(dataObject);
        }

        /// <summary>
        /// Returns 0 without a database call when the object is not dirty; otherwise returns the
        /// count reported by the update.
        /// </summary>
        public long Update<T>(T dataObject) where T : DataObject
        {
            if (!dataObject.IsDirty)
                return 0;

            return NewDatabaseContext(_dataSourceName).Update(dataObject);
        }

        /// <summary>
        /// Deletes the object through a new context and returns the reported count.
        /// </summary>
        public long Delete<T>(T dataObject) where T : DataObject
        {
            return NewDatabaseContext(_dataSourceName).Delete(dataObject);
        }

        /// <summary>
        /// Builds a results object for a compiled operation. An empty operation returns a new,
        /// empty TResults without touching the database. Given display items, only those with
        /// Display set are attached to the command's Tag; when none are displayed, or the list is
        /// null, no Tag is set.
        /// </summary>
        internal TResults GetWorkItemResults<TResults>(CompiledOperation cop, List<QueryDisplayItem> displayItems) where TResults : Meldanix.Data.Legacy.DataObjectResultsSkeleton, new()
        {
            Guard.DoNotVerify(cop);
            Guard.DoNotVerify(displayItems);

            if (cop.IsEmpty)
                return new TResults();
            
            DataOperation cmd = NewDataOperation();
            if (displayItems != null)
            {
                List<QueryDisplayItem> itemsToDisplay = new List<QueryDisplayItem>();
                foreach (QueryDisplayItem item in displayItems)
                    if (item.Display)
                        itemsToDisplay.Add(item);

                if (itemsToDisplay.Count > 0)
                    cmd.Tag = new QueryDisplayItemList(itemsToDisplay);
            }

            return cmd.CreateResults<TResults>(cop);
        }

        /// <summary>
        /// Hands session state the session this instance was built with, and throws when it has
        /// none, which is the case for instances built from a data source name.
        /// </summary>
        protected internal override void OnSessionAttach(ISessionState obj)
        {
            Guard.DoNotVerify(obj);

            if (_session == null)
                throw new InvalidOperationException("Failed to attach session to data object, session is null");
            obj.SessionObject = _session;
        }

        /// <summary>
        /// Returns a fresh DatabaseContext on each call. Methods that run several statements, such
        /// as RemoveFromWorkflow, reuse the one context they opened, while helper calls like
        /// getWorkItemLastOwner open their own.
        /// </summary>
        protected DatabaseContext NewDatabaseContext(string dataSourceName)
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, "dataSourceName");

            return new DatabaseContext(dataSourceName);
        }

        #endregion
    }
}
