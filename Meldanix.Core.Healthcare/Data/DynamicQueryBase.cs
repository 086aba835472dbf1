using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare.QueryFields;
using Meldanix.Data;
using Meldanix.Data.DynamicQuery;
using System;
using System.Collections.Generic;
using System.Linq;
using AggregateDataObject = Meldanix.Data.StaticQuery.AggregateDataObject;

namespace Meldanix.Core.Healthcare.Data
{
    /// <summary>
    /// Provides the core functionality for interacting with the dynamic query system, which is used for the framework's out-of-the-box patient searching functionality.
    /// </summary>
    public abstract class DynamicQueryBase<TDateRangeQueryFieldValue> where TDateRangeQueryFieldValue : DateRangeQueryFieldValue, new()
    {
        /// <summary>
        /// The context is kept only to run the compiled query; clauses build up in the fields below
        /// until Execute or ExecuteList.
        /// </summary>
        private readonly DatabaseContext _databaseContext;
        protected DynamicQuery _dynamicQuery = new DynamicQuery();
        /// <summary>
        /// Value constraints grouped by metadata type; each group is later wrapped in parentheses
        /// and joined with OR inside the group.
        /// </summary>
        protected Dictionary<ChartMetaDataType, List<Where>> _whereClauses = new Dictionary<ChartMetaDataType, List<Where>>();

        /// <summary>
        /// Initializes a new instance of the<seealso cref="DynamicQueryBase{TDateRangeQueryFieldValue}"/> class with the specified parameters.
        /// </summary>
        /// <param name="dbContext">The database context.</param>
        public DynamicQueryBase(DatabaseContext dbContext)
        {
            _databaseContext = dbContext;
        }

        /// <summary>
        /// Adds an alpha numeric WHERE constraint to the query.
        /// </summary>
        /// <param name="searchFields">The search fields.</param>
        /// <param name="metaDataType">Type of the meta data.</param>
        /// <param name="columnName">The column name that the constraint will be applied to.</param>
        public abstract void AddAlphaNumericConstraint<T>(IEnumerable<QueryFieldBase> searchFields, ChartMetaDataType metaDataType, DatabaseColumn columnName) where T : DataObject, new();

        /// <summary>
        /// Adds a currency value constraint to the query (IE IN Clause).
        /// </summary>
        /// <param name="values">The values.</param>
        /// <param name="metaDataType">Type of the meta data.</param>
        /// <param name="columnName">The column name that the constraint will be applied to.</param>
        public void AddCurrencyConstraint<T>(IEnumerable<decimal> values, ChartMetaDataType metaDataType, DatabaseColumn columnName) where T : DataObject, new()
        {
            // No values means no constraint at all, rather than an empty group that could match
            // nothing.
            if (!values.HasItems())
            {
                return;
            }

            var whereClauses = new List<Where>();

            // If these values are going to be rolled into a list of or statements, then we need to do so here.
            foreach (var value in values)
            {
                whereClauses.Add(Where
                    .Column(columnName)
                    .Equals.ConstantValue(value)
                    .End);
            }

            // Repeated calls for the same metadata type add to the same OR group instead of making
            // a new AND group.
            _whereClauses.AddRange(metaDataType, whereClauses);
        }

        /// <summary>
        /// Adds a date range constraint to the query.
        /// </summary>
        /// <param name="queryFields">The query fields.</param>
        /// <param name="metaDataType">Type of the meta data.</param>
        /// <param name="columnName">The column name that the constraint will be applied to.</param>
        public virtual void AddDateRangeConstraint<T>(IEnumerable<QueryFieldBase> queryFields, ChartMetaDataType metaDataType, DatabaseColumn columnName) where T : DataObject, new()
        {
            var dateRangeFields = queryFields.GetFields<DateRangeQueryField<TDateRangeQueryFieldValue>>(metaDataType);
            if (!dateRangeFields.HasItems())
            {
                return;
            }

            // All date ranges for this type go in one parenthesised group: the first joins the
            // outer query with AND, the rest with OR.
            _dynamicQuery.AddWhereLeftParenthesis();
            var firstIteration = true;
            foreach (var dateRangeField in dateRangeFields)
            {
                var connector = firstIteration ? Connector.And : Connector.Or;

                if (dateRangeField.Value.FromDate != null && dateRangeField.Value.ToDate != null)
                {
                    // A range with both ends becomes its own scope, from <= column <= to, so the
                    // inner AND stays inside that alternative.
                    _dynamicQuery.Add(Where
                            .BeginScope
                            .Column(columnName)
                            .GreaterThanEquals
                            .ConstantValue(dateRangeField.Value.FromDate.Value)
                            .End,
                        connector
                    );

                    _dynamicQuery.Add(Where
                            .Column(columnName)
                            .LessThanEquals
                            .ConstantValue(dateRangeField.Value.ToDate.Value)
                            .EndScope
                            .End,
                        Connector.And
                    );
                }
                else if (dateRangeField.Value.FromDate != null)
                {
                    // inclusive range
                    _dynamicQuery.Add(Where
                            .Column(columnName)
                            .GreaterThanEquals
                            .ConstantValue(dateRangeField.Value.FromDate.Value)
                            .End,
                        connector
                    );
                }
                else if (dateRangeField.Value.ToDate != null)
                {
                    // inclusive
                    _dynamicQuery.Add(Where
                            .Column(columnName)
                            .LessThanEquals
                            .ConstantValue(dateRangeField.Value.ToDate.Value)
                            .End,
                        connector
                    );
                }

                // A field with neither date adds no clause, so the next one can still be first and
                // take the AND connector.
                firstIteration = false;
            }

            _dynamicQuery.AddWhereRightParenthesis();
            // Rows holding the empty-time marker are always left out, even when every range above
            // is open-ended.
            _dynamicQuery.Add(Where
                .Column(columnName)
                .NotEquals
                .ConstantValue(BelviZaEmptyTime.Value)
                .End,
                Connector.And);
        }

