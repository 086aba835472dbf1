using System;
using System.Linq;
using Meldanix.Data.DataProvider.QueryBuilder;

namespace Meldanix.Data.Oracle.QueryBuilder
{
    /// <summary>
    /// Visitor that can interpret and append an Condition to a QueryBuilder
    /// </summary>
    internal sealed class OracleWhereConditionVisitor : IWhereConditionVisitor
    {
        private readonly QueryNodeBuilder _builder;
        private readonly OracleWhereColumnVisitor _whereColumnVisitor;
        private readonly OracleParameterVisitorAdapter _parameterVisitorAdapter;
        private readonly DataTypeConverter _dataTypeConverter;

        internal OracleWhereConditionVisitor(QueryNodeBuilder builder,
                                             OracleWhereColumnVisitor whereColumnVisitor,
                                             OracleParameterVisitorAdapter parameterVisitorAdapter,
                                             DataTypeConverter dataTypeConverter)
        {
            _builder = builder;
            _whereColumnVisitor = whereColumnVisitor;
            _parameterVisitorAdapter = parameterVisitorAdapter;
            _dataTypeConverter = dataTypeConverter;
        }

        /// <summary>
        /// Visit a column exists condition
        /// </summary>
        /// <param name="condition">The ExistsCondition to visit</param>
        public void Visit(ExistsCondition condition)
        {
            // The subquery shares this builder, so its nodes and parameters are appended in place
            // rather than in a separate query.
            var subQuery = new OracleSelectQueryBuilder(_builder, _dataTypeConverter);

            condition.BuildSubQuery(subQuery);
            VisitExistsQuery(subQuery);
        }

        internal void VisitExistsQuery(OracleSelectQueryBuilder query)
        {
            _builder.Append("EXISTS (");
            // The subquery's nodes are written between the opening text and the closing
            // parenthesis, so this call must stay between the two appends.
            query.PopulateQueryNodes();
            _builder.Append(')');
        }

        /// <summary>
        /// Visit a column not exists condition
        /// </summary>
        /// <param name="condition">The NotExistsCondition to visit</param>
        public void Visit(NotExistsCondition condition)
        {
            var subQuery = new OracleSelectQueryBuilder(_builder, _dataTypeConverter);

            condition.BuildSubQuery(subQuery);
            VisitNotExistsQuery(subQuery);
        }

        internal void VisitNotExistsQuery(OracleSelectQueryBuilder query)
        {
            _builder.Append("NOT EXISTS (");
            query.PopulateQueryNodes();
            _builder.Append(')');
        }

        /// <summary>
        /// Visit a column in query condition
        /// </summary>
        /// <param name="condition">The ColumnInQueryCondition to visit</param>
        public void Visit(ColumnInQueryCondition condition)
        {
            var subQuery = new OracleSelectQueryBuilder(_builder, _dataTypeConverter);

            condition.BuildSubQuery(subQuery);
            VisitInQuery(condition.Column, subQuery);
        }

        internal void VisitInQuery(IWhereColumn column, OracleSelectQueryBuilder query)
        {
            // The column must be written before " IN (", since each append goes to the end of the
            // shared builder.
            column.Accept(_whereColumnVisitor);
            _builder.Append(" IN (");
            query.PopulateQueryNodes();
            _builder.Append(')');
        }

        /// <summary>
        /// Visit a column not in query condition
        /// </summary>
        /// <param name="condition">The ColumnNotInQueryCondition to visit</param>
        public void Visit(ColumnNotInQueryCondition condition)
        {
            var subQuery = new OracleSelectQueryBuilder(_builder, _dataTypeConverter);

            condition.BuildSubQuery(subQuery);
            VisitNotInQuery(condition.Column, subQuery);
        }

        internal void VisitNotInQuery(IWhereColumn column, OracleSelectQueryBuilder query)
        {
            column.Accept(_whereColumnVisitor);
            _builder.Append(" NOT IN (");
            query.PopulateQueryNodes();
            _builder.Append(')');
        }

        /// <summary>
        /// Visit a column not in condition
        /// </summary>
        /// <param name="condition">The ColumnNotInCondition to visit</param>
        public void Visit(ColumnNotInCondition condition)
        {
            // set the column to interpret
            condition.Column.Accept(_whereColumnVisitor);

            // append not in
            _builder.Append(" NOT IN ");

            // No values are passed, so the list is built from values supplied later; the column
            // still sets the parameter type and length.
            addInClauseParameters(condition.Column);
        }

