using System;
using System.Collections.Generic;

namespace Meldanix.Data
{
    /// <summary>
    /// Loads every column of a data object from a row whose fields stand in the order of the
    /// table definition, for loaders that name no selected columns.
    /// </summary>
    internal sealed class LegacyLoadDataObjectMapper : IDataObjectMapper
    {
        private readonly IDataObjectLoader _loader;
        private readonly IDictionary<string, int> _ordinals;

        /// <param name="loader">The loader positioned on the row.</param>
        /// <param name="ordinals">The ordinal of each column, by column name.</param>
        internal LegacyLoadDataObjectMapper(IDataObjectLoader loader, IDictionary<string, int> ordinals)
        {
            Guard.VerifyArgumentNotNull(loader, nameof(loader));
            Guard.VerifyArgumentNotNull(ordinals, nameof(ordinals));
            _loader = loader;
            _ordinals = ordinals;
        }

        public void MapColumn(ref long dbValue, IntegerColumn column) => dbValue = column.LoadValue(_loader, _ordinals[column.Name]);

        public void MapColumn(ref DateTime dbValue, DateTimeColumn column) => dbValue = column.LoadValue(_loader, _ordinals[column.Name]);

        public void MapColumn(ref string dbValue, CharColumn column) => dbValue = column.LoadValue(_loader, _ordinals[column.Name]);

        public void MapColumn(ref decimal dbValue, CurrencyColumn column) => dbValue = column.LoadValue(_loader, _ordinals[column.Name]);

        public void MapColumn(ref decimal dbValue, NumericColumn column) => dbValue = column.LoadValue(_loader, _ordinals[column.Name]);

        public void MapColumn(ref decimal dbValue, DecimalColumn column) => dbValue = column.LoadValue(_loader, _ordinals[column.Name]);

        public void MapColumn(ref double dbValue, FloatColumn column) => dbValue = column.LoadValue(_loader, _ordinals[column.Name]);

        public void MapColumn(ref DateTime dbValue, DateColumn column) => dbValue = column.LoadValue(_loader, _ordinals[column.Name]);

        public void MapColumn(ref DateTimeOffset dbValue, DateTimeOffsetColumn column) => dbValue = column.LoadValue(_loader, _ordinals[column.Name]);

        public void MapColumn(ref string dbValue, VarcharColumn column) => dbValue = column.LoadValue(_loader, _ordinals[column.Name]);
    }
}
