using System;
using System.Collections.Generic;
using System.Linq;

using Meldanix.Common.Core.ChangeControl;

namespace Meldanix.ChangeControl.Shared.TypeDefinitionHelpers
{
    /// <summary>
    /// Decides which link-table rows to write for an imported object: rows pointing at the same
    /// mapped target are merged, links already in the database are skipped, and new rows can be
    /// numbered in sequence.
    /// </summary>
    public sealed class CrossReferenceRelationship
    {
        public static CrossReferenceRelationship StandardRelationship(
            PackageDecisionInformation decisions,
            IMigrationLogger logger,
            string crossTableName)
        {
            return new CrossReferenceRelationship(CrossReferenceInfo.StandardTable(crossTableName), decisions, logger);
        }

        public static CrossReferenceRelationship ScopedRelationship(
            PackageDecisionInformation decisions,
            IMigrationLogger logger,
            string crossTableName)
        {
            return new CrossReferenceRelationship(CrossReferenceInfo.ScopedCrossTable(crossTableName), decisions, logger);
        }

        public CrossReferenceRelationship(
            CrossReferenceInfo info,
            PackageDecisionInformation decisionInformation,
            IMigrationLogger logger)
        {
            Info = info;
            _decisionInformation = decisionInformation;
            _logger = logger;
        }

        public IEnumerable<PackageRow> CreateAndPreserveCrossReferences(PackageDecisionInformation info, TypeInstanceDecision decisionedInstance)
        {
            if (decisionedInstance.Action.ActionModifiesDatabase() == false)
                throw new ArgumentException("Base row does not have create or replace as an action");

            IEnumerable<PackageRow> instanceGenericTable = decisionedInstance.Instance.GetTable(Info.CrossTable);
            // Existing links are looked up only for Replace, because a created object has no rows
            // in the database yet. For Create the set stays empty, so nothing is filtered out.
            HashSet<ObjectIdentifier> existing = decisionedInstance.Action == ImportAction.Replace ? new HashSet<ObjectIdentifier>(RetrieveExisting(info.Reader, decisionedInstance)) : new HashSet<ObjectIdentifier>();
            IEnumerable<PackageRow> crossTablesToStore = FilterDuplicates(instanceGenericTable, existing);
            return SetCreateOnCrossTable(crossTablesToStore);
        }

        public IEnumerable<PackageRow> CreateCrossReferences(TypeInstanceDecision decisionedInstance)
        {
            if (decisionedInstance.Action.ActionModifiesDatabase() == false)
                throw new ArgumentException("Base row does not have create or replace as an action");

            IEnumerable<PackageRow> instanceGenericTable = decisionedInstance.Instance.GetTable(Info.CrossTable);
            return SetCreateOnCrossTable(instanceGenericTable);
        }

        public IEnumerable<PackageRow> GetCrossRowsIfChildIsCreate(PackageRow baseRow, PackageDecisionInformation decisionInformation) => GetCrossRowsIfChildIsCreateInternal(baseRow, decisionInformation);

        /// <summary>
        /// Makes one Create decision per link row whose child object is also being created.
        /// Sequence numbers start after the highest number already stored for the target.
        /// </summary>
        public IEnumerable<RowDecision> CreateAndUpdateCrossRowsIfChildIsCreate(TypeInstanceDecision decisionedRow, string seqIDCol, PackageDecisionInformation decisionInformation)
        {
            // The target is needed to read existing sequence numbers. Without it, an error is
            // logged and no rows are returned.
            if (decisionedRow.Target.IsNothing())
            {
                _logger.LogEvent(new MessageEvent("STR_IE_PARENTMISSINGTARGET"), EventSeverity.Error);
                return Enumerable.Empty<RowDecision>();
            }
            IEnumerable<PackageRow> toCreate = GetCrossRowsIfChildIsCreateInternal(decisionedRow.Instance.BaseObject, decisionInformation);

            List<RowDecision> decisions = new List<RowDecision>();
            long nextSeqNum = GetNextSequenceNum(decisionedRow.GetMapTargetID(), seqIDCol, decisionInformation.Reader);
            foreach (PackageRow c in toCreate)
            {
                // Each row gets the next number in order. For example, if the stored maximum is 4,
                // three rows get 5, 6 and 7.
                IEnumerable<ImportValueSetter> setter = new ImportValueSetter(seqIDCol, nextSeqNum++).AsEnumerable();
                decisions.Add(RowDecision.CreateAndSetValues(c, setter));
            }

            return decisions;
        }