        /// <summary>
        /// Visit a column in values condition
        /// </summary>
        /// <param name="condition">The ColumnInValuesCondition to visit</param>
        public void Visit(ColumnInValuesCondition condition)
        {
            // set the column to interpret
            condition.Column.Accept(_whereColumnVisitor);

            // append in
            _builder.Append(" IN ");

            // The explicit values are bound with the column's data type and length, not with types
            // inferred from each value.
            addInClauseParameters(condition.Column, condition.Values);
        }

        /// <summary>
        /// Visit a column in condition
        /// </summary>
        /// <param name="condition">The ColumnInCondition to visit</param>
        public void Visit(ColumnInCondition condition)
        {
            // set the column to interpret
            condition.Column.Accept(_whereColumnVisitor);

            _builder.Append(" IN ");

            addInClauseParameters(condition.Column);
        }

        /// <summary>
        /// Visit a column not in values condition
        /// </summary>
        /// <param name="condition">The ColumnNotInValuesCondition to visit</param>
        public void Visit(ColumnNotInValuesCondition condition)
        {
            // set the column to interpret
            condition.Column.Accept(_whereColumnVisitor);

            // append not in
            _builder.Append(" NOT IN ");
            addInClauseParameters(condition.Column, condition.Values);
        }

        /// <summary>
        /// A null list means the values arrive later; otherwise the given list is bound with the
        /// column's parameter type.
        /// </summary>
        private void addInClauseParameters(IWhereColumn column, InClauseList list = null)
        {
            OracleParameterInfo parameterInfo = _parameterVisitorAdapter.GetSqlDatabaseParameter(column);
            _builder.AddInClauseParameters(parameterInfo.DataType, parameterInfo.Length, list);
        }

        /// <summary>
        /// Visit a column like value condition
        /// </summary>
        /// <param name="condition">The ColumnLikeValueCondition to visit</param>
        public void Visit(ColumnLikeValueCondition condition)
        {
            // The parameter info is read from the column before either branch, because both the
            // column text and the LIKE parameter depend on its data type.
            OracleParameterInfo parameterInfo = _parameterVisitorAdapter.GetSqlDatabaseParameter(condition.Column);
            // The case-insensitive path writes the column through its own visitor and does not go
            // through AppendLikeClauseColumn.
            if (condition.IsCaseInsensitive)
            {
                var caseInsensitiveVisitor = new OracleCaseInsensitiveWhereColumnVisitor(new OracleConditionCaseInsensitiveDatabaseColumnVisitor(_builder));
                // Uppercase our DB column
                condition.Column.Accept(caseInsensitiveVisitor);
            }
            else
            {
                // append the column
                _builder.AppendLikeClauseColumn(_whereColumnVisitor, condition.Column, parameterInfo.DataType, condition.Value);
            }

            // append the like
            _builder.Append(" LIKE ");

            // The same case flag is passed on so that the pattern is uppercased only when the
            // column side was uppercased too.
            addLikeClauseParameter(condition.IsCaseInsensitive, parameterInfo, condition.Value);
        }

        /// <summary>
        /// Visit a column like condition
        /// </summary>
        /// <param name="condition">The ColumnLikeCondition to visit</param>
        public void Visit(ColumnLikeCondition condition)
        {
            // No value is given here, so the pattern is bound later from the values passed in.
            OracleParameterInfo parameterInfo = _parameterVisitorAdapter.GetSqlDatabaseParameter(condition.Column);

            if (condition.IsCaseInsensitive)
            {
                var caseInsensitiveVisitor = new OracleCaseInsensitiveWhereColumnVisitor(new OracleConditionCaseInsensitiveDatabaseColumnVisitor(_builder));
                // Uppercase our DB column
                condition.Column.Accept(caseInsensitiveVisitor);
            }
            else
            {
                // append the column
                _builder.AppendLikeClauseColumn(_whereColumnVisitor, condition.Column, parameterInfo.DataType);
            }

            _builder.Append(" LIKE ");

            // With no value, a case-insensitive Char or NChar pattern builds its like node with a
            // null string.
            addLikeClauseParameter(condition.IsCaseInsensitive, parameterInfo);
        }

