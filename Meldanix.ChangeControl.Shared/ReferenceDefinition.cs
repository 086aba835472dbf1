/*
 * Describes how a referencing row points at rows of another table, either through one plain column
 * or through a ConditionalReference that may yield several ids. Both constructors reduce to a
 * function from a row to id strings. GetReferencedIds keeps only ids that parse to a positive
 * long, and GetAllReferenced pairs each one with the target table and its max-num key column to
 * form an ObjectIdentifier.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.ChangeControl.Shared.Tags;
using Meldanix.Common.Core.ChangeControl;
using Meldanix.Data;

namespace Meldanix.ChangeControl.Shared
{
    public class ReferenceDefinition
    {
        private readonly string _columnName;
        private readonly Func<IReadOnlyRow, IEnumerable<string>> _getReferencedId;
        private readonly string _tableName;

        public ReferenceDefinition(string tableName, string columnName)
        {
            _columnName = columnName;
            _tableName = tableName;
            // A plain column always gives a one-item list, even when the column is empty; the
            // filter in GetReferencedIds drops such values.
            _getReferencedId = row => new List<string> { row.GetColumnAsString(_columnName) };
        }

        public ReferenceDefinition(ConditionalReference conditional)
        {
            _columnName = conditional.ColumnName;
            _tableName = conditional.ReferencedTable;
            _getReferencedId = conditional.GetReferencedIds;
        }

        public string ColumnName => _columnName;
        public string ReferencedTable => _tableName;

        public IEnumerable<string> GetReferencedIds(IReadOnlyRow referencingRow)
            => _getReferencedId(referencingRow).Where(id =>
            {
                // A failed parse leaves iid at 0, so it is filtered out: "42" is kept, while
                // "abc", "" and "-5" are all dropped.
                long.TryParse(id, out var iid);
                return iid > 0; //val as string is always an int (long)
            });

        public IEnumerable<ObjectIdentifier> GetAllReferenced(IReadOnlyRow referencingRow)
        {
            // The target key column is looked up once per call and applied to every id returned.
            var targetColumn = TableTagManager.GetTableTags(_tableName).GetMaxNumKeyColumn();
            return GetReferencedIds(referencingRow)
                   .Select(i => new ObjectIdentifier(_tableName, targetColumn, i));
        }
    }
}
