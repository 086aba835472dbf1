using Meldanix.Data.DataProvider.QueryBuilder;
using Meldanix.Data.Query.Expressions;
using System;
using Meldanix.Data.Query.Functions;

namespace Meldanix.Data.Oracle.QueryBuilder
{
    /// <summary>
    /// This represents a mapping between query types for Oracle implementations
    /// and query types supported by database parameters.
    /// </summary>
    class OracleParameterVisitorAdapter
    {
        /// <summary>
        /// The converter is shared by every visitor this adapter creates, so all four overloads map
        /// data types the same way.
        /// </summary>
        private readonly DataTypeConverter _converter;
        //============================================================
        /// <summary>
        /// Initializes the adapter with a DataTypeConverter
        /// </summary>
        /// <param name="converter"></param>
        internal OracleParameterVisitorAdapter(DataTypeConverter converter)
        {
            _converter = converter;
        }

        //============================================================
        /// <summary>
        /// Retrieves a database parameter from a database column column.
        /// </summary>
        /// <param name="column">The column.</param>
        /// <returns>The database parameter.</returns>
        internal OracleParameterInfo GetSqlDatabaseParameter(IWhereColumn column)
        {
            // A new visitor is created per call because the visitor keeps its result in a
            // property; a shared one could hand back the previous column's parameter if Accept set
            // nothing.
            var visitor = new OracleParameterVisitor(_converter);
            column.Accept(visitor);
            // Stays null when the column's Accept reaches no Visit overload that assigns a
            // parameter.
            return visitor.OracleDatabaseParameter;
        }
        //============================================================
        /// <summary>
        /// Retrieves a database parameter from a database column column.
        /// </summary>
        /// <param name="column">The column.</param>
        /// <returns>The database parameter.</returns>
        internal OracleParameterInfo GetSqlDatabaseParameter(IJoinColumn column)
        {
            // Same pattern as the where-column overload: one visitor per call, so results never
            // leak between calls.
            var visitor = new OracleParameterVisitor(_converter);
            column.Accept(visitor);
            return visitor.OracleDatabaseParameter;
        }
        //============================================================
        /// <summary>
        /// Retrieves a database parameter from a database column column.
        /// </summary>
        /// <param name="column">The column.</param>
        /// <returns>The database parameter.</returns>
        internal OracleParameterInfo GetSqlDatabaseParameter(IDatabaseColumn column)
        {
            // Same pattern as the where-column overload: one visitor per call, so results never
            // leak between calls.
            var visitor = new OracleParameterVisitor(_converter);
            column.Accept(visitor);
            return visitor.OracleDatabaseParameter;
        }

        //============================================================
        /// <summary>
        /// Retrieves a database parameter from a database column column.
        /// </summary>
        /// <param name="column">The column.</param>
        /// <returns>The database parameter.</returns>
        internal OracleParameterInfo GetSqlDatabaseParameter(IHavingColumn column)
        {
            // Having columns may be aggregate functions; those reach the function overloads below,
            // which forward to their backing column.
            var visitor = new OracleParameterVisitor(_converter);
            column.Accept(visitor);
            return visitor.OracleDatabaseParameter;
        }