        /// <summary>
        /// Visit a column not like value condition
        /// </summary>
        /// <param name="condition">The ColumnNotLikeValueCondition to visit</param>
        public void Visit(ColumnNotLikeValueCondition condition)
        {
            OracleParameterInfo parameterInfo = _parameterVisitorAdapter.GetSqlDatabaseParameter(condition.Column);

            if (condition.IsCaseInsensitive)
            {
                var caseInsensitiveVisitor = new OracleCaseInsensitiveWhereColumnVisitor(new OracleConditionCaseInsensitiveDatabaseColumnVisitor(_builder));
                // Uppercase our DB column
                condition.Column.Accept(caseInsensitiveVisitor);
            }
            else
            {
                // append the column
                _builder.AppendLikeClauseColumn(_whereColumnVisitor, condition.Column, parameterInfo.DataType, condition.Value);
            }

            // append the not like
            _builder.Append(" NOT LIKE ");

            addLikeClauseParameter(condition.IsCaseInsensitive, parameterInfo, condition.Value);
        }

        /// <summary>
        /// Visit a column not like condition
        /// </summary>
        /// <param name="condition">The ColumnNotLikeCondition to visit</param>
        public void Visit(ColumnNotLikeCondition condition)
        {
            OracleParameterInfo parameterInfo = _parameterVisitorAdapter.GetSqlDatabaseParameter(condition.Column);

            if (condition.IsCaseInsensitive)
            {
                var caseInsensitiveVisitor = new OracleCaseInsensitiveWhereColumnVisitor(new OracleConditionCaseInsensitiveDatabaseColumnVisitor(_builder));
                // Uppercase our DB column
                condition.Column.Accept(caseInsensitiveVisitor);
            }
            else
            {
                // append the column
                _builder.AppendLikeClauseColumn(_whereColumnVisitor, condition.Column, parameterInfo.DataType);
            }

            // append the not like
            _builder.Append(" NOT LIKE ");

            addLikeClauseParameter(condition.IsCaseInsensitive, parameterInfo);
        }
        private void addLikeClauseParameter(bool isCaseInsensitive, OracleParameterInfo parameter, object value = null)
        {
            // Only Char and NChar parameters are wrapped in NLS_UPPER; other types are bound as
            // they are, even when the match is case-insensitive.
            if (isCaseInsensitive && (parameter.DataType == OracleDataType.Char || parameter.DataType == OracleDataType.NChar))
            {
                _builder.Append("NLS_UPPER(");

                // The cast means a non-string value throws here; a null value passes through as a
                // null string.
                var likeClauseQueryNode = new LikeClauseQueryNode(parameter.DataType, ((string)value));
                _builder.Nodes.Add(likeClauseQueryNode);
                _builder.Append(')');
                // The escape node refers to the same like node and is placed after the closing
                // parenthesis, so it appears after NLS_UPPER(...) in the SQL.
                _builder.Nodes.Add(new EscapeClauseQueryNode(likeClauseQueryNode));
            }
            else
            {
                // This path covers case-sensitive matches and non-character types.
                _builder.AddLikeClauseParameter(parameter.DataType, value);
            }
        }

        /// <summary>
        /// Visit a has flag set condition
        /// </summary>
        /// <param name="condition">The HasFlagSetCondition to visit</param>
        public void Visit(HasFlagSetCondition condition)
        {
            // BITAND must open before the column is written, because the column is appended to the
            // shared builder.
            _builder.Append("BITAND(");
            // set the column to interpret
            condition.Column.Accept(_whereColumnVisitor);
            // The parameter is typed from the column, so the mask gets the column's type and
            // length.
            OracleParameterInfo parameterInfo = _parameterVisitorAdapter.GetSqlDatabaseParameter(condition.Column);

            // A nonzero BITAND result means at least one bit of the mask is set in the column. For
            // example, a value of 6 with a mask of 4 gives 4, which passes.
            _builder.Append(", ").AddParameter(parameterInfo.DataType, parameterInfo.Length, _dataTypeConverter).Append(") <> 0");
        }

