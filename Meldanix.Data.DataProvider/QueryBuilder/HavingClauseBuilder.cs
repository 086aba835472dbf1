/*
 * Collects HAVING conditions and AND/OR connectors as deferred factories that each take a
 * TableMap, so columns are resolved to their aliased form only when Build runs against a
 * particular map. Build invokes the factories in insertion order, so connectors must be added
 * between conditions in the order they should appear. A copy made by CopyWithConstantValues
 * carries a queue of values, which Build uses to replace conditions that accept dynamic
 * parameters.
 */
using System;
using System.Collections.Generic;

namespace Meldanix.Data.DataProvider.QueryBuilder
{
    internal class HavingClauseBuilder
    {
        /// <summary>
        /// Shared by reference with any copy made through CopyWithConstantValues, so conditions
        /// added to either builder after copying appear in both.
        /// </summary>
        private readonly List<Func<TableMap, IHavingItem>> _havingItems;
        /// <summary>
        /// Null unless set by CopyWithConstantValues; a null or empty queue turns substitution off
        /// for the whole Build.
        /// </summary>
        private Queue<object> _dynamicParameters;
        public HavingClauseBuilder()
        {
            _havingItems = new List<Func<TableMap, IHavingItem>>();
        }

        /// <summary>
        /// The value is captured now, but the column is only resolved when Build supplies a
        /// TableMap.
        /// </summary>
        internal void AddEqualsValueCondition(DatabaseColumn column, object value)
        {
            _havingItems.Add(t => new HavingColumnEqualsValueCondition(getColumn(t, column), value));
        }

        internal void AddNotEqualsValueCondition(DatabaseColumn column, object value)
        {
            _havingItems.Add(t => new HavingColumnNotEqualsValueCondition(getColumn(t, column), value));
        }

        internal void AddGreaterThanValueCondition(DatabaseColumn column, object value)
        {
            _havingItems.Add(t => new HavingColumnGreaterThanValueCondition(getColumn(t, column), value));
        }

        internal void AddGreaterThanEqualValueCondition(DatabaseColumn column, object value)
        {
            _havingItems.Add(t => new HavingColumnGreaterThanEqualsValueCondition(getColumn(t, column), value));
        }

        internal void AddLessThanValueCondition(DatabaseColumn column, object value)
        {
            _havingItems.Add(t => new HavingColumnLessThanValueCondition(getColumn(t, column), value));
        }

        internal void AddLessThanEqualValueCondition(DatabaseColumn column, object value)
        {
            _havingItems.Add(t => new HavingColumnLessThanEqualsValueCondition(getColumn(t, column), value));
        }

        internal void AddEqualsCondition(DatabaseColumn column)
        {
            _havingItems.Add(t => new HavingColumnEqualsCondition(getColumn(t, column)));
        }

        internal void AddNotEqualsCondition(DatabaseColumn column)
        {
            _havingItems.Add(t => new HavingColumnNotEqualsCondition(getColumn(t, column)));
        }

        internal void AddGreaterThanCondition(DatabaseColumn column)
        {
            _havingItems.Add(t => new HavingColumnGreaterThanCondition(getColumn(t, column)));
        }

        internal void AddGreaterThanEqualCondition(DatabaseColumn column)
        {
            _havingItems.Add(t => new HavingColumnGreaterThanEqualsCondition(getColumn(t, column)));
        }

        internal void AddLessThanCondition(DatabaseColumn column)
        {
            _havingItems.Add(t => new HavingColumnLessThanCondition(getColumn(t, column)));
        }

        internal void AddLessThanEqualCondition(DatabaseColumn column)
        {
            _havingItems.Add(t => new HavingColumnLessThanEqualsCondition(getColumn(t, column)));
        }

        /// <summary>
        /// Looks up the aliased form of the column in the given TableMap and casts it to
        /// IHavingColumn through Guard, labelled "Having Column".
        /// </summary>
        private static IHavingColumn getColumn(TableMap tableMap, DatabaseColumn column)
        {
            return Guard.CastDatabaseColumnTo<IHavingColumn>(tableMap.GetAliasedDatabaseColumn(column), "Having Column");
        }

        internal void AddAndConnector()
        {
            // Connectors ignore the map and reuse one shared instance.
            _havingItems.Add(t => HavingAndConnector.Instance);
        }

        internal void AddOrConnector()
        {
            _havingItems.Add(t => HavingOrConnector.Instance);
        }

        internal IEnumerable<IHavingItem> Build(TableMap tableMap)
        {
            var result = new List<IHavingItem>();
            bool useDynamicParams = _dynamicParameters != null && _dynamicParameters.Count > 0;
            foreach (var item in _havingItems)
            {
                IHavingItem itemToUse = item.Invoke(tableMap);
                // Only items implementing IDynamicHavingParameterCondition are replaced; any other
                // item is added exactly as its factory built it.
                if (useDynamicParams && itemToUse is IDynamicHavingParameterCondition dynamicItem)
                {
                    itemToUse = dynamicItem.CopyWithConstantValue(_dynamicParameters);
                    // The count is checked again after each copy, so once the queue has run dry
                    // every later dynamic item is added as built; for example, if two copies empty
                    // the queue, a third dynamic item stays unchanged.
                    if (_dynamicParameters.Count == 0)
                    {
                        // turn off once we've hit empty
                        useDynamicParams = false;
                    }
                }
                result.Add(itemToUse);
            }
            return result;
        }

        internal HavingClauseBuilder CopyWithConstantValues(Queue<object> dynamicParameters)
        {
            // MemberwiseClone is a shallow copy: the clone shares _havingItems with this builder
            // and differs only in the queue. That queue is stored as given rather than copied, so
            // any change Build makes to it is visible to the caller.
            var retVal = (HavingClauseBuilder)MemberwiseClone();
            retVal._dynamicParameters = dynamicParameters;
            return retVal;
        }
    }
}