        //============================================================
        /// <summary>
        /// Determines the type of parameter that corresponds
        /// to a given where column.
        /// </summary>
        class OracleParameterVisitor : IWhereColumnVisitor, IJoinColumnVisitor
                                    , IDatabaseColumnVisitor, IWhereSqlExpressionVisitor
                                    , IJoinSqlExpressionVisitor
                                    , IHavingColumnVisitor, ISqlFunctionVisitor
        {
            /// <summary>
            /// Every column visit passes its own DataType through this converter, so the Oracle
            /// type depends only on the converter given to the adapter.
            /// </summary>
            private DataTypeConverter _dataTypeConverter;
            //============================================================
            /// <summary>
            /// Initializes the OracleParameterVisitorAdapter.OracleParameterVisitor
            /// </summary>
            /// <param name="dataTypeConverter"></param>
            internal OracleParameterVisitor(DataTypeConverter dataTypeConverter)
            {
                _dataTypeConverter = dataTypeConverter;
            }

            //============================================================
            internal OracleParameterInfo OracleDatabaseParameter { get; private set; }
            //============================================================
            /// <summary>
            /// Indicates whether a parameter contains a literal value for a
            /// SQL Query built using a query builder (as opposed to a parameter
            /// containing data to be saved into a database column.)
            /// </summary>
            internal bool IsLiteral { get; private set; }
            //============================================================
            /// <summary>
            /// Sets the database parameter to be a parmeter of type OracleDataType.CHAR
            /// </summary>
            /// <param name="column"></param>
            public void Visit(CharColumn column)
            {
                // Only CHAR and CAST carry a length; every other column type below passes 0.
                this.OracleDatabaseParameter = new OracleParameterInfo(_dataTypeConverter.Convert(column.DataType), column.CharLength);
            }
            //============================================================
            /// <summary>
            /// Sets the database parameter to be a parmeter of type OracleDataType.INTEGER
            /// </summary>
            /// <param name="column"></param>
            public void Visit(IntegerColumn column)
            {
                // Length 0 is passed for every type without a fixed character length, such as
                // numbers, dates and VARCHAR.
                this.OracleDatabaseParameter = new OracleParameterInfo(_dataTypeConverter.Convert(column.DataType), 0);
            }
            //============================================================
            /// <summary>
            /// Sets the database parameter to be a parmeter of type OracleDataType.VARCHAR
            /// </summary>
            /// <param name="column"></param>
            public void Visit(VarcharColumn column)
            {
                this.OracleDatabaseParameter = new OracleParameterInfo(_dataTypeConverter.Convert(column.DataType), 0);
            }
            //============================================================
            /// <summary>
            /// Sets the database parameter to be a parmeter of type OracleDataType.DECIMAL
            /// </summary>
            /// <param name="column"></param>
            public void Visit(DecimalColumn column)
            {
                this.OracleDatabaseParameter = new OracleParameterInfo(_dataTypeConverter.Convert(column.DataType), 0);
            }
            //============================================================
            /// <summary>
            /// Sets the database parameter to be a parmeter of type OracleDataType.DATETIME
            /// </summary>
            /// <param name="column"></param>
            public void Visit(DateTimeColumn column)
            {
                this.OracleDatabaseParameter = new OracleParameterInfo(_dataTypeConverter.Convert(column.DataType), 0);
            }
            /// <summary>
            /// Sets the database parameter to be a parmeter of type OracleDataType.DATETIME
            /// </summary>
            /// <param name="column"></param>
            public void Visit(DateTimeOffsetColumn column)
            {
                this.OracleDatabaseParameter = new OracleParameterInfo(_dataTypeConverter.Convert(column.DataType), 0);
            }
            //============================================================
            /// <summary>
            /// Sets the database parameter to be a parmeter of type OracleDataType.CURRENCY
            /// </summary>
            /// <param name="column"></param>
            public void Visit(CurrencyColumn column)
            {
                this.OracleDatabaseParameter = new OracleParameterInfo(_dataTypeConverter.Convert(column.DataType), 0);
            }
            //============================================================
            /// <summary>
            /// Sets the database parameter to be a parmeter of type OracleDataType.FLOAT
            /// </summary>
            /// <param name="column"></param>
            public void Visit(FloatColumn column)
            {
                this.OracleDatabaseParameter = new OracleParameterInfo(_dataTypeConverter.Convert(column.DataType), 0);
            }
            //============================================================
            /// <summary>
            /// Sets the database parameter to be a parmeter of type OracleDataType.DATE
            /// </summary>
            /// <param name="column"></param>
            public void Visit(DateColumn column)
            {
                this.OracleDatabaseParameter = new OracleParameterInfo(_dataTypeConverter.Convert(column.DataType), 0);
            }
            //============================================================
            /// <summary>
            /// Sets the database parameter to be a parmeter of type OracleDataType.NUMERIC
            /// </summary>
            /// <param name="column"></param>
            public void Visit(NumericColumn column)
            {
                this.OracleDatabaseParameter = new OracleParameterInfo(_dataTypeConverter.Convert(column.DataType), 0);
            }

            //====================================================================================
            public void Visit(IWhereSqlExpression expression)
            {
                // Double dispatch: the expression calls back the overload for its concrete column
                // type, which sets the parameter.
                expression.Accept(this);
            }
            //====================================================================================
            public void Visit(IDatabaseColumn column)
            {
                // Forwards to the concrete column's Accept so the typed overload above runs; the
                // interface overload itself sets nothing.
                column.Accept(this);
            }
            //====================================================================================
            public void Visit(CastFunction function)
            {
                // A CAST takes the parameter type and length from the cast target, not from the
                // column being cast.
                OracleDatabaseParameter = new OracleParameterInfo(_dataTypeConverter.Convert(function.DataType), function.ColumnLength);
            }
            //====================================================================================
            public void Visit(ISqlFunction function)
            {
                // Double dispatch to the concrete function overload, as with columns.
                function.Accept(this);
            }
            //====================================================================================
            public void Visit(CountFunction function)
            {
                // COUNT always yields a number whatever it counts, so its parameter is Decimal
                // with no length.
                OracleDatabaseParameter = new OracleParameterInfo(OracleDataType.Decimal, 0);
            }
            //====================================================================================
            public void Visit(MinFunction function)
            {
                // MIN, MAX and SUM take their parameter type from the column they aggregate.
                Visit(function.BackingColumn);
            }
            //====================================================================================
            public void Visit(MaxFunction function)
            {
                Visit(function.BackingColumn);
            }
            //====================================================================================
            public void Visit(SumFunction function)
            {
                Visit(function.BackingColumn);
            }
            //====================================================================================
            public void Visit(IJoinSqlExpression expression)
            {
                expression.Accept(this);
            }
        }
    }
}