        /// <summary>
        /// Visit a flag not set condition
        /// </summary>
        /// <param name="condition">The FlagNotSetCondition to visit</param>
        public void Visit(FlagNotSetCondition condition)
        {
            _builder.Append("BITAND(");
            condition.Column.Accept(_whereColumnVisitor);
            OracleParameterInfo parameterInfo = _parameterVisitorAdapter.GetSqlDatabaseParameter(condition.Column);

            // Zero means none of the mask bits are set. For example, a value of 6 with a mask of 1
            // gives 0, which passes.
            _builder.Append(", ").AddParameter(parameterInfo.DataType, parameterInfo.Length, _dataTypeConverter).Append(") = 0");
        }

        /// <summary>
        /// Visit a flag not set value condition
        /// </summary>
        /// <param name="condition">The FlagNotSetValueCondition to visit</param>
        public void Visit(FlagNotSetValueCondition condition)
        {
            _builder.Append("BITAND(");
            condition.Column.Accept(_whereColumnVisitor);
            OracleParameterInfo parameterInfo = _parameterVisitorAdapter.GetSqlDatabaseParameter(condition.Column);

            // The mask value comes from the condition rather than being supplied later.
            _builder.Append(", ").AddParameter(parameterInfo.DataType, parameterInfo.Length, condition.Value).Append(") = 0");
        }

        /// <summary>
        /// Visit a has flag set value condition
        /// </summary>
        /// <param name="condition">The HasFlagSetValueCondition to visit</param>
        public void Visit(HasFlagSetValueCondition condition)
        {
            _builder.Append("BITAND(");
            condition.Column.Accept(_whereColumnVisitor);
            OracleParameterInfo parameterInfo = _parameterVisitorAdapter.GetSqlDatabaseParameter(condition.Column);

            _builder.Append(", ").AddParameter(parameterInfo.DataType, parameterInfo.Length, condition.Value).Append(") <> 0");
        }

        /// <summary>
        /// Visit a has flag set column condition
        /// </summary>
        /// <param name="condition">The HasFlagSetColumnCondition to visit</param>
        public void Visit(HasFlagSetColumnCondition condition)
        {
            _builder.Append("BITAND(");
            condition.LeftColumn.Accept(_whereColumnVisitor);
            _builder.Append(", ");
            condition.RightColumn.Accept(_whereColumnVisitor);
            // The right column acts as the mask, so no parameter is bound.
            _builder.Append(") <> 0");
        }

        /// <summary>
        /// Visit a flag not set column condition
        /// </summary>
        /// <param name="condition">The FlagNotSetColumnCondition to visit</param>
        public void Visit(FlagNotSetColumnCondition condition)
        {
            _builder.Append("BITAND(");
            condition.LeftColumn.Accept(_whereColumnVisitor);
            _builder.Append(", ");
            condition.RightColumn.Accept(_whereColumnVisitor);
            _builder.Append(") = 0");
        }

        /// <summary>
        /// Only Char and NChar values are uppercased, which matches what the case-insensitive
        /// column visitor does on the other side.
        /// </summary>
        private void addParameter(OracleParameterInfo parameterInfo, bool isCaseInsensitive, object value = null)
        {
            if (isCaseInsensitive && (parameterInfo.DataType == OracleDataType.Char || parameterInfo.DataType == OracleDataType.NChar))
            {
                _builder.Append("NLS_UPPER(");
                _builder.AddParameter(parameterInfo.DataType, parameterInfo.Length, value);
                _builder.Append(')');
            }
            else
            {
                _builder.AddParameter(parameterInfo.DataType, parameterInfo.Length, value);
            }
        }

        /// <summary>
        /// Visit a column equals value condition
        /// </summary>
        /// <param name="condition">The ColumnEqualsValueCondition to visit</param>
        public void Visit(ColumnEqualsValueCondition condition)
        {
            if (condition.IsCaseInsensitive)
            {
                // A new case-insensitive visitor is made on each call and writes to the same
                // builder.
                var caseInsensitiveVisitor = new OracleCaseInsensitiveWhereColumnVisitor(new OracleConditionCaseInsensitiveDatabaseColumnVisitor(_builder));
                condition.Column.Accept(caseInsensitiveVisitor);
            }
            else
            {
                condition.Column.Accept(_whereColumnVisitor);
            }

            // The parameter info is read after the column text is written; it only decides the
            // type, so the order does not change the SQL.
            OracleParameterInfo parameterInfo = _parameterVisitorAdapter.GetSqlDatabaseParameter(condition.Column);

            _builder.Append(" = ");

            // The case flag is passed on so that the value is uppercased only when the column was.
            addParameter(parameterInfo, condition.IsCaseInsensitive, condition.Value);
        }

