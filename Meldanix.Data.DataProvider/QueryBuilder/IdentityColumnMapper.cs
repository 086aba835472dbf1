using System;
using Meldanix.Data.DataProvider.DatabaseManagement;

namespace Meldanix.Data.DataProvider.QueryBuilder
{
    /// <summary>
    /// Scans a data object's columns to find the identity column. Only integer columns are checked,
    /// and all other overloads do nothing.
    /// </summary>
    internal class IdentityColumnMapper : IDataObjectMapper
    {
        #region Private Fields

        private DatabaseColumn _identityColumn;
        private IdentityProvider _identityProvider;

        #endregion // Private Fields

        #region Constructor

        internal IdentityColumnMapper(IdentityProvider identityProvider)
        {
            _identityProvider = identityProvider;
        }

        #endregion // Construtor

        #region IDataObjectMapper Members

        public void MapColumn(ref long dbValue, IntegerColumn column)
        {
            if (_identityProvider.IsIdentityColumn(column))
            {
                // If several integer columns qualify, the last one mapped is kept.
                _identityColumn = column;
            }
        }

        public void MapColumn(ref DateTime dbValue, DateTimeColumn column) { }

        public void MapColumn(ref string dbValue, CharColumn column) { }

        public void MapColumn(ref decimal dbValue, CurrencyColumn column) { }

        public void MapColumn(ref decimal dbValue, NumericColumn column) { }

        public void MapColumn(ref decimal dbValue, DecimalColumn column) { }

        public void MapColumn(ref double dbValue, FloatColumn column) { }

        public void MapColumn(ref DateTime dbValue, DateColumn column) { }

        public void MapColumn(ref DateTimeOffset dbValue, DateTimeOffsetColumn column) { }

        public void MapColumn(ref string dbValue, VarcharColumn column) { }

        #endregion // IDataObjectMapper Members

        #region Internal Methods

        /// <summary>
        /// Returns null when no integer column was reported as identity, including before any
        /// mapping has run.
        /// </summary>
        internal DatabaseColumn GetIdentityColumn()
        {
            return _identityColumn;
        }

        #endregion // Internal Methods
    }
}
