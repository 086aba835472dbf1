/*
 * Pairs one query table with one of its Meldanix Data JoinColumns, which QueryJoin uses for select
 * columns and join conditions; both values can be replaced after construction.
 */
using Meldanix.Data.Legacy;

namespace Meldanix.WorkView.Core.Query
{
    #region QueryJoinColumn

    internal class QueryJoinColumn : IQueryJoinColumn
    {
        public QueryJoinColumn(IQueryJoinTable queryJoinTable, JoinColumn joinColumn)
        {
            _queryJoinTable = queryJoinTable;
            _joinColumn = joinColumn;
        }

        public QueryJoinColumn(IQueryJoinTable queryJoinTable, string columnName)
        {
            _queryJoinTable = queryJoinTable;
            // Resolves the column through the table's name indexer once, at construction, and does
            // not resolve it again later.
            _joinColumn = queryJoinTable[columnName];
        }

        public IQueryJoinTable QueryJoinTable
        {
            get => _queryJoinTable;
            set => _queryJoinTable = value;
        }

        public JoinColumn JoinColumn
        {
            get => _joinColumn;
            set => _joinColumn = value;
        }

        protected IQueryJoinTable _queryJoinTable;
        private JoinColumn _joinColumn;
    }

    #endregion
}