        /// <summary>
        /// Keeps only the link rows whose referenced child the user chose to create. Children with
        /// a Map, Replace or DoNotImport decision, or with no decision, drop out.
        /// </summary>
        private IEnumerable<PackageRow> GetCrossRowsIfChildIsCreateInternal(PackageRow baseRow, PackageDecisionInformation decisionInformation) =>
        // For this row in the package, get the corresponding cross table rows
        // For each cross table row, get the child referenced rows
        decisionInformation.GetMatchingObjects(
            // Get the matching cross table rows for this package row
            Info.CrossTable,
            Info.LinkColumn,
            baseRow.Data.GetColumnAsString(Info.LinkColumn))
            .Select(crossRow => new
            {
                crossRow = crossRow,
                reference = crossRow.Data.GetColumnAsString(Info.ReferencingColumn)
            })
            .SelectMany(a => decisionInformation.GetMatchingObjects(
                Info.ReferencedTable,
                Info.ReferencedIdColumn,
                a.reference),
                (a, child) => new
                {
                    a,
                    child
                })
            .SelectMany(a => decisionInformation.GetUserDecision(a.child.GlobalId),
                (a, decision) => new
                {
                    a,
                    decision
                })
            .Where(a => a.decision.Action == ImportAction.Create)
            .Select(a => a.a.a.crossRow);

        /// <summary>
        /// Returns all required cross table rows for a type.  The cross table shouldn't have an identity column and
        /// thus can't be written by the standard export type process.
        /// Groups the cross table rows by their mapped referenced row and merges each group.
        /// </summary>
        /// <param name="crossTable">The cross table rows of the type instance that needs to be migrated</param>
        private IEnumerable<PackageRow> SetCreateOnCrossTable(IEnumerable<PackageRow> crossTable)
        {
            // Only rows whose referenced object is mapped or replaced end up in a group. The key
            // is the target's mapped ID, so package rows that point at the same target share one
            // group.
            IEnumerable<IGrouping<string, PackageRow>> groupedCrossTables = GroupCrossTable(crossTable);
            // Rows with no mapped reference are never grouped. They are collected here so they are
            // still imported unchanged.
            HashSet<Guid> handledIds = new HashSet<Guid>(groupedCrossTables.Flatten().Select(def => def.Data.ObjectGuid));
            // ensures all rows that can't be merged are imported
            IEnumerable<PackageRow> notMerged = crossTable.Where(r => !handledIds.Contains(r.Data.ObjectGuid));

            // Each group becomes one row, or no row if its members differ. A group that cannot be
            // merged is dropped after an error is logged.
            IEnumerable<PackageRow> mergedRows = groupedCrossTables.SelectMany(
                rows => MergeRows(rows),
                (rows, merged) => merged);

            return notMerged.Concat(mergedRows);
        }

        /// <summary>
        /// Reads the link rows already stored for the target and keys each one by its
        /// referencing-column value. These keys are compared with the group keys in
        /// FilterDuplicates.
        /// </summary>
        private IEnumerable<ObjectIdentifier> RetrieveExisting(IEngineReader reader, TypeInstanceDecision decisionedInstance) =>
            reader.GetRows(
                    Info.CrossTable,
                    Info.LinkColumn,
                    decisionedInstance.GetMapTargetID())
                .Select(existingRow => new ObjectIdentifier(
                    Info.CrossTable,
                    Info.ReferencingColumn,
                    existingRow.GetColumnAsString(Info.ReferencingColumn)));

        /// <summary>
        /// Removes whole groups whose mapped reference already has a link row at the target, so
        /// replacing an object does not duplicate links that are already there. Rows that were not
        /// grouped are always kept.
        /// </summary>
        private IEnumerable<PackageRow> FilterDuplicates(IEnumerable<PackageRow> crossTable, IEnumerable<ObjectIdentifier> existingCrossRows)
        {
            IEnumerable<IGrouping<string, PackageRow>> groupedCrossTables = GroupCrossTable(crossTable);
            HashSet<Guid> handledIds = new HashSet<Guid>(groupedCrossTables.Flatten().Select(def => def.Data.ObjectGuid));
            // ensures all rows that can't be merged are imported
            IEnumerable<PackageRow> notGrouped = crossTable.Where(r => !handledIds.Contains(r.Data.ObjectGuid));

            IEnumerable<PackageRow> mergedRows = groupedCrossTables.Select(
                    grouped => new
                    {
                        isReferenced = grouped.Key,
                        grouped = grouped
                    })
                .Select(a => new
                {
                    a,
                    createdId = new ObjectIdentifier(Info.CrossTable, Info.ReferencingColumn, a.isReferenced)
                })
                .Where(a => !existingCrossRows.Contains(a.createdId))
                .SelectMany(a => a.a.grouped,
                    (a, row) => row);

            return notGrouped.Concat(mergedRows);
        }

