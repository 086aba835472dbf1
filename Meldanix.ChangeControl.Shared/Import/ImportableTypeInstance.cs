/*
 * Builds the rows a package's type instance will import and answers questions about them and their
 * decisions. The public constructor indexes the row decisions and the base-row decision by row
 * GlobalId, then copies every package row into a fresh generic row. Each copy skips the columns
 * the environment modifier or the table tags exclude, applies its decision's column setters, then
 * gets the environment value updates. The list is built once. WithTypeDecision and
 * WithRowDecisions return new instances that reuse the same row list, so values written through
 * SetValue show in both. ConvertToPostImportRow pairs each package row with its importable row,
 * action and target.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using Meldanix.ChangeControl.Shared.Tags;
using Meldanix.ChangeControl.Shared.TypeDefinitionHelpers;
using Meldanix.Common.Core.ChangeControl;
using Meldanix.Common.Core.ChangeControl.Engine;
using Meldanix.Data;
using ColumnValue = Meldanix.Data.ColumnValue;

namespace Meldanix.ChangeControl.Shared.Import {
    // ReSharper disable once UnusedMember.Global
    [DebuggerDisplay("Base: {" + nameof(TypeDefinition) + ".GetTypeID()} -> {" + nameof(PackageInstance) + ".InstanceName}")]
    public class ImportableTypeInstance {
        /// <summary>
        /// Lazily built set of every importable row's ObjectGuid, used by ConvertToPostImportRow to
        /// reject rows from other instances.
        /// </summary>
        private readonly Lazy<HashSet<Guid>> _items;

        // ReSharper disable once UnusedMember.Global
        public IEnumerable<ImportDocumentResolution> DocumentDecisions { get; }
        public TypeInstanceDecision TypeDecision { get; }
        public Guid InstanceGuid => TypeDecision.Instance.BaseObjectGuid;
        public IEnumerable<RowDecision> RowDecisions => _rowDecisions.Values;
        /// <summary>
        /// Keyed by row GlobalId; both constructors replace this initial empty dictionary.
        /// </summary>
        private readonly IDictionary<Guid, RowDecision> _rowDecisions = new Dictionary<Guid, RowDecision>();

        public TypeInstance PackageInstance => TypeDecision.Instance;
        public IETypeDefinitionBase TypeDefinition => PackageInstance.TypeDefinition;

        public IEnumerable<IEGenericDataObject> ImportableRows { get; }
        public IEGenericDataObject BaseImportableRow => _baseImportableRow.Value;
        /// <summary>
        /// Resolves on first use to the first importable row whose ObjectGuid equals InstanceGuid,
        /// or null if there is none.
        /// </summary>
        private readonly Lazy<IEGenericDataObject> _baseImportableRow;

        public CustomImportSettings ImportSettings { get; } = new CustomImportSettings();

        public ImportableTypeInstance(TypeInstanceDecision typeDecision, IEnumerable<RowDecision> associatedDecisions, IEnumerable<ImportDocumentResolution> documentDecisions,
            EnvironmentValueModifier evModifier) {
            TypeDecision = typeDecision;
            // ToDictionary throws on a duplicate GlobalId, so associatedDecisions must not already
            // hold the base row's decision.
            var allDecisions = _rowDecisions = associatedDecisions
                .Append(typeDecision.GetBaseRowDecision())
                .ToDictionary(decision => decision.Row.GlobalId);

            DocumentDecisions = documentDecisions;
            // Materialized here into a list, so the lazy fields and lookups later scan a fixed set
            // of rows.
            ImportableRows = GenerateImportableRowsFromPackageRows(typeDecision.Instance.GetAllPackageObjects(), allDecisions, evModifier);

            // ReSharper disable once ImpureMethodCallOnReadonlyValueField
            _baseImportableRow = new Lazy<IEGenericDataObject>(() => ImportableRows.Where(r => r.ObjectGuid.Equals(InstanceGuid)).FirstOrDefault());

            // ReSharper disable once ImpureMethodCallOnReadonlyValueField
            _items = new Lazy<HashSet<Guid>>(() => SharedExtensions.ToHashSet(ImportableRows.Select(r => r.ObjectGuid)));
        }

        /// <summary>
        /// Reuses the given dictionary and rows without regenerating them, so the column setters
        /// are not applied again.
        /// </summary>
        private ImportableTypeInstance(TypeInstanceDecision typeDecision, IDictionary<Guid, RowDecision> rowDecisions, IEnumerable<ImportDocumentResolution> documentDecisions,
            IEnumerable<IEGenericDataObject> importableRows) {
            TypeDecision = typeDecision;
            _rowDecisions = rowDecisions;
            DocumentDecisions = documentDecisions;
            ImportableRows = importableRows;

            // ReSharper disable once ImpureMethodCallOnReadonlyValueField
            _baseImportableRow = new Lazy<IEGenericDataObject>(() => ImportableRows.Where(r => r.ObjectGuid.Equals(InstanceGuid)).FirstOrDefault());

            // ReSharper disable once ImpureMethodCallOnReadonlyValueField
            _items = new Lazy<HashSet<Guid>>(() => SharedExtensions.ToHashSet(ImportableRows.Select(r => r.ObjectGuid)));
        }

        /// <summary>
        /// Rows come out in the same order as allRows, one per package row, none dropped.
        /// </summary>
        private static IEnumerable<IEGenericDataObject> GenerateImportableRowsFromPackageRows(IEnumerable<PackageRow> allRows, IDictionary<Guid, RowDecision> rowDecisions, EnvironmentValueModifier evModifier) {
            var importRows = new List<IEGenericDataObject>();
            foreach (var packageRow in allRows) {
                var row = GenerateImportableRow(packageRow.Data, evModifier);
                // The lookup key is the copied row's ObjectGuid; rows without a decision keep
                // their copied values.
                if (rowDecisions.TryGetValue(row.ObjectGuid, out var decision)) {
                    foreach (var setter in decision.ColumnValueSetters) {
                        row[setter.ColumnName] = setter.ColumnValue;
                    }
                }

                // Runs after the setters, so it sees the row with the decision's values already in
                // place.
                evModifier.ApplyEnvironmentValueUpdates(row);
                importRows.Add(row);
            }

            return importRows;
        }

        private static IEGenericDataObject GenerateImportableRow(IReadOnlyRow packageRow, EnvironmentValueModifier evModifier) {
            // Starts from a blank row shaped like the package row, then copies the ObjectGuid
            // across.
            var row = IEGenericDataObject.CreateBlankFromExisting(packageRow);
            row.ObjectGuid = packageRow.ObjectGuid;

            var tableTag = TableTagManager.GetTableTags(packageRow.TableName);
            foreach (var value in packageRow.ColumnValues) {
                if (!evModifier.ShouldCopyColumn(packageRow, value.ColumnName)) {
                    continue;
                }

                // A column is copied only if the environment modifier allows it and the table's
                // tags do not list it to clear; either check failing leaves the column out.
                if (tableTag.AllColumnsToClear.ContainsKey(value.ColumnName)) {
                    continue;
                }

                row.Add(value.ColumnName, value.Value);
            }

            // Every property is copied, with no column filtering.
            foreach (var property in packageRow.Properties) {
                row.AddProperty(property.Key, property.Value);
            }

            return row;
        }

        /// <summary>
        /// The new instance shares this one's row decisions, document decisions and importable
        /// rows.
        /// </summary>
        public ImportableTypeInstance WithTypeDecision(TypeInstanceDecision updatedInstanceDecision) {
            return new ImportableTypeInstance(updatedInstanceDecision, _rowDecisions, DocumentDecisions, ImportableRows);
        }

        public ImportableTypeInstance WithRowDecisions(List<RowDecision> updatedRowDecisions) {
            // Throws if updatedRowDecisions holds two decisions with the same GlobalId.
            var rowsByGuid = updatedRowDecisions.ToDictionary(r => r.Row.GlobalId);

            // Replace the current decision set with the updated ones, then convert it back into a dictionary
            var mergedDecisions = _rowDecisions.Values
                .Select(existing => rowsByGuid.ContainsKey(existing.Row.GlobalId) ? rowsByGuid[existing.Row.GlobalId] : existing)
                .ToDictionary(r => r.Row.GlobalId);

            // Only decisions whose GlobalId is already present are replaced; updated decisions for
            // unknown rows are dropped. The importable rows are reused as they are, so the updated
            // setters do not change them.
            return new ImportableTypeInstance(TypeDecision, mergedDecisions, DocumentDecisions, ImportableRows);
        }

        public bool TryGetRowDecision(Guid rowId, out RowDecision decision) {
            if (_rowDecisions.TryGetValue(rowId, out decision)) {
                return true;
            }

            decision = null;
            return false;
        }

        /// <summary>
        /// A row with no stored decision gets a DoNotImport decision built for it, which is not
        /// stored.
        /// </summary>
        public RowDecision GetRowDecision(PackageRow row) {
            if (!TryGetRowDecision(row.GlobalId, out var decision)) {
                decision = RowDecision.DoNotImport(row);
            }

            return decision;
        }

        public IEGenericDataObject GetImportableRow(PackageRow packageRow) {
            return GetImportableRow(packageRow.GlobalId);
        }

        /// <summary>
        /// Linear scan; returns null when no row has that guid.
        /// </summary>
        public IEGenericDataObject GetImportableRow(Guid rowGuid) {
            return ImportableRows.Where(r => r.ObjectGuid == rowGuid).FirstOrDefault();
        }

        public IEnumerable<IEGenericDataObject> GetImportableRowsInTable(string tableName) {
            return ImportableRows.Where(r => r.TableName.EqualsIgnoreCultureIgnoreCase(tableName));
        }

        /// <summary>
        /// Table names compare ordinal-free, ignoring case; every identifier column must then match
        /// its row value under current-culture case-insensitive comparison. An identifier with no
        /// columns matches every row in the table.
        /// </summary>
        public IEnumerable<IEGenericDataObject> GetImportableRows(ObjectIdentifier id) {
            var importableRows = GetImportableRowsInTable(id.TableName);
            return importableRows.Where((IEGenericDataObject row) => id.Columns.All((Column c) => row.GetColumnAsString(c.Name).Equals(c.Value, StringComparison.CurrentCultureIgnoreCase)));
        }

        public string GetImportValueFromBaseRow(string columnName) {
            return BaseImportableRow.GetColumnAsString(columnName);
        }

        /// <summary>
        /// Uses the lazily found base row, so both base-row getters fail if no importable row
        /// carries InstanceGuid.
        /// </summary>
        public long GetImportValueFromBaseRowAsLong(string columnName) {
            return BaseImportableRow.GetColumnAsLong(columnName);
        }

        public ImportRow ConvertToPostImportRow(PackageRow originalRow) {
            // The set holds importable-row ObjectGuids; a row from another instance throws
            // ArgumentException.
            if (!_items.Value.Contains(originalRow.GlobalId)) {
                throw new ArgumentException("Attempted to get a post import row from another instance");
            }

            var action = default(ImportAction);
            ObjectIdentifier target = null;
            IEGenericDataObject importableRow;

            // The base object takes the type decision's action and target. Other rows take their
            // own row decision. A row with neither keeps the default action and a null target.
            if (originalRow.Data.IsBaseObject) {
                action = TypeDecision.Action;
                importableRow = GetImportableRow(originalRow);
                target = TypeDecision.Target.IsNothing() ? null : TypeDecision.Target.Value().ToIdentifier();
            } else if (TryGetRowDecision(originalRow.GlobalId, out var decision)) {
                action = decision.Action;
                importableRow = GetImportableRow(originalRow);
                target = decision.Target.IsNothing() ? null : decision.Target.Value().ToIdentifier();
            } else {
                // With no decision, a blank copy of the package row stands in for the importable
                // row.
                importableRow = IEGenericDataObject.CreateBlankFromExisting(originalRow.Data);
            }

            // Stays empty unless the table tags name a max-num key column.
            var maxNumIdColumnName = string.Empty;
            var tableTags = TableTagManager.GetTableTags(originalRow.TableName);
            if (tableTags.TryGetMaxNumKeyColumn(out var column)) {
                maxNumIdColumnName = column.Name;
            }

            return new ImportRow(action, originalRow.Data, importableRow, target, maxNumIdColumnName);
        }

        /// <summary>
        /// Deferred: the membership check and any ArgumentException happen only when the result is
        /// enumerated.
        /// </summary>
        public IEnumerable<ImportRow> ConvertToPostImportRow(IEnumerable<PackageRow> originalRows) {
            return originalRows.Select(row => ConvertToPostImportRow(row));
        }

        public IEnumerable<ImportRow> ConvertAllRowsToPostImportRow() {
            return PackageInstance.GetAllPackageObjects().Select(packageRow => ConvertToPostImportRow(packageRow));
        }

        public void SetValue(ObjectIdentifier identifier, string column, string value) {
            // Each matching row is changed in place, and instances from WithTypeDecision or
            // WithRowDecisions share these rows.
            foreach (var (Row, ColumnName, NewValue) in GetImportableRows(identifier).Select(row => (Row: row, column, value))) {
                Row[ColumnName] = NewValue;
            }
        }

        public void SetBaseValue(string column, string value) {
            // The identifier names only the base object's table. If it carries no columns, every
            // importable row in that table gets the value.
            SetValue(new ObjectIdentifier(PackageInstance.BaseObject.TableName), column, value);
        }
    }
}
