/*
 * Finds, and unless asked only to find, removes rows in actionprops, actionxkeytype and
 * tasklistxtask whose action references point at deleted action rows. The overridden FindOrRepair
 * hooks each report progress for one table, call one private helper, then check for cancellation.
 * The unscoped hook covers the two action tables, and each of the four scoped hooks covers
 * tasklistxtask for one set of owner ids. Every helper runs in the same order: fetch orphan action
 * ids from the data access, record them in the report generator, delete only when findOnly is
 * false, and return the ids to the caller.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using FenteLor;
using Meldanix.Workflow.Cca.Data;

namespace Meldanix.Workflow.Cca.SystemIssues.SystemReferentialIntegrity.Repairers
{
  /// <remarks>
  /// Repairs orphan references to deleted <c>action</c> rows from:
  /// <list type="bullet">
  /// <item> <description><c>actionprops</c> (<c>actionnum</c>) — deleted</description> </item>
  /// <item> <description><c>actionxkeytype</c> (<c>actionnum</c>) — deleted</description> </item>
  /// <item> <description><c>tasklistxtask</c> (<c>tasknum</c>) — deleted, per life cycle, system task, system event and API task scope</description> </item>
  /// </list>
  /// </remarks>
  internal sealed class ActionConfigurationRepairer : RepairerBase
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="ActionConfigurationRepairer"/> class.
    /// </summary>
    /// <param name="settings">Repairer settings.</param>
    public ActionConfigurationRepairer(
      ICategory category, SystemIssuesRepairerSettings settings)
      : base(category, settings)
    {
      // Both collaborators are taken once from the settings and shared by all helpers, so every
      // finding lands in the same report.
      _reportGenerator = settings.ReportGenerator;
      _dataAccess = settings.SystemReferentialIntegrityDataAccess;
    }

    /// <inheritdoc/>
    protected override HashSet<ItemIdAndName> FindOrRepair_NotScoped(
      bool findOnly, IProgress<RepairProgressInfo> progress, CancellationToken cancellation)
    {
      // Collects the orphan ids from both tables; an id orphaned in both is kept once only if
      // ItemIdAndName equality treats the two entries as equal.
      var deletedActionIds = new HashSet<ItemIdAndName>();

      ReportProgressForTable<actionprops>(progress);
      deletedActionIds.AddRange(DeleteOrphanActionPropRows(findOnly));
      // Cancellation is checked only between tables, so a table already in progress is finished.
      // If cancelled here, actionprops may already be cleaned while actionxkeytype is left
      // untouched.
      cancellation.ThrowIfCancellationRequested();

      ReportProgressForTable<actionxkeytype>(progress);
      deletedActionIds.AddRange(DeleteOrphanActionxKeyTypeRows(findOnly));
      cancellation.ThrowIfCancellationRequested();

      return deletedActionIds;
    }

    /// <inheritdoc/>
    protected override HashSet<ItemIdAndName> FindOrRepair_LifeCycle(
      bool findOnly, HashSet<long> lifeCycleIds, IProgress<RepairProgressInfo> progress, CancellationToken cancellation)
    {
      var deletedActionIds = new HashSet<ItemIdAndName>();

      ReportProgressForTable<tasklistxtask>(progress);
      // The life cycle ids only narrow which rows are searched; the helper's deletion is keyed by
      // the found action ids.
      deletedActionIds.AddRange(DeleteOrphanTaskListXTaskRows_LifeCycle(findOnly, lifeCycleIds));
      cancellation.ThrowIfCancellationRequested();

      return deletedActionIds;
    }

    /// <inheritdoc/>
    protected override HashSet<ItemIdAndName> FindOrRepair_SystemTask(
      bool findOnly, HashSet<long> systemTaskIds, IProgress<RepairProgressInfo> progress, CancellationToken cancellation)
    {
      var deletedActionIds = new HashSet<ItemIdAndName>();

      ReportProgressForTable<tasklistxtask>(progress);
      // Same pattern as the life cycle hook, with system task ids as the search scope.
      deletedActionIds.AddRange(DeleteOrphanTaskListXTaskRows_SystemTask(findOnly, systemTaskIds));
      cancellation.ThrowIfCancellationRequested();

      return deletedActionIds;
    }

    /// <inheritdoc/>
    protected override HashSet<ItemIdAndName> FindOrRepair_SystemEvent(
      bool findOnly, HashSet<long> systemEventIds, IProgress<RepairProgressInfo> progress, CancellationToken cancellation)
    {
      var deletedActionIds = new HashSet<ItemIdAndName>();

      ReportProgressForTable<tasklistxtask>(progress);
      // Same pattern, scoped by system event ids.
      deletedActionIds.AddRange(DeleteOrphanTaskListXTaskRows_SystemEvent(findOnly, systemEventIds));
      cancellation.ThrowIfCancellationRequested();

      return deletedActionIds;
    }

    /// <inheritdoc/>
    protected override HashSet<ItemIdAndName> FindOrRepair_ApiTask(
      bool findOnly, HashSet<long> apiTaskIds, IProgress<RepairProgressInfo> progress, CancellationToken cancellation)
    {
      var deletedActionIds = new HashSet<ItemIdAndName>();

      ReportProgressForTable<tasklistxtask>(progress);
      // Same pattern, scoped by API task ids; this is the last of the four tasklistxtask scopes.
      deletedActionIds.AddRange(DeleteOrphanTaskListXTaskRows_ApiTask(findOnly, apiTaskIds));
      cancellation.ThrowIfCancellationRequested();

      return deletedActionIds;
    }

    /// <summary>
    /// Handles actionprops rows whose actionnum names a deleted action. Find mode and repair mode
    /// both produce the same report entries and the same return value.
    /// </summary>
    private HashSet<ItemIdAndName> DeleteOrphanActionPropRows(bool findOnly)
    {
      var deletedActionIds = _dataAccess.GetDeletedActionIdsReferencedByActionPropRows();

      // Deferred query: each enumeration, by the report generator and again by the returned set,
      // builds new wrapper objects. Names are left empty and the column is recorded so the report
      // can say where the orphan id was stored.
      var itemIds = deletedActionIds.Select(
        o => new TextReportGenerator.ItemIdAndNameWithColumn(o, string.Empty, ItemKind.Action, "actionnum"));

      // Reporting happens before deletion, so the report still lists the rows when findOnly is
      // true and nothing is removed.
      _reportGenerator.AddDeletedLinkingTableRowsForOrphanedObjectIds<actionprops>(itemIds);

      if (!findOnly)
      {
        _dataAccess.DeleteActionPropRows(deletedActionIds);
      }

      // The wrapper is returned as its ItemIdAndName base, so the column detail is dropped from
      // the caller's point of view.
      return new HashSet<ItemIdAndName>(itemIds);
    }

    /// <summary>
    /// Same steps as the actionprops helper, applied to actionxkeytype, deleting through the
    /// action-keyed delete.
    /// </summary>
    private HashSet<ItemIdAndName> DeleteOrphanActionxKeyTypeRows(bool findOnly)
    {
      var deletedActionIds = _dataAccess.GetDeletedActionIdsReferencedByActionxKeyTypeRows();

      var itemIds = deletedActionIds.Select(
        o => new TextReportGenerator.ItemIdAndNameWithColumn(o, string.Empty, ItemKind.Action, "actionnum"));

      _reportGenerator.AddDeletedLinkingTableRowsForOrphanedObjectIds<actionxkeytype>(itemIds);

      if (!findOnly)
      {
        _dataAccess.DeleteActionxKeyTypeRows_Action(deletedActionIds);
      }

      return new HashSet<ItemIdAndName>(itemIds);
    }

    private HashSet<ItemIdAndName> DeleteOrphanTaskListXTaskRows_LifeCycle(
      bool findOnly, IEnumerable<long> lifeCycleIds)
    {
      // tasklistxtask stores the action reference in its tasknum column, which is why the report
      // entries below name "tasknum".
      var deletedActionIds = _dataAccess.GetDeletedActionIdsReferencedByTaskListxTaskRows_LifeCycle(lifeCycleIds);

      var itemIds = deletedActionIds.Select(
        o => new TextReportGenerator.ItemIdAndNameWithColumn(o, string.Empty, ItemKind.Action, "tasknum"));

      _reportGenerator.AddDeletedLinkingTableRowsForOrphanedObjectIds<tasklistxtask>(itemIds);

      if (!findOnly)
      {
        // Deletion receives only action ids, not lifeCycleIds. The same delete call is shared by
        // all four tasklistxtask helpers.
        _dataAccess.DeleteTaskListXTaskRows_Action(deletedActionIds);
      }

      return new HashSet<ItemIdAndName>(itemIds);
    }

    /// <summary>
    /// Differs from the life cycle helper only in the query used to find orphan ids.
    /// </summary>
    private HashSet<ItemIdAndName> DeleteOrphanTaskListXTaskRows_SystemTask(
      bool findOnly, IEnumerable<long> systemTaskIds)
    {
      var deletedActionIds = _dataAccess.GetDeletedActionIdsReferencedByTaskListxTaskRows_SystemTask(systemTaskIds);

      var itemIds = deletedActionIds.Select(
        o => new TextReportGenerator.ItemIdAndNameWithColumn(o, string.Empty, ItemKind.Action, "tasknum"));

      _reportGenerator.AddDeletedLinkingTableRowsForOrphanedObjectIds<tasklistxtask>(itemIds);

      if (!findOnly)
      {
        _dataAccess.DeleteTaskListXTaskRows_Action(deletedActionIds);
      }

      return new HashSet<ItemIdAndName>(itemIds);
    }

    /// <summary>
    /// Differs only in being scoped by system event ids when finding orphans.
    /// </summary>
    private HashSet<ItemIdAndName> DeleteOrphanTaskListXTaskRows_SystemEvent(
      bool findOnly, IEnumerable<long> systemEventIds)
    {
      var deletedActionIds = _dataAccess.GetDeletedActionIdsReferencedByTaskListxTaskRows_SystemEvent(systemEventIds);

      var itemIds = deletedActionIds.Select(
        o => new TextReportGenerator.ItemIdAndNameWithColumn(o, string.Empty, ItemKind.Action, "tasknum"));

      _reportGenerator.AddDeletedLinkingTableRowsForOrphanedObjectIds<tasklistxtask>(itemIds);

      if (!findOnly)
      {
        _dataAccess.DeleteTaskListXTaskRows_Action(deletedActionIds);
      }

      return new HashSet<ItemIdAndName>(itemIds);
    }

    /// <summary>
    /// Differs only in using the API task query; deletion is the shared action-keyed call.
    /// </summary>
    private HashSet<ItemIdAndName> DeleteOrphanTaskListXTaskRows_ApiTask(
      bool findOnly, IEnumerable<long> apiTaskIds)
    {
      var deletedActionIds = _dataAccess.GetDeletedActionIdsReferencedByTaskListxTaskRows_APITask(apiTaskIds);

      var itemIds = deletedActionIds.Select(
        o => new TextReportGenerator.ItemIdAndNameWithColumn(o, string.Empty, ItemKind.Action, "tasknum"));

      _reportGenerator.AddDeletedLinkingTableRowsForOrphanedObjectIds<tasklistxtask>(itemIds);

      if (!findOnly)
      {
        _dataAccess.DeleteTaskListXTaskRows_Action(deletedActionIds);
      }

      return new HashSet<ItemIdAndName>(itemIds);
    }

    /// <summary>
    /// Receives report entries from every helper, in both find and repair mode.
    /// </summary>
    private readonly IReportGenerator _reportGenerator;
    /// <summary>
    /// Provides both the orphan-id queries and the row deletes for the three tables.
    /// </summary>
    private readonly ISystemReferentialIntegrityDataAccess _dataAccess;
  }
}