        /// <summary>
        /// Visit a column equals column condition
        /// </summary>
        /// <param name="condition">The ColumnEqualsColumnCondition to visit</param>
        public void Visit(ColumnEqualsColumnCondition condition)
        {
            if (condition.IsCaseInsensitive)
            {
                // A single visitor uppercases both sides, so the comparison is case-insensitive on
                // each side.
                var caseInsensitiveVisitor = new OracleCaseInsensitiveWhereColumnVisitor(new OracleConditionCaseInsensitiveDatabaseColumnVisitor(_builder));
                condition.LeftColumn.Accept(caseInsensitiveVisitor);
                _builder.Append(" = ");
                condition.RightColumn.Accept(caseInsensitiveVisitor);
            }
            else
            {
                // set the column to interpret
                condition.LeftColumn.Accept(_whereColumnVisitor);

                // append equals
                _builder.Append(" = ");

                condition.RightColumn.Accept(_whereColumnVisitor);
            }
        }

        /// <summary>
        /// Visit a column equals condition
        /// </summary>
        /// <param name="condition">The ColumnEqualsCondition to visit</param>
        public void Visit(ColumnEqualsCondition condition)
        {
            if (condition.IsCaseInsensitive)
            {
                var caseInsensitiveVisitor = new OracleCaseInsensitiveWhereColumnVisitor(new OracleConditionCaseInsensitiveDatabaseColumnVisitor(_builder));
                condition.Column.Accept(caseInsensitiveVisitor);
            }
            else
            {
                condition.Column.Accept(_whereColumnVisitor);
            }

            OracleParameterInfo parameterInfo = _parameterVisitorAdapter.GetSqlDatabaseParameter(condition.Column);

            _builder.Append(" = ");
            // No value is given, so it is supplied later through a delayed parameter.
            addParameter(parameterInfo, condition.IsCaseInsensitive);
        }

        /// <summary>
        /// Visit a column not equals value condition
        /// </summary>
        /// <param name="condition">The ColumnNotEqualsValueCondition to visit</param>
        public void Visit(ColumnNotEqualsValueCondition condition)
        {
            if (condition.IsCaseInsensitive)
            {
                var caseInsensitiveVisitor = new OracleCaseInsensitiveWhereColumnVisitor(new OracleConditionCaseInsensitiveDatabaseColumnVisitor(_builder));
                condition.Column.Accept(caseInsensitiveVisitor);
            }
            else
            {
                condition.Column.Accept(_whereColumnVisitor);
            }

            OracleParameterInfo parameterInfo = _parameterVisitorAdapter.GetSqlDatabaseParameter(condition.Column);

            _builder.Append(" <> ");

            addParameter(parameterInfo, condition.IsCaseInsensitive, condition.Value);
        }

        /// <summary>
        /// Visit a column not equals condition
        /// </summary>
        /// <param name="condition">The ColumnNotEqualsCondition to visit</param>
        public void Visit(ColumnNotEqualsCondition condition)
        {
            if (condition.IsCaseInsensitive)
            {
                var caseInsensitiveVisitor = new OracleCaseInsensitiveWhereColumnVisitor(new OracleConditionCaseInsensitiveDatabaseColumnVisitor(_builder));
                condition.Column.Accept(caseInsensitiveVisitor);
            }
            else
            {
                condition.Column.Accept(_whereColumnVisitor);
            }

            OracleParameterInfo parameterInfo = _parameterVisitorAdapter.GetSqlDatabaseParameter(condition.Column);

            _builder.Append(" <> ");

            addParameter(parameterInfo, condition.IsCaseInsensitive);
        }

        /// <summary>
        /// Visit a column not equals column condition
        /// </summary>
        /// <param name="condition">The ColumnNotEqualsColumnCondition to visit</param>
        public void Visit(ColumnNotEqualsColumnCondition condition)
        {
            if (condition.IsCaseInsensitive)
            {
                var caseInsensitiveVisitor = new OracleCaseInsensitiveWhereColumnVisitor(new OracleConditionCaseInsensitiveDatabaseColumnVisitor(_builder));
                condition.LeftColumn.Accept(caseInsensitiveVisitor);
                _builder.Append(" <> ");
                condition.RightColumn.Accept(caseInsensitiveVisitor);
            }
            else
            {
                // set the column to interpret
                condition.LeftColumn.Accept(_whereColumnVisitor);

                // append not equals
                _builder.Append(" <> ");

                condition.RightColumn.Accept(_whereColumnVisitor);
            }
        }

