/*
 * Holds the import, export and compare definition for one table: its column tags keyed by name,
 * plus lists filled as each column is added. AddColumn, AddLinkedTable and SetTestSystemOption
 * return the same instance, so a whole definition can be built as one chained expression.
 * AddColumn reads a ColumnTag's TagType only at the moment it is added, so AddAttribute must be
 * called on the column first or it will not land in the reference or clear lists. Tag lookups scan
 * the column map, and CompareTo orders tables by name.
 */
using Meldanix.Data;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Meldanix.ChangeControl.Shared.Tags
{
    /// <summary>
    /// A collection of ColumnTags that are the definition of tags required for import/export/compare.
    /// </summary>
    public class TableTag: IComparable<TableTag>
    {
        public string TableName { get; private set; }

        readonly Dictionary<string, ColumnTag> _columns = new Dictionary<string, ColumnTag>();
        public Dictionary<string, ColumnTag> Columns => _columns;

        /// <summary>
        /// Holds the columns whose tag points at another table (the link and reference kinds). Only
        /// AddColumn fills it.
        /// </summary>
        readonly List<ColumnTag> _allRefs = new List<ColumnTag>();
        public List<ColumnTag> AllReferences => _allRefs;

        readonly List<string> _linkedTables = new List<string>();
        /// <summary>
        /// List all tables that the Table is related.
        /// For a UserGroup, this would be LLUsers, LLGroups
        /// For a LLDocTypeGroup, it would be LLDocTypes, LLGroups
        /// </summary>
        public List<string> LinkedTables => _linkedTables;

        /// <summary>
        /// Holds the columns tagged DoNotMigrate, under the same key as in _columns.
        /// </summary>
        readonly Dictionary<string, ColumnTag> _allColumnsToClear = new Dictionary<string, ColumnTag>();
        public IReadOnlyDictionary<string, ColumnTag> AllColumnsToClear => _allColumnsToClear;

        public TestSystemTableOption TestSystemOption { get; private set; }

        public bool CreateInTestSystem => TestSystemOption == TestSystemTableOption.CopyTable;

        public TableTag(string tableName)
        {
            TableName = tableName;
        }
        public TableTag AddColumn(ColumnTag relationship)
        {
            // A second column with the same name key makes Dictionary.Add throw ArgumentException
            // before either derived list is touched.
            _columns.Add((string)relationship.Name, relationship);

            // Any tag other than these four or DoNotMigrate, such as MaxNumKey or UniqueName,
            // leaves the column only in _columns.
            if (relationship.TagType == ImportExportTag.Link ||
                relationship.TagType == ImportExportTag.Reference ||
                relationship.TagType == ImportExportTag.MapOnlyReference ||
                relationship.TagType == ImportExportTag.MapOnlyLink)
            {
                _allRefs.Add(relationship);
            }
            else if (relationship.TagType == ImportExportTag.DoNotMigrate)
            {
                _allColumnsToClear.Add((string)relationship.Name, relationship);
            }
            return this;
        }

        public TableTag AddLinkedTable(string tableName)
        {
            _linkedTables.Add(tableName);
            return this;
        }

        public TableTag SetTestSystemOption(TestSystemTableOption tableOption)
        {
            TestSystemOption = tableOption;
            return this;
        }

        public bool TryGetMaxNumKeyColumn(out DatabaseColumn columnName)
        {
            return TryGetColumn(ImportExportTag.MaxNumKey, out columnName);
        }

        public bool TryGetUniqueNameColumn(out DatabaseColumn columnName)
        {
            return TryGetColumn(ImportExportTag.UniqueName, out columnName);
        }

        public DatabaseColumn GetMaxNumKeyColumn()
        {
            DatabaseColumn? maxNumKeyColumn = null;
            // Throws instead of returning null when no column carries MaxNumKey.
            if(TryGetMaxNumKeyColumn(out maxNumKeyColumn) == true)
            {
                return maxNumKeyColumn;
            }
            throw new ArgumentException(string.Format("Table does not have a maxnumkey column: {0}", TableName));
        }

        public string GetUniqueNameColumn()
        {
            DatabaseColumn? uniqueNameColumn = null;
            if (TryGetUniqueNameColumn(out uniqueNameColumn) == true)
            {
                return (string)uniqueNameColumn;
            }
            throw new ArgumentException("Table does not have a unique name column: " + TableName);
        }

        /// <summary>
        /// The loop does not stop at the first match. If several columns share the tag, the last
        /// one enumerated is returned. When none match it returns false and leaves columnName null.
        /// </summary>
        private bool TryGetColumn(ImportExportTag columnType, out DatabaseColumn columnName)
        {
            bool foundColumn = false;
            columnName = null!;
            foreach (var column in _columns.Values)
            {
                if (column.TagType == columnType)
                {
                    foundColumn = true;
                    columnName = column.Name;
                }
            }
            return foundColumn;
        }

        public IEnumerable<ColumnTag> GetAllColumnsWithTags(IEnumerable<ImportExportTag> tagsToSearch)
        {
            // Evaluation is deferred, so the result reflects the columns present when it is
            // enumerated, not when it is called.
            return _columns.Values.Where(col => tagsToSearch.Contains(col.TagType));
        }

        public IEnumerable<ColumnTag> GetTagsOfType(ImportExportTag tag)
        {
            return GetAllColumnsWithTags(new ImportExportTag[] { tag });
        }

        public IEnumerable<ColumnTag> GetBlobReferences()
        {
            return _columns.Values.Where(col => col.TagType == ImportExportTag.BlobReference);
        }

        public int CompareTo(TableTag other)
        {
            // A null other sorts before this table. Otherwise the string comparison applies, so
            // "LLGroups" sorts before "LLUsers".
            int compare = 1;//Greater than other if other is null
            if (other != null)
            {
                compare = this.TableName.CompareTo(other.TableName);
            }
            return compare;
        }
    }
}
