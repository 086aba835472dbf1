/*
 * Stores and reads named property-bag values in a table of Tdataobject rows, where each row is
 * keyed by a set of scope columns and one value may span several rows split by element location
 * and sequence number. Reads fetch rows for the scope values and group them by write timestamp.
 * They then take the first group whose element locations each hold all their sequence rows, and
 * hand those rows to PropertyValueSplitHelper to rebuild the value. Writes delete the old rows for
 * a name, split the new value into rows of at most MaxPropertyValueLengthForSingleRow characters,
 * and insert them under one database timestamp. Select and delete queries are built from the
 * column names and cached, and a shared lock guards the ones built lazily.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using Meldanix.Common.Core.Workflow;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Workflow.Core.PropertyBags;
using Meldanix.Workflow.Data;
using Meldanix.Workflow.PropertyBags;
using Meldanix.Workflow.Shared;
using Guard = Meldanix.Workflow.Shared.Guard;

namespace Meldanix.Workflow.Core.Data
{
    /// <summary>
    /// Tscope is the identifier type that SetProperty casts ident to before handing it to the row
    /// factory, so an ident of any other type fails that cast.
    /// </summary>
    internal class PropertyBagDataAccess<Tdataobject, Tscope> : DataAccessBase, IPropertyBagDataAccess
        where Tdataobject : DataObject, new()
        where Tscope : IPropertyBagDatabaseStorageRowIdentifier
    {
        /// <summary>
        /// Longest value text written into one row; longer values are split across several rows by
        /// PropertyValueSplitHelper.CreateRowObjects.
        /// </summary>
        private const int MaxPropertyValueLengthForSingleRow = 32000;
        /// <summary>
        /// Must list the columns in the same order as the values that ident.ToArray() yields,
        /// because every query binds those values positionally to these columns.
        /// </summary>
        private readonly string[] _scopeColumnNames;
        private readonly IPropertyBagDataObjectColumnNames _columnNames;
        private readonly object _lock = new object();
        private readonly IQuery _loadPropertyBagContentsQuery;
        private readonly IQuery _loadSinglePropertyValueQuery;
        private readonly IModifierQuery<Tdataobject> _deletePropertyBagContentsForSessionQuery;
        private readonly CreatePropertyBagDataObjectRowDelegate<Tdataobject, Tscope> _fnCreateDataObjectRow;
        private readonly IPropertyBagDataObjectAccessor<Tdataobject> _dataObjectAccessor;
        private readonly string _dataSourceName;
        /// <summary>
        /// When true, EnsureUppercasePropertyNames runs its update before single-property reads,
        /// writes and deletes; when false it returns at once.
        /// </summary>
        private readonly bool _requiresUppercasePropertyNameUpdate;
        /// <summary>
        /// Delete queries cached by how many names they match; batching caps the count at
        /// MaxPropertyDeletes, so keys run from 1 to 10.
        /// </summary>
        private readonly Dictionary<int, IModifierQuery<Tdataobject>> _propNameCount2DeletePropQuery = new Dictionary<int, IModifierQuery<Tdataobject>>();
        /// <summary>
        /// Largest number of property names matched by one delete statement.
        /// </summary>
        private const int MaxPropertyDeletes = 10;

        /// <summary>
        /// Built on first use under _lock and then reused, so its parameter types come from the
        /// first ident passed in.
        /// </summary>
        private CompiledOperation _updateUpperCasePropertyNameQuery;

        /// <summary>
        /// Validates arguments and builds the load and single-value queries once, so every later
        /// call reuses them.
        /// </summary>
        public PropertyBagDataAccess(string dataSourceName, string[] scopeColumnNames, IPropertyBagDataObjectColumnNames columnNames,
            CreatePropertyBagDataObjectRowDelegate<Tdataobject, Tscope> fnCreateDataObjectRow,
            IPropertyBagDataObjectAccessor<Tdataobject> dataObjectAccessor, bool requiresUppercasePropertyNameUpdate)
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, "dataSourceName");
            Guard.VerifyArgumentNotNull(scopeColumnNames, "scopeColumnNames");
            Guard.VerifyArgumentNotNull(columnNames, "columnNames");
            Guard.VerifyArgumentNotNull(fnCreateDataObjectRow, "fnCreateDataObjectRow");
            Guard.VerifyArgumentNotNull(dataObjectAccessor, "dataObjectAccessor");

            _dataSourceName = dataSourceName;
            _scopeColumnNames = scopeColumnNames;
            _columnNames = columnNames;
            _fnCreateDataObjectRow = fnCreateDataObjectRow;
            _dataObjectAccessor = dataObjectAccessor;
            _requiresUppercasePropertyNameUpdate = requiresUppercasePropertyNameUpdate;
            
            _loadPropertyBagContentsQuery = createLoadPropertyBagContentsQuery();
            _loadSinglePropertyValueQuery = createSinglePropertyValueQuery();
            // The session delete query exists only when a session column is named;
            // DeletePropertyBagContentsForSession throws when it is missing.
            if (!string.IsNullOrWhiteSpace(columnNames.SessionID))
            {
                _deletePropertyBagContentsForSessionQuery = createDeletePropertyBagContentsForSessionQuery();
            }
        }

        #region IPropertyBagDataAccess Implementation

        /// <summary>
        /// Returns every property under ident, keyed case-insensitively by PropertyBagKeyComparer;
        /// unlike the single-property path it runs no upper-case back-fill and matches on scope
        /// columns only.
        /// </summary>
        public Dictionary<string, IPropertyBagValue> LoadPropertyBagContents(IPropertyBagDatabaseStorageRowIdentifier ident,
            IPropertyBagValueProvider valueProvider)
        {
            Guard.VerifyArgumentNotNull(ident, "ident");
            Guard.VerifyArgumentNotNull(valueProvider, "valueProvider");

            // Get all the rows and group the distinct properties
            var rows = NewDatabaseContext(_dataSourceName).Execute(_loadPropertyBagContentsQuery, ident.ToArray());
            var dataObjectRows = new List<Tdataobject>();
            foreach (var o in rows)
                dataObjectRows.Add(o.GetDataObject<Tdataobject>());
            // Rows are grouped by property name under PropertyBagKeyComparer, and each key is the
            // name as stored in the first row of its group.
            var propertyRows = dataObjectRows
                .GroupBy(o => _dataObjectAccessor.GetPropertyName(o), PropertyBagKeyComparer.Comparer)
                .ToDictionary(o => _dataObjectAccessor.GetPropertyName(o.First()), o2 => o2.ToArray());

            var propertyBagValues = new Dictionary<string, IPropertyBagValue>(PropertyBagKeyComparer.Comparer);

            // For each distinct property
            foreach (var propertyValueRows in propertyRows)
            {
                // Group the property value set changes (timestamps) and find the first
                // complete property value set
                var propertyValueSets = propertyValueRows.Value.GroupBy(o => _dataObjectAccessor.GetTimestamp(o))
                    .ToDictionary(o => o.Key, o => o.ToArray());
                // Each timestamp group is one write, because SetProperty stamps every row it
                // inserts with the same timestamp.
                var propertyValueSet = getFirstCompletePropertyValueRows(propertyValueSets.Values)
                    .ToArray();

                // A property with no usable set, for example one whose only write lacks a sequence
                // row, is left out of the result rather than returned as empty.
                if (propertyValueSet.Length == 0)
                    continue;

                // Parse the property value into the value object and add an entry to 
                // the results
                var propName = _dataObjectAccessor.GetPropertyName(propertyValueSet[0]);
                // The array flag and type code are read from the first row only, so every row of
                // the set is taken to share them.
                var isArray = _dataObjectAccessor.IsArray(propertyValueSet[0]);
                var typeCode = _dataObjectAccessor.GetTypeCode(propertyValueSet[0]);
                // The helper reassembles the value from the set, using the accessor delegates to
                // read element location, sequence number, value text and length, and to set a
                // row's value.
                var propValue = PropertyValueSplitHelper.GetValue(propertyValueSet, isArray, typeCode,
                    o => _dataObjectAccessor.GetElementLocation(o), 
                    o => _dataObjectAccessor.GetSequenceNumber(o),
                    o => _dataObjectAccessor.GetPropertyValue(o), 
                    (o, v) => _dataObjectAccessor.SetPropertyValue(o, v), 
                    o => _dataObjectAccessor.GetPropertyValueLength(o));

                // Add cannot hit a duplicate key here, because the grouping above already made
                // names unique under the same comparer.
                propertyBagValues.Add(propName, valueProvider.Create(propValue));
            }

            return propertyBagValues;
        }

        /// <summary>
        /// Looks up one property by its upper-cased name and returns false, with a null value, when
        /// no rows match or no timestamp set qualifies.
        /// </summary>
        public bool TryGetProperty(IPropertyBagDatabaseStorageRowIdentifier ident, IPropertyBagValueProvider valueProvider, string propertyName,
            out IPropertyBagValue propertyValue)
        {
            Guard.VerifyArgumentNotNull(ident, "ident");
            Guard.VerifyArgumentNotNull(valueProvider, "valueProvider");
            Guard.StringIsNotNullOrWhitespace(propertyName, "propertyName");

            // Back-fills the upper-case name column first, so rows where it is null or empty can
            // still match the lookup below.
            EnsureUppercasePropertyNames(ident);

            // Parameters are the scope values followed by the upper-cased name, matching the
            // query's placeholder order, and rows arrive newest timestamp first.
            var rows = NewDatabaseContext(_dataSourceName).Execute(_loadSinglePropertyValueQuery, ident.ToArray()
                .Concat(propertyName.ToUpperInvariant().AsEnumerable()).ToArray());

            if (!rows.HasItems())
            {
                propertyValue = null;
                return false;
            }
            var dataObjectRows = new List<Tdataobject>();
            foreach (var o in rows)
                dataObjectRows.Add(o.GetDataObject<Tdataobject>());
            // GroupBy keeps the order in which each timestamp first appears, so groups follow the
            // newest-first row order.
            var propertyValueSets = dataObjectRows.GroupBy(o => _dataObjectAccessor.GetTimestamp(o))
                .ToDictionary(o => o.Key, o => o.ToArray());


            var propertyValueSet = getFirstCompletePropertyValueRows(propertyValueSets.Values)
                .ToArray();
            // Rows exist, but none of their timestamp sets is complete, so the property is
            // reported as missing.
            if (propertyValueSet.Length == 0)
            {
                propertyValue = null;
                return false;
            }

            var firstPropValue = propertyValueSet[0];
            var isArray = _dataObjectAccessor.IsArray(firstPropValue);
            var typeCode = _dataObjectAccessor.GetTypeCode(firstPropValue);
            var propValue = PropertyValueSplitHelper.GetValue(propertyValueSet, isArray, typeCode,
                o => _dataObjectAccessor.GetElementLocation(o),
                o => _dataObjectAccessor.GetSequenceNumber(o),
                o => _dataObjectAccessor.GetPropertyValue(o),
                (o, v) => _dataObjectAccessor.SetPropertyValue(o, v),
                o => _dataObjectAccessor.GetPropertyValueLength(o));

            propertyValue = valueProvider.Create(propValue);
            return true;
        }

        /// <summary>
        /// Replaces a property: its old rows are deleted, then the new value is written as one or
        /// more rows that share one database timestamp.
        /// </summary>
        public void SetProperty(IPropertyBagDatabaseStorageRowIdentifier ident, string propertyName, IPropertyBagValue propertyValue)
        {
            Guard.VerifyArgumentNotNull(ident, "ident");
            Guard.StringIsNotNullOrWhitespace(propertyName, "propertyName");
            Guard.VerifyArgumentNotNull(propertyValue, "propertyValue");

            // The back-fill runs once here; the delete below passes false so the update is not
            // issued twice.
            EnsureUppercasePropertyNames(ident);

            var db = NewDatabaseContext(_dataSourceName);

            // Delete existing
            DeleteProperties(ident, new[] {propertyName}, false);

            // Database time is used so that every row of this write carries one server timestamp,
            // the key the readers group on.
            var timestamp = GetDatabaseTime(_dataSourceName);

            // For each row, the callback receives the array index, sequence number, max sequence
            // number, type code, text and length from the helper, and builds the row with the cast
            // Tscope ident and the shared timestamp.
            var rows = PropertyValueSplitHelper.CreateRowObjects(propertyValue.Value, MaxPropertyValueLengthForSingleRow,
                (arrayIndex, sequenceNumber, maxSequenceNumber, typeCode, rowValue, valueLength) =>
                    _fnCreateDataObjectRow((Tscope)ident, propertyName, propertyValue.IsArray, arrayIndex, sequenceNumber, maxSequenceNumber,
                        typeCode, rowValue, valueLength, timestamp));
            // Rows are inserted one at a time on the same context.
            foreach (var row in rows)
                db.Insert(row);
        }

        public void DeletePropertyBagContentsForSession(long sessionID)
        {
            // Requires a positive session id and a table that has a session column; otherwise it
            // throws before any query runs.
            Guard.VerifyArgumentGreaterThanZero(sessionID, "sessionID");
            if (_deletePropertyBagContentsForSessionQuery == null)
            {
                throw new Exception("Unable to delete rows related to session.  The table " + typeof(Tdataobject).Name +
                                    " does not have a session id column");
            }

            // Deletes every row for the session, whatever its scope values or property name.
            NewDatabaseContext(_dataSourceName).Execute(_deletePropertyBagContentsForSessionQuery, sessionID);
        }

        /// <summary>
        /// The public delete always back-fills upper-case names first and returns true if any batch
        /// removed at least one row.
        /// </summary>
        public bool DeleteProperties(IPropertyBagDatabaseStorageRowIdentifier ident, string[] propertyNames)
        {
            Guard.VerifyArgumentNotNull(ident, "ident");
            Guard.VerifyArgumentNotNull(propertyNames, "propertyNames");

            return DeleteProperties(ident, propertyNames, true);
        }

        // ensureUppercasePropertyNames - This argument is largely used for upcoming scenarios to try only
        // update existing rows with a property name resolution.  The SetProperty scenario already calls 
        // DeleteProperties and we'd like to avoid double-calls to EnsureUppercasePropertyNames which really 
        // only exists to alter pre-existing data.
        private bool DeleteProperties(IPropertyBagDatabaseStorageRowIdentifier ident, string[] propertyNames,
            bool ensureUppercasePropertyNames)
        {
            Guard.VerifyArgumentNotNull(ident, "ident");
            Guard.VerifyArgumentNotNull(propertyNames, "propertyNames");

            // An empty name list deletes nothing and returns false without touching the database.
            if (propertyNames.Length == 0)
            {
                return false;
            }

            // Make all the property names upper case since the database query is case sensitive
            var escapedPropertyNames = propertyNames.Select(o => o.ToUpperInvariant())
                .ToArray();

            // Make sure that we've already routed over all upper case
            if (ensureUppercasePropertyNames)
                EnsureUppercasePropertyNames(ident);

            var db = NewDatabaseContext(_dataSourceName);

            var rowIdent = ident.ToArray();

            // Issue all the property deletes in batches to avoid issuing large sql statements.
            var deleteResult = false;
            // The batch count is kept as a fraction so the loop rounds up: 25 names give 2.5, so i
            // runs 0, 1 and 2, giving batches of 10, 10 and 5.
            var iterations = (double)escapedPropertyNames.Length / (double)MaxPropertyDeletes;
            for (var i = 0; i < iterations; i++)
            {
                var batchedDeletes = escapedPropertyNames.Skip(i * MaxPropertyDeletes)
                    .Take(MaxPropertyDeletes)
                    .ToArray();

                // Each batch size has its own cached query with that many name placeholders.
                var query = getQueryForPropertyDeletes(batchedDeletes.Length);

                // Scope values are bound first, then the batch's upper-cased names, in the order
                // the query's placeholders appear.
                var prms = new object[rowIdent.Length + batchedDeletes.Length];
                Array.Copy(rowIdent, prms, rowIdent.Length);
                Array.Copy(batchedDeletes, 0, prms, rowIdent.Length, batchedDeletes.Length);

                var result = db.Execute(query, prms);

                // The result is treated as an affected-row count, and any batch that deletes a row
                // makes the whole call return true.
                if (result > 0)
                    deleteResult = true;
            }

            return deleteResult;
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Selects all rows for the scope values, ordered by element location and then sequence
        /// number, for LoadPropertyBagContents.
        /// </summary>
        private IQuery createLoadPropertyBagContentsQuery()
        {
            var query = Select.From<Tdataobject>()
                .Where;

            var q = buildQueryForRowIdentColumnNames(query);

            var definition = TableDefinitionManager.GetTableDefinition<Tdataobject>();
            return q.OrderAscendingBy
                .Column(DatabaseColumn.Create(_columnNames.ElementLocation, definition))
                .OrderAscendingBy
                .Column(DatabaseColumn.Create(_columnNames.SequenceNumber, definition))
                .EndQuery;
        }

        /// <summary>
        /// Adds a match on PropertyNameUpperCase and orders by timestamp descending, then element
        /// location and sequence number, so the newest write comes first with its rows in
        /// reassembly order.
        /// </summary>
        private IQuery createSinglePropertyValueQuery()
        {
            var query = Select.From<Tdataobject>()
                .Where;

            var q = buildQueryForRowIdentColumnNames(query);

            var definition = TableDefinitionManager.GetTableDefinition<Tdataobject>();
            return q.And
                .Column(DatabaseColumn.Create(_columnNames.PropertyNameUpperCase, definition))
                .Equals.Value
                .OrderDescendingBy
                .Column(DatabaseColumn.Create(_columnNames.Timestamp, definition))
                .OrderAscendingBy
                .Column(DatabaseColumn.Create(_columnNames.ElementLocation, definition))
                .OrderAscendingBy
                .Column(DatabaseColumn.Create(_columnNames.SequenceNumber, definition))
                .EndQuery;
        }

        /// <summary>
        /// Its only placeholder takes the session id.
        /// </summary>
        private IModifierQuery<Tdataobject> createDeletePropertyBagContentsForSessionQuery()
        {
            var definition = TableDefinitionManager.GetTableDefinition<Tdataobject>();
            return Delete<Tdataobject>.Where
                .Column(DatabaseColumn.Create(_columnNames.SessionID, definition))
                .Equals.Value
                .EndQuery;
        }

        /// <summary>
        /// Builds scope matches AND (name = ? OR name = ? ...) with propertyNameCount name
        /// placeholders; a count of 3 gives one Equals clause plus two Or clauses.
        /// </summary>
        private IModifierQuery<Tdataobject> getQueryForPropertyDeletes(int propertyNameCount)
        {
            Guard.VerifyArgumentGreaterThanZero(propertyNameCount, "propertyNameCount");

            IModifierQuery<Tdataobject> query;
            // The cache is checked first without the lock for the common hit, then again under
            // _lock so that two threads never both add the same count.
            if (!_propNameCount2DeletePropQuery.TryGetValue(propertyNameCount, out query))
            {
                lock (_lock)
                {
                    if (!_propNameCount2DeletePropQuery.TryGetValue(propertyNameCount, out query))
                    {
                        var definition = TableDefinitionManager.GetTableDefinition<Tdataobject>();
                        var query2 = Delete<Tdataobject>.Where;
                        var q = buildQueryForRowIdentColumnNames(
                            query2)
                            .And
                            .BeginScope
                            .Column(DatabaseColumn.Create(_columnNames.PropertyNameUpperCase, definition))
                            .Equals.Value;

                        // Starts at 1 because the first name placeholder was added above.
                        for (var i = 1; i < propertyNameCount; ++i)
                        {
                            q = q.Or
                                .Column(DatabaseColumn.Create(_columnNames.PropertyNameUpperCase, definition))
                                .Equals.Value;
                        }

                        query = q.EndScope
                            .EndQuery;

                        _propNameCount2DeletePropQuery.Add(propertyNameCount, query);
                    }
                }
            }

            return query;
        }

        // Apply this query:
        //   <ROWIDENTCOLUMNNAME1> = ? AND <ROWIDENTCOLUMNNAME2> = ?
        private IModifierConnector<Tdataobject> buildQueryForRowIdentColumnNames(IModifierBeginScope<Tdataobject> query)
        {
            // This overload serves delete queries; it chains one "column = ?" per scope column
            // joined by AND, and reads index 0 unconditionally, so at least one scope column is
            // required.
            Guard.VerifyArgumentNotNull(query, "query");

            var definition = TableDefinitionManager.GetTableDefinition<Tdataobject>();
            // Create the initial
            var dbColumn = DatabaseColumn.Create(_scopeColumnNames[0], definition);
            var q = query.Column(dbColumn)
                .Equals.Value;

            // Add all other identifiers
            for (var i = 1; i < _scopeColumnNames.Length; ++i)
            {
                dbColumn = DatabaseColumn.Create(_scopeColumnNames[i], definition);
                q = q.And.Column(dbColumn)
                    .Equals.Value;
            }
            return q;
        }

        /// <summary>
        /// Builds the same chain as the overload above, for select queries, whose fluent builder
        /// types differ.
        /// </summary>
        private IPostWhereValue buildQueryForRowIdentColumnNames(IWhereColumn<IWhereOperator> query)
        {
            Guard.VerifyArgumentNotNull(query, "query");
            
            var definition = TableDefinitionManager.GetTableDefinition<Tdataobject>();

            // Create the initial
            var dbColumn = DatabaseColumn.Create(_scopeColumnNames[0], definition);
            var q = query.Column(dbColumn)
                .Equals.Value;

            // Add all other identifiers
            for (var i = 1; i < _scopeColumnNames.Length; ++i)
            {
                dbColumn = DatabaseColumn.Create(_scopeColumnNames[i], definition);
                q = q.And.Column(dbColumn)
                    .Equals.Value;
            }

            return q;
        }

        /// <summary>
        /// Sets PropertyNameUpperCase to UPPER(PropertyName) on rows under ident where the
        /// upper-case value is null or equals the bound parameter; it only runs when the
        /// constructor flag asked for it.
        /// </summary>
        private void EnsureUppercasePropertyNames(IPropertyBagDatabaseStorageRowIdentifier ident)
        {
            Guard.VerifyArgumentNotNull(ident, "ident");
            
            if (!_requiresUppercasePropertyNameUpdate)
            {
                return;
            }

            // Checked again under the lock so that only one thread builds the operation.
            if (_updateUpperCasePropertyNameQuery == null)
            {
                lock (_lock)
                {
                    if (_updateUpperCasePropertyNameQuery == null)
                    {
                        var sbCmd = new StringBuilder();
                        // The SQL is assembled as text instead of with the query builders, with
                        // the row type's name as the table under the dranerel prefix.
                        sbCmd.Append("UPDATE dranerel." + typeof(Tdataobject).Name +
                                     " SET " + _columnNames.PropertyNameUpperCase +
                                     " = UPPER(" + _columnNames.PropertyName +
                                     ") WHERE ");

                        // With scope columns A and B and upper-case column U, the text ends: WHERE
                        // A = ? AND B = ? AND (U is null OR U = ?).
                        for (int i = 0; i < _scopeColumnNames.Length; i++)
                        {
                            if (i != 0)
                            {
                                sbCmd.Append(" AND ");
                            }
                            sbCmd.Append(_scopeColumnNames[i] + " = ?");
                        }

                        sbCmd.Append(" AND (" + _columnNames.PropertyNameUpperCase + " is null OR " +
                                     _columnNames.PropertyNameUpperCase + " = ?)");

                        var SQLString = sbCmd.ToString();

                        // The parameter types are ident's own parameter info plus a string of
                        // length 64 for the trailing placeholder.
                        _updateUpperCasePropertyNameQuery = new CompiledOperation(SQLString,
                            ident.ToParameterInfo()
                                .Cast<ParameterInfo>()
                                .Concat(new ParameterInfo(DataType.String, 64)
                                    .AsEnumerable()));
                    }
                }
            }

            var rowIdent = ident.ToArray();
            var prms = new object[rowIdent.Length + 1];
            Array.Copy(rowIdent, prms, rowIdent.Length);
            // The final parameter, string.Empty, is bound to the upper-case column comparison
            // placed after the scope values.
            prms[rowIdent.Length] = string.Empty;

            // Runs through ExecuteScalar on every call, and the return value is ignored.
            NewDataOperation(_dataSourceName)
                .ExecuteScalar(_updateUpperCasePropertyNameQuery, prms);
        }

        /// <summary>
        /// Returns the first set, in enumeration order, that either carries BelviZaEmptyTime.Value
        /// or is complete; it returns an empty sequence when none qualifies.
        /// </summary>
        private IEnumerable<Tdataobject> getFirstCompletePropertyValueRows(IEnumerable<Tdataobject[]> propertyValueList)
        {
            Guard.VerifyArgumentNotNull(propertyValueList, "propertyValueList");

            foreach (var rows in propertyValueList)
            {
                // Empty groups are skipped.
                if (rows.Length == 0)
                    continue;

                // 1. Delete prop value set.  In this case, we has no values with an elementLocation 
                // Therefore, this is our delete prop
                var timestamp = _dataObjectAccessor.GetTimestamp(rows.First());
                // A set stamped with BelviZaEmptyTime.Value is returned without the completeness
                // check.
                if (timestamp == BelviZaEmptyTime.Value)
                {
                    return rows;
                }

                // 2. Ensure all elementLocations contain all of their sequences
                var elementGroups = rows.GroupBy(o => _dataObjectAccessor.GetElementLocation(o))
                    .ToDictionary(o => o.Key, o => o.ToArray());
                // delta stays true only if every element location group holds maxSequenceNumber +
                // 1 rows; a max sequence number of 2 needs exactly 3 rows at that location.
                var delta = true;
                foreach (var eGroup in elementGroups.Values)
                {
                    // The max sequence number is read from the group's first row, so all rows at
                    // one location are taken to agree on it.
                    var maxSequenceNumber = _dataObjectAccessor.GetMaxSequenceNumber(eGroup.First());
                    if (eGroup.Length != maxSequenceNumber + 1)
                    {
                        delta = false;
                        break;
                    }
                }

                if (delta)
                {
                    return rows;
                }
            }

            // Reached when every set is incomplete, and callers treat that as the property being
            // absent.
            return Enumerable.Empty<Tdataobject>();
        }

        #endregion
    }
}