        /// <summary>
        /// Adds a MaxRow count clause to the query.
        /// </summary>
        /// <param name="maxRowCount">The max row count.</param>
        public void AddMaxRowCountWhereClause(long maxRowCount)
        {
            // Zero or a negative count means no row limit. The cast to int assumes the count fits.
            if (maxRowCount > 0)
            {
                var where = Where.MAXROWCOUNT((int)maxRowCount).End;
                _dynamicQuery.Add(where);
            }
        }

        /// <summary>
        /// Adds the specified join.
        /// </summary>
        /// <param name="join">The join.</param>
        public void Add(IDynamicJoin join)
        {
            _dynamicQuery.Add(join);
        }

        /// <summary>
        /// Adds the specified order by clause.
        /// </summary>
        /// <param name="orderBy">The order by clause.</param>
        public void Add(Order orderBy)
        {
            _dynamicQuery.Add(orderBy);
        }

        /// <summary>
        /// Adds the specified select clause to the query.
        /// </summary>
        /// <param name="selectClause">The select clause.</param>
        public void Add(Select selectClause)
        {
            _dynamicQuery.Add(selectClause);
        }

        /// <summary>
        /// Adds the specified where clause to the query.
        /// </summary>
        /// <param name="whereClause">The where clause.</param>
        public void Add(Where whereClause)
        {
            _dynamicQuery.Add(whereClause);
        }

        /// <summary>
        /// Adds the specified where clause to the query using the specified connector.
        /// </summary>
        /// <param name="whereClause">The where clause.</param>
        /// <param name="connector">The connector.</param>
        public void Add(Where whereClause, Connector connector)
        {
            _dynamicQuery.Add(whereClause, connector);
        }

        /// <summary>
        /// Executes the dynamic query and retrieves the results
        /// </summary>
        /// <returns>The results of the dynamic query.</returns>
        public AggregateDataObject Execute()
        {
            // Only a single result or none is expected; more than one result throws from
            // SingleOrDefault.
            return _databaseContext.Execute(_dynamicQuery.Add(_whereClauses).Compile()).SingleOrDefault();
        }

        /// <summary>
        /// Executes the dynamic query and retrieves the results
        /// </summary>
        /// <returns>The results of the dynamic query.</returns>
        public IEnumerable<AggregateDataObject> ExecuteList()
        {
            // The grouped value clauses are appended here, so calling Execute more than once
            // appends them again.
            return _databaseContext.Execute(_dynamicQuery.Add(_whereClauses).Compile());
        }
    }

    public static class DynamicQueryExtensionMethods
    {
        /// <summary>
        /// Emits each metadata group as ( a OR b OR ... ), with the group joined to the query by
        /// AND.
        /// </summary>
        internal static DynamicQuery Add(this DynamicQuery dynamicQuery, Dictionary<ChartMetaDataType, List<Where>> whereClauses)
        {
            foreach (var whereClause in whereClauses)
            {
                dynamicQuery.AddWhereLeftParenthesis();
                var firstIteration = true;
                foreach (var whereClauseValue in whereClause.Value)
                {
                    var connector = firstIteration ? Connector.And : Connector.Or;
                    dynamicQuery.Add(whereClauseValue, connector);
                    firstIteration = false;
                }

                dynamicQuery.AddWhereRightParenthesis();
            }

            return dynamicQuery;
        }
    }
}
