/*
 * Wraps a Meldanix Data JoinTable under an alias and passes column additions, Contains and the
 * name indexer straight to the wrapped table. QueryJoin finds tables by this alias when cloning,
 * so the alias is what links a select column or a condition to a cloned table.
 */
using Meldanix.Data;
using Meldanix.Data.Legacy;
using System;

namespace Meldanix.WorkView.Core.Query
{
    #region QueryJoinTable

    internal class QueryJoinTable : IQueryJoinTable, ICloneable
    {
        public QueryJoinTable(JoinTable joinTable, string tableAlias)
        {
            _joinTable = joinTable;
            _tableAlias = tableAlias;
        }

        public JoinTable JoinTable => _joinTable;

        public string Alias => _tableAlias;

        public void AddColumn(string columnName, DataType columnType)
        {
            _joinTable.AddColumn(columnName, columnType);
        }

        public void AddColumn(string columnName, DataType columnType, long columnLength)
        {
            _joinTable.AddColumn(columnName, columnType, columnLength);
        }

        public void AddColumn(ColumnDefinition cd)
        {
            _joinTable.AddColumn(cd.ColumnName, cd.DataType, cd.ColumnLength);
        }

        public bool Contains(string columnName)
        {
            return _joinTable.Contains(columnName);
        }

        public JoinColumn this[string columnName] => _joinTable[columnName];

        public object Clone()
        {
            QueryJoinTable clone = this.MemberwiseClone() as QueryJoinTable;
            // The clone keeps the same alias but gets its own JoinTable from JoinTable.Clone, so
            // columns added to the copy go to that returned table.
            clone._joinTable = _joinTable.Clone() as JoinTable;
            return clone;
        }

        private JoinTable _joinTable;
        private string _tableAlias;
    }

    #endregion
}