        /// <summary>
        /// Visit a column greater than value condition
        /// </summary>
        /// <param name="condition">The ColumnGreaterThanValueCondition to visit</param>
        public void Visit(ColumnGreaterThanValueCondition condition)
        {
            // set the column to interpret
            condition.Column.Accept(_whereColumnVisitor);
            // Range comparisons have no case-insensitive option; the value is bound with the
            // column's type and length.
            OracleParameterInfo parameterInfo = _parameterVisitorAdapter.GetSqlDatabaseParameter(condition.Column);

            // append greater than
            // appending the parameter
            _builder.Append(" > ").AddParameter(parameterInfo.DataType, parameterInfo.Length, condition.Value);
        }

        /// <summary>
        /// Visit a column greater than condition
        /// </summary>
        /// <param name="condition">The ColumnGreaterThanCondition to visit</param>
        public void Visit(ColumnGreaterThanCondition condition)
        {
            // set the column to interpret
            condition.Column.Accept(_whereColumnVisitor);
            OracleParameterInfo parameterInfo = _parameterVisitorAdapter.GetSqlDatabaseParameter(condition.Column);

            // append greater than
            // appending the parameter
            _builder.Append(" > ").AddParameter(parameterInfo.DataType, parameterInfo.Length);
        }

        /// <summary>
        /// Visit a column greater than equals value condition
        /// </summary>
        /// <param name="condition">The ColumnGreaterThanEqualsValueCondition to visit</param>
        public void Visit(ColumnGreaterThanEqualsValueCondition condition)
        {
            // set the column to interpret
            condition.Column.Accept(_whereColumnVisitor);
            OracleParameterInfo parameterInfo = _parameterVisitorAdapter.GetSqlDatabaseParameter(condition.Column);

            // append greater than equals
            // appending the parameter
            _builder.Append(" >= ").AddParameter(parameterInfo.DataType, parameterInfo.Length, condition.Value);
        }

        /// <summary>
        /// Visit a column greater than equals condition
        /// </summary>
        /// <param name="condition">The ColumnGreaterThanEqualsCondition to visit</param>
        public void Visit(ColumnGreaterThanEqualsCondition condition)
        {
            // set the column to interpret
            condition.Column.Accept(_whereColumnVisitor);
            OracleParameterInfo parameterInfo = _parameterVisitorAdapter.GetSqlDatabaseParameter(condition.Column);

            // append greater than equals
            // appending the parameter
            _builder.Append(" >= ").AddParameter(parameterInfo.DataType, parameterInfo.Length);
        }

        /// <summary>
        /// Visit a column less than condition
        /// </summary>
        /// <param name="condition">The ColumnLessThanCondition to visit</param>
        public void Visit(ColumnLessThanCondition condition)
        {
            // set the column to interpret
            condition.Column.Accept(_whereColumnVisitor);
            OracleParameterInfo parameterInfo = _parameterVisitorAdapter.GetSqlDatabaseParameter(condition.Column);

            // append less than
            // appending the parameter
            _builder.Append(" < ").AddParameter(parameterInfo.DataType, parameterInfo.Length);
        }

        /// <summary>
        /// Visit a column less than value condition
        /// </summary>
        /// <param name="condition">The ColumnLessThanValueCondition to visit</param>
        public void Visit(ColumnLessThanValueCondition condition)
        {
            // set the column to interpret
            condition.Column.Accept(_whereColumnVisitor);
            OracleParameterInfo parameterInfo = _parameterVisitorAdapter.GetSqlDatabaseParameter(condition.Column);

            // append less than
            // appending the parameter
            _builder.Append(" < ").AddParameter(parameterInfo.DataType, parameterInfo.Length, condition.Value);
        }

        /// <summary>
        /// Visit a column less than equals value condition
        /// </summary>
        /// <param name="condition">The ColumnLessThanEqualsValueCondition to visit</param>
        public void Visit(ColumnLessThanEqualsValueCondition condition)
        {
            // set the column to interpret
            condition.Column.Accept(_whereColumnVisitor);
            OracleParameterInfo parameterInfo = _parameterVisitorAdapter.GetSqlDatabaseParameter(condition.Column);

            // append less than equals
            // appending the parameter
            _builder.Append(" <= ").AddParameter(parameterInfo.DataType, parameterInfo.Length, condition.Value);
        }

