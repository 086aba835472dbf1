using System;
using System.Linq;
using Meldanix.Data.DataProvider.DatabaseManagement;
using Meldanix.Data.DataProvider.QueryBuilder;
using Meldanix.Data.Database;
using Meldanix.Data.DynamicQuery;
using Meldanix.Data.Utils;

namespace Meldanix.Data
{
    /// <summary>
    /// A resource object that houses a temporary table in the database.
    /// </summary>
    public sealed class TempTableQuery : IDisposable, Meldanix.Data.ISubQuery
    {
        private readonly DatabaseProperties                _databaseProperties;
        private readonly Meldanix.Data.DataProvider.DatabaseManagement.ITempTable _tempTable;
        private          long        _batchSize      = 8000;
        private          bool        _disableBatching;
        private          long?       _currentIndex;
        private          long        _upperLimit;
        private          long        _lowerLimit;
        private          bool        _isDisposed;

        /// <summary>
        /// The constructor does not create the temp table. It wraps a table that already exists,
        /// and Dispose releases it.
        /// </summary>
        internal TempTableQuery(DatabaseProperties                  databaseProperties,
                                Meldanix.Data.DataProvider.DatabaseManagement.ITempTable tempTableQuery)
        {
            _databaseProperties = databaseProperties;
            _tempTable          = tempTableQuery;
        }

        /// <summary>
        /// The resource instance that controls the temp table.
        /// </summary>
        internal Meldanix.Data.DataProvider.DatabaseManagement.ITempTable
            TempTable =>
            _tempTable;

        /// <summary>
        /// The minimum value for the hidden sequence column of the temp table.  This value changes whenever <see cref="TempTableQuery.CurrentIndex"/> is incremented.
        /// </summary>
        public long LowerLimit { get => _lowerLimit; private set => _lowerLimit = value; }

        /// <summary>
        /// The maximum value for the hidden sequence column of the temp table.  This value changes whenever <see cref="TempTableQuery.CurrentIndex"/> is incremented.
        /// </summary>
        public long UpperLimit { get => _upperLimit; private set => _upperLimit = value; }

        /// <summary>
        /// CurrentIndex must be set first by IncrementBatch. If it is null, the comparison below is
        /// false and the else branch reads Value, which throws. The range is inclusive on both ends
        /// and capped at TotalRows. For example, with TotalRows 20000 and BatchSize 8000, the index
        /// runs 1, 8001, 16001, giving the ranges 1-8000, 8001-16000 and 16001-20000.
        /// </summary>
        internal void CalculateLimits()
        {
            // The subtraction of one makes the upper limit inclusive, so a batch spans exactly
            // BatchSize sequence values unless it reaches the end of the table.
            if (((this.CurrentIndex + this.BatchSize) - 1) >= this.TempTable.TotalRows) {
                this.UpperLimit = this.TempTable.TotalRows;
            } else {
                this.UpperLimit = this._currentIndex.Value + this._batchSize - 1;
            }
            // The lower limit is the current index itself, so adjacent batches neither overlap nor
            // skip a sequence value.
            this.LowerLimit = this._currentIndex.Value;
        }

        /// <summary>
        /// Batches query execution for larger queries that allows better performance.  Do to the limitation of IN statements in SQL, this value should typically not exceed 100,000.
        /// </summary>
        public long BatchSize => _batchSize;

        internal TableDefinition TableDefinition =>
            TempTable.TableDefinition;

        /// <summary>
        /// Resets the <see cref="TempTableQuery.CurrentIndex"/> which disables batching.
        /// </summary>
        public void Reset()
        {
            // After a reset, the next IncrementBatch starts again at sequence value 1. Until then,
            // Properties and InlineView return null unless batching is disabled.
            _currentIndex = null;
        }

        /// <summary>
        /// Calculates the next <see cref="TempTableQuery.CurrentIndex"/> used as the inclusive lower limit of a batched query.  False will be returned when there is no more data to be queried.
        /// </summary>
        public bool IncrementBatch()
        {
            // Incrementing has no meaning when the sub-query reads the whole table unfiltered, so
            // the call is rejected instead of being ignored.
            if (_disableBatching) {
                throw new InvalidOperationException("Cannot increment batch when batching is disabled");
            }

            // The sequence column is treated as one-based, so the first batch starts at 1, not 0.
            if (!_currentIndex.HasValue) {
                _currentIndex = 1;
            } else {
                _currentIndex += _batchSize;
            }

            // This returns true while the new lower limit is still within TotalRows. For example,
            // with 20000 rows and a batch size of 8000, the fourth call moves to 24001 and returns
            // false. With an empty table, the first call already returns false.
            return (TempTable.TotalRows - _currentIndex) >= 0;
        }