        /// <summary>
        /// One row can appear in several groups if its referencing value matches more than one
        /// referenced row.
        /// </summary>
        private IEnumerable<IGrouping<string, PackageRow>> GroupCrossTable(IEnumerable<PackageRow> crossTable) =>
            crossTable.SelectMany(
                    xrow => _decisionInformation.GetMatchingObjects(
                        Info.ReferencedTable,
                        Info.ReferencedIdColumn,
                        xrow.Data.GetColumnAsString(Info.ReferencingColumn)),
                    (xrow, referenced) => new
                    {
                        xrow = xrow,
                        referenced = referenced
                    })
                .SelectMany(
                    a => GetMappedIdValue(a.referenced),
                    (a, mappedId) => new
                    {
                        a = a,
                        mappedId = mappedId
                    })
                .GroupBy(
                    a => a.mappedId,
                    a => a.a.xrow)
                .Select(mappedReference => mappedReference);

        private Maybe<string> GetMappedIdValue(PackageRow referenced)
        {
            return _decisionInformation.GetUserDecision(referenced.GlobalId)
                .Where(resolution => resolution.Action == ImportAction.Map || resolution.Action == ImportAction.Replace)
                .SelectMany(
                    resolution => _decisionInformation.GetMappedIdentifier(resolution.SourceItemID, resolution.MappedItemID),
                    (resolution, identifier) => identifier.ColumnValue);
        }

        /// <summary>
        /// Rows that agree on every compared column collapse into the first row. Otherwise an error
        /// is logged and the group is dropped.
        /// </summary>
        private Maybe<PackageRow> MergeRows(IEnumerable<PackageRow> rows)
        {
            if (CanMerge(rows))
                return new Just<PackageRow>(rows.First());

            _logger.LogEvent(new MessageEvent("STR_IE_UNABLETOMERGEROWS"), EventSeverity.Error);
            if (rows.HasItems())
                _logger.LogEvent(new MessageEvent("Unable to merge rows in table '" + rows.First().TableName + "'"), EventSeverity.Information);

            return new Nothing<PackageRow>();
        }

        /// <summary>
        /// Counts distinct (column, value) pairs across all rows, ignoring excluded columns. The
        /// rows merge only if this equals one row's compared-column count. For example, two rows
        /// with 3 compared columns that agree give 3 pairs; one differing value gives 4. Assumes
        /// every row has the same columns and that each excluded column is present in the row.
        /// </summary>
        private bool CanMerge(IEnumerable<PackageRow> rows)
        {
            // get a distinct list of columns to compare among the merged rows, will throw on failure to get column value (Which is a bug in the export)
            int columnCount = rows.SelectMany(row => row.Data.Columns, (row, column) => new { row, column })
                .Where(a => !Info.ExcludedColumns.Contains(a.column, StringComparer.InvariantCultureIgnoreCase))
                .Select(a => new KeyValuePair<string, string>(a.column, a.row.Data.GetColumnAsString(a.column)))
                .Distinct()
                .Count();

            // if the column counts don't match then return false
            return columnCount == (rows.First().Data.NumberColumns - Info.ExcludedColumns.Count);
        }

        public CrossReferenceInfo Info { get; }

        /// <summary>
        /// Returns 0 when the target has no rows. Unlike GetNextSequenceNum, this returns the
        /// current maximum, not the next value.
        /// </summary>
        public static long GetMaxSeqNum(string destinationID, string sequenceIDCol, CrossReferenceInfo info, IEngineReader dataAccess)
        {
            IEnumerable<DatabaseRow> seqRows = dataAccess.GetRows(
                info.CrossTable,
                info.LinkColumn,
                destinationID);

            return seqRows.Count() <= 0
                ? 0
                : seqRows.Max(r => r.GetColumnAsLong(sequenceIDCol));
        }

        /// <summary>
        /// Returns the next sequence number if a cross reference rule is defined for the provided table.
        /// It will look at the cross reference table's all rows and incrementing to the most recent sequence number stored in
        /// that table with a reference to the provided destination id.
        /// **NOTE** This function takes in the destinationID to lookup the rows rather than computing a destination ID
        /// *because* it does not have enough knowledge to do that computation. It has no knowledge of a type or how the
        /// object is getting stored. Thus it is on the consumer of this method to make sure the id is the destination ID
        /// that the object is getting stored to not the id it is getting stored from.
        /// </summary>
        /// <param name="destinationID">Destination ID that the consumer has computed</param>
        /// <param name="sequenceIDCol">Sequence Identifier Column, retrieved from cross reference rules</param>
        private long GetNextSequenceNum(long destinationID, string sequenceIDCol, IEngineReader dataAccess)
        {
            IEnumerable<DatabaseRow> seqRows = dataAccess.GetRows(
                Info.CrossTable,
                Info.LinkColumn,
                destinationID.ToString());

            // An empty link set starts numbering at 1. The Count and Max calls each enumerate
            // seqRows.
            return seqRows.Count() <= 0
                ? 1
                : seqRows.Max(r => r.GetColumnAsLong(sequenceIDCol)) + 1;
        }

        private readonly PackageDecisionInformation _decisionInformation;
        private readonly IMigrationLogger _logger;
    }
}
