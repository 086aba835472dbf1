using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Disconnected.Core.DataContexts;
using Meldanix.Disconnected.Core.Sync.Conflict;
using Meldanix.Disconnected.Core.Sync.Managers;
using Meldanix.Localization;

namespace Meldanix.Disconnected.Core.Sync.Stages
{
    /// <summary>
    /// Coordinates the conflict search, conflict resolution and merge stages of synchronization.
    /// </summary>
    internal class MergeSyncStages : SynchronizationStages
    {
        internal MergeSyncStages(SynchronizationManager manager)
            : base(manager)
        {
        }

        /// <summary>
        /// Enumerating the incoming changes here drives the lazy comparison in
        /// ConflictDownSyncManager. Returning a list means later stages never repeat that work.
        /// </summary>
        internal IEnumerable<IDocumentChange> GatherChanges(IEnumerable<IDocumentChange> changes)
        {
            Manager.OnSyncProgressChanged(
                SyncStage.ConflictSearch,
                string.Empty,
                null);

            // submit changes before resolving conflicts. This probably isn't necessary
            // but just to be safe.
            OnBaseDataContext.Current.SubmitChanges();

            List<IDocumentChange> run = new List<IDocumentChange>();

            foreach (IDocumentChange change in changes)
            {
                run.Add(change);
                Manager.OnSyncProgressChanged(
                    SyncStage.ConflictSearch,
                    Meldanix.Localization.Strings.GetString("STR_UC_FAPPSYNCCHANGEDETECTED", change.ToString()),
                    null);
            }

            return run;
        }

        /// <summary>
        /// Item2 is the Cancel value set by the ConflictsFound handler. It is false when no change
        /// needs resolution, because the handler is then not raised.
        /// </summary>
        internal Tuple<IEnumerable<IDocumentChange>, bool> ResolveConflicts(IEnumerable<IDocumentChange> changes)
        {
            List<IDocumentChange> list = changes.ToList();
            // Where over a list is deferred. Count() and each enumeration of args.Conflicts re-run
            // the filter, so statuses the handler changes affect what it sees.
            var validConflicts = list.Where(change => IsValidChangeForResolution(change));

            // determine if any conflicts exists after applying resolution rules.
            if (validConflicts.Count() > 0)
            {
                    ConflictsFoundEventArgs args = new ConflictsFoundEventArgs() { Conflicts = validConflicts };
                    Manager.OnConflictsFound(args);
                    // Runs after the handler so it checks the statuses the handler set. It runs
                    // only when conflicts were raised.
                    ProcessMergedChanges(list);
                    // cancel is returned as part of the top level sync events.
                    return new Tuple<IEnumerable<IDocumentChange>, bool>(list, args.Cancel);
            }
            // no conflicts found
            return new Tuple<IEnumerable<IDocumentChange>, bool>(list, false);
        }

        /// <summary>
        /// Groups changes by local document id. If a document has several page or document changes,
        /// only the last of each kind is kept. Every change must have a non-null LocalDocument.
        /// </summary>
        private static void ProcessMergedChanges(IEnumerable<IDocumentChange> changes)
        {
            Dictionary<long, DocumentChanges> combinedChanges = new Dictionary<long, DocumentChanges>();
            foreach (IDocumentChange change in changes)
            {
                DocumentChanges itemChanges;
                if (!combinedChanges.TryGetValue(change.LocalDocument.LocalID, out itemChanges))
                {
                    itemChanges = new DocumentChanges();
                    combinedChanges.Add(change.LocalDocument.LocalID, itemChanges);
                }

                if (change is DocumentPageChange)
                {
                    itemChanges.PageChange = (DocumentPageChange)change;
                }
                else if (change is DocumentObjectChange)
                {
                    itemChanges.DocumentChange = (DocumentObjectChange)change;
                }
            }

            // determine if there is a document change with a page change that is merged.
            foreach (var pair in combinedChanges)
            {
                // remove any merged changes if the page change has been merged, but the document change is a remote change
                // - page change. Remove document property changes if we encounter this scenario

                // This is a scenario where
                // - Local modifies electronic document (page change 0 -> 3)
                // - Remote modified electronic document properties (document change 0 -> 1)
                // - Page change should be merged.
                // - Document change should not include page since the merged changes have yet to be saved to the primary client DB.
                DocumentChanges itemChanges = pair.Value;
                if (itemChanges.DocumentChange != null
                   && itemChanges.PageChange != null
                   && itemChanges.PageChange.AcceptedStatus == AcceptedItemStatus.SameAsLocal
                   && itemChanges.PageChange.ChangeStatus == ChangeStatus.Merged
                   && itemChanges.DocumentChange.ChangeStatus == ChangeStatus.Update)
                {
                    itemChanges.DocumentChange.ActionOnSave = DocumentObjectChange.SaveAction.None;
                }
            }
        }

        /// <summary>
        /// With AutoAcceptAllUpdatedItems on, or for document items, only real conflicts go to the
        /// user. Other item types are shown for any remote change.
        /// </summary>
        private bool IsValidChangeForResolution(IDocumentChange change)
        {
            if (Manager.Options.AutoAcceptAllUpdatedItems)
            {
                return change.ChangeStatus == ChangeStatus.Conflict;
            }

            if (change.ItemType == ItemType.Document)
            {
                return change.ChangeStatus == ChangeStatus.Conflict;
            }
            return change.ChangeStatus != ChangeStatus.NoRemoteChange;
        }

        /// <summary>
        /// Changes with NoRemoteChange are skipped. All saves are committed by the single
        /// SubmitChanges at the end.
        /// </summary>
        internal void MergeChanges(IEnumerable<IDocumentChange> changes)
        {
            Manager.OnSyncProgressChanged(
                SyncStage.MergingChanges,
                string.Empty,
                null);

            // Doubles so the ratio is not integer division. Skipped changes still count in the
            // total: with 4 changes and 1 skipped, the reports are 25, 50 and 75. The sequence is
            // enumerated twice, by Count and by the loop.
            double numItems = changes.Count();
            double i = 0;
            // now merge changes into database for those items that are no longer indicated as a conflict.
            foreach (IDocumentChange change in changes)
            {
                if (change.ChangeStatus != ChangeStatus.NoRemoteChange)
                {
                    // Keep track of number of items saved so far
                    Manager.OnSyncProgressChanged(
                        SyncStage.MergingChanges,
                        Meldanix.Localization.Strings.GetString("STR_UC_FAPPSYNCCHANGEMERGING", change.ToString()),
                        (++i / numItems) * 100);
                    change.Save();
                }
            }
            Manager.OnSyncProgressChanged(
                SyncStage.SavingNewInstanceData,
                string.Empty,
                null);

            // submit changes to the database all together at the end.
            OnBaseDataContext.Current.SubmitChanges();
        }

        /// <summary>
        /// Pairs the page change and document change that belong to one local document.
        /// </summary>
        private class DocumentChanges
        {
            public DocumentPageChange PageChange { get; set; }

            public DocumentObjectChange DocumentChange { get; set; }
        }
    }
}