        /// <summary>
        /// Releases the object and its underlying resources.
        /// </summary>
        public void Dispose()
        {
            // A second Dispose call does nothing, so the temp table is released only once.
            if (!_isDisposed) {
                TempTable.Dispose();
                _isDisposed = true;
            }
        }

        /// <summary>
        /// The properties of the sub-query used in a query's list of joins.
        /// </summary>
        public SubQueryProperties Properties
        {
            // Without batching, a select builder can only be produced after IncrementBatch has set
            // an index. Otherwise the limits cannot be computed, so null is returned.
            get {
                if (DisableBatching || (CurrentIndex.HasValue && CurrentIndex.HasValue)) {
                    return Meldanix.Data.DataProvider.QueryBuilder.SelectAPI.Create(CreateSelectBuilder(), false).Properties;
                }

                return null;
            }
        }

        /// <summary>
        /// There is no validation here. A size of zero or less would make CalculateLimits produce
        /// an upper limit below the lower one, and IncrementBatch would never advance.
        /// </summary>
        internal void SetBatchSize(long size)
        {
            _batchSize = size;
        }

        internal SelectBuilder CreateSelectBuilder()
        {
            // The name passed is the field name, so the exception reports the wrapped table as the
            // disposed object.
            if (_isDisposed) {
                throw new ObjectDisposedException(nameof(_tempTable), "Object has already been disposed and underlying table cannot be accessed");
            }

            // A new builder is created on each call, so every call reflects the limits in effect
            // at that moment.
            var builder = new SelectBuilder(new TableMapFactory(Logger.Instance));

            // The table is added through a private data object, so the builder sees the temp
            // table's definition like any other table.
            builder.AddTable(new tempTableQuery(TableDefinition), null);

            // Only the identifier columns are projected. The sequence column is used for filtering
            // but is not returned.
            builder.AddProjectedColumns(TempTable.IdentifierColumns.Select(s => DatabaseColumn.Create(s.ColumnName, TableDefinition)));

            if (!DisableBatching) {
                var column = DatabaseColumn.Create(this.TempTable.SequenceColumn.ColumnName, TableDefinition);
                // The limits must be recomputed here, because CurrentIndex may have moved since
                // the last build. LowerLimit and UpperLimit are updated as a side effect.
                this.CalculateLimits();

                var whereClause = new WhereClauseBuilder(Logger.Instance);
                // This produces the inclusive range LowerLimit <= sequence <= UpperLimit. The AND
                // connector between the two conditions is required.
                whereClause.AddGreaterThanOrEqualsValueCondition(column, this.LowerLimit);
                whereClause.AddAndConnector();
                whereClause.AddLessThanOrEqualsValueCondition(column, this.UpperLimit);
                builder.AddWhereClause(whereClause);
            }

            return builder;
        }

        /// <summary>
        /// A toggle for whether or not batching should be enabled when using this as a sub-query.
        /// </summary>
        public bool DisableBatching { get => _disableBatching; set => _disableBatching = value; }

        /// <summary>
        /// The incremental index value of the sub-query as determined by <see cref="TempTableQuery.IncrementBatch"/>.
        /// </summary>
        public long? CurrentIndex => _currentIndex;

        /// <summary>
        /// Retrieves an inline-view select query for specified temp table.  This method should be used only sparingly, as one should typically let <see cref="Meldanix.Data.Database"/>
        /// handle the construction of these queries.
        /// </summary>
        [Obsolete("Used for backwards compatibility for DocumentQuery")]
        public string InlineView
        {
            get {
                // This follows the same rule as Properties: without batching, it returns null
                // until IncrementBatch has run.
                if (DisableBatching || (CurrentIndex.HasValue && CurrentIndex.HasValue)) {
                    // Parameters are suppressed, so the limit values are inlined into the SQL
                    // text, and the returned string stands alone.
                    return CreateSelectBuilder().Build().SelectQuery.CompileQuery(_databaseProperties.CreateQueryBuilderProvider()).SuppressParameterization().SqlText;
                }

                return null;
            }
        }

        /// <summary>
        /// This type exists only to expose the temp table's definition to the select builder.
        /// </summary>
        class tempTableQuery : DynamicDataObject
        {
            public tempTableQuery(TableDefinition tableDefinition)
            {
                this.TableDefinition = tableDefinition;
            }
            public override TableDefinition TableDefinition { get; }
        }
    }
}