        /// <summary>
        /// Visit a column less than equals condition
        /// </summary>
        /// <param name="condition">The ColumnLessThanEqualsCondition to visit</param>
        public void Visit(ColumnLessThanEqualsCondition condition)
        {
            // set the column to interpret
            condition.Column.Accept(_whereColumnVisitor);
            OracleParameterInfo parameterInfo = _parameterVisitorAdapter.GetSqlDatabaseParameter(condition.Column);

            // append less than equals
            // appending the parameter
            _builder.Append(" <= ").AddParameter(parameterInfo.DataType, parameterInfo.Length);
        }

        /// <summary>
        /// Visit a column is null condition
        /// </summary>
        /// <param name="condition">The ColumnIsNullCondition to visit</param>
        public void Visit(ColumnIsNullCondition condition)
        {
            // set the column to interpret
            condition.Column.Accept(_whereColumnVisitor);

            // append is null
            _builder.Append(" IS NULL");
        }

        /// <summary>
        /// Visit a column is not null condition
        /// </summary>
        /// <param name="condition">The ColumnIsNotNullCondition to visit</param>
        public void Visit(ColumnIsNotNullCondition condition)
        {
            // set the column to interpret
            condition.Column.Accept(_whereColumnVisitor);

            // append is not null
            _builder.Append(" IS NOT NULL");
        }

        /// <summary>
        /// Visit a column greater than column condition
        /// </summary>
        /// <param name="condition">The ColumnGreaterThanColumnCondition to visit</param>
        public void Visit(ColumnGreaterThanColumnCondition condition)
        {
            // set the column to interpret
            condition.LeftColumn.Accept(_whereColumnVisitor);

            // append greater than
            _builder.Append(" > ");

            condition.RightColumn.Accept(_whereColumnVisitor);
        }

        /// <summary>
        /// Visit a column greater than equals column condition
        /// </summary>
        /// <param name="condition">The ColumnGreaterThanEqualsColumnCondition to visit</param>
        public void Visit(ColumnGreaterThanEqualsColumnCondition condition)
        {
            // set the column to interpret
            condition.LeftColumn.Accept(_whereColumnVisitor);

            // append greater than equals
            _builder.Append(" >= ");

            condition.RightColumn.Accept(_whereColumnVisitor);
        }

        /// <summary>
        /// Visit a column less than equals column condition
        /// </summary>
        /// <param name="condition">The ColumnLessThanEqualsColumnCondition to visit</param>
        public void Visit(ColumnLessThanEqualsColumnCondition condition)
        {
            // set the column to interpret
            condition.LeftColumn.Accept(_whereColumnVisitor);

            // append less than equals
            _builder.Append(" <= ");

            condition.RightColumn.Accept(_whereColumnVisitor);
        }

        /// <summary>
        /// Visit a column less than column condition
        /// </summary>
        /// <param name="condition">The ColumnLessThanColumnCondition to visit</param>
        public void Visit(ColumnLessThanColumnCondition condition)
        {
            // set the column to interpret
            condition.LeftColumn.Accept(_whereColumnVisitor);

            // append less than
            _builder.Append(" < ");

            condition.RightColumn.Accept(_whereColumnVisitor);
        }

        /// <summary>
        /// Visit a column is null or empty condition
        /// </summary>
        /// <param name="condition">The ColumnIsNullOrEmptyCondition to visit</param>
        public void Visit(ColumnIsNullOrEmptyCondition condition)
        {
            // set the column to interpret
            condition.Column.Accept(_whereColumnVisitor);

            // append is null
            _builder.Append(" IS NULL");
        }

        /// <summary>
        /// Visit a column not null or empty condition
        /// </summary>
        /// <param name="condition">The ColumnIsNotNullOrEmptyCondition to visit</param>
        public void Visit(ColumnIsNotNullOrEmptyCondition condition)
        {
            // set the column to interpret
            condition.Column.Accept(_whereColumnVisitor);

            // append is not null
            _builder.Append(" IS NOT NULL");
        }
    }
}
