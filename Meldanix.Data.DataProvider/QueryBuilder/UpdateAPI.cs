/*
 * Builds a SQL UPDATE through a fluent chain in which one object keeps state from call to call.
 * SET items go through a FluentUpdateConditionBuilder: Column creates it, an operator property
 * records an operation type, and a value step writes it into the shared UpdateBuilder. WHERE items
 * work the same way through a FluentWhereItemBuilder, which writes into the WhereClauseBuilder
 * that the constructor attached to the UpdateBuilder; scopes and connectors are added to that
 * builder directly. Calls must follow the order the returned interfaces allow, because each step
 * uses the item builder an earlier step created, and compilation reads only the UpdateBuilder.
 */
using System.Linq;
using Meldanix.Data.DataProvider;
using Meldanix.Data.DataProvider.DatabaseManagement;
using Meldanix.Data.StaticQuery;
using Meldanix.Data.Utils;

namespace Meldanix.Data.DataProvider.QueryBuilder
{
    /// <summary>
    /// One object implements every stage of the fluent chain. The interface returned at each step
    /// limits which calls may follow.
    /// </summary>
    internal sealed class UpdateAPI<T> : FluentInterfaceQuery, IModifierColumn<T>, IMaxRowWhereColumn<T>, IModifierOperator<T>, IUpdateValue<T>, IUpdateConstantValue<T>, IUpdateConnector<T>, IUpdateConnectorWhere<T>, IEndOfModifier<T>, IUpdateColumn<T>, IUpdateOperator<T>, IModifierValue<T>, IModifierConstantValue<T>, IModifierConnector<T>, IModifierEndScopedConstraint<T>, IUpdateColumnModifier<T>, IUpdateValueThisColumn<T>, IModifierInClauseValue<T>, IModifierBeginScope<T>, IModifierBeginScopedConstraint<T>, IModifierExists<T>, IModifierNullValue<T>, IModifierQuery<T>, IModifierQuery, IDebugString
        where T : DataObject
    {
        /// <summary>
        /// Current WHERE item. Column, Exists and NotExists replace it, a Build call consumes it,
        /// and EndQuery sets it to null.
        /// </summary>
        private FluentWhereItemBuilder _fluentWhereItemBuilder;
        /// <summary>
        /// Current SET item. IUpdateColumn.Column must create it before any update operator or
        /// value step runs, since those steps call it directly.
        /// </summary>
        private FluentUpdateConditionBuilder _fluentUpdateConditionBuilder;
        /// <summary>
        /// Holds what outlives EndQuery: the table, the SET items, the row limit and the attached
        /// WHERE clause.
        /// </summary>
        private UpdateBuilder _updateBuilder;
        /// <summary>
        /// The same instance was attached to _updateBuilder in the constructor, so every WHERE step
        /// here ends up in the built update.
        /// </summary>
        private WhereClauseBuilder _whereClauseBuilder;

        /// <summary>
        /// The table map factory must exist before the update builder is made. The WHERE builder is
        /// attached only once, so later WHERE steps must write into this same instance rather than
        /// a new one.
        /// </summary>
        internal UpdateAPI()
        {
            var tableMapFactory = new TableMapFactory(Utils.Logger.Instance);
            _updateBuilder = new UpdateBuilder(tableMapFactory);
            // A table definition is set here from T. DataObject later replaces it with the table
            // definition of the instance passed in.
            _updateBuilder.SetTable(TableDefinitionManager.GetTableDefinition<T>(false));
            _whereClauseBuilder = new WhereClauseBuilder(Utils.Logger.Instance);
            _updateBuilder.AddWhereClause(_whereClauseBuilder);
        }

        /// <summary>
        /// Starts a new SET item for leftColumn and drops any unfinished earlier one. A null column
        /// throws before the builder is replaced.
        /// </summary>
        IUpdateOperator<T> IUpdateColumn<T>.Column(DatabaseColumn leftColumn)
        {
            Guard.VerifyArgumentNotNull(leftColumn, nameof(leftColumn));

            _fluentUpdateConditionBuilder = new FluentUpdateConditionBuilder(leftColumn);
            return this;
        }

        /// <summary>
        /// Adds nothing to any builder; it only moves the chain on to the modifiers that combine
        /// the left column with a value.
        /// </summary>
        IUpdateColumnModifier<T> IUpdateValueThisColumn<T>.ThisColumn
        {
            get { return this; }
        }

        /// <summary>
        /// Records Increment on the pending SET item, which reaches the update builder only when
        /// Value follows.
        /// </summary>
        IUpdateValue<T> IUpdateColumnModifier<T>.Plus
        {
            get
            {
                _fluentUpdateConditionBuilder.AddOperationType(ColumnOperationType.Increment);
                return this;
            }
        }

        /// <summary>
        /// Works like Plus but records Decrement. Nothing is written until Value completes the
        /// item.
        /// </summary>
        IUpdateValue<T> IUpdateColumnModifier<T>.Minus
        {
            get 
            {
                _fluentUpdateConditionBuilder.AddOperationType(ColumnOperationType.Decrement);
                return this;
            }
        }

        /// <summary>
        /// SetFlag, ClearFlag and Mask each record a bitwise operation type and lead only to
        /// ConstantValue, so the operand must be a constant.
        /// </summary>
        IUpdateConstantValue<T> IUpdateOperator<T>.SetFlag
        {
            get
            {
                _fluentUpdateConditionBuilder.AddOperationType(ColumnOperationType.BitwiseOr);
                return this;
            }
        }

        IUpdateConstantValue<T> IUpdateOperator<T>.ClearFlag
        {
            get
            {
                _fluentUpdateConditionBuilder.AddOperationType(ColumnOperationType.BitwiseCompliment);
                return this;
            }
        }

        IUpdateConstantValue<T> IUpdateOperator<T>.Mask
        { 
            get
            {
                _fluentUpdateConditionBuilder.AddOperationType(ColumnOperationType.BitwiseXor);
                return this;
            }
        }

        /// <summary>
        /// Calls Build with no operand, unlike ConstantValue and the right-hand Column. This
        /// completes the pending SET item and opens the connectors.
        /// </summary>
        IUpdateConnector<T> IUpdateValue<T>.Value
        {
            get
            {
                _fluentUpdateConditionBuilder.Build(_updateBuilder);
                return this;
            }
        }

        /// <summary>
        /// Completes the SET item with a constant. For example, Column(c).SetFlag.ConstantValue(4)
        /// records BitwiseOr and then builds with operand 4.
        /// </summary>
        IUpdateConnector<T> IUpdateConstantValue<T>.ConstantValue(object constValue)
        {
            // A null SET value is refused, including DBNull, so that a null assignment is not
            // mistaken for a filter.
            if (constValue == null || constValue is System.DBNull)
            {
                throw new System.ArgumentException("A column value cannot be equal to null. " +
                    "See operator 'Is.Null' if this was the intention.");
            }
            _fluentUpdateConditionBuilder.Build(constValue, _updateBuilder);
            
            return this;
        }

        /// <summary>
        /// This step is reached after Equals, which already recorded None on the item. Choose is
        /// then recorded, and the right-hand column is built into the update builder.
        /// </summary>
        IUpdateConnector<T> IUpdateValueThisColumn<T>.Column(DatabaseColumn rightColumn)
        {
            Guard.VerifyArgumentNotNull(rightColumn, nameof(rightColumn));

            // Choose is set here just before Build because Build accepts a second column only with
            // that operation.
            _fluentUpdateConditionBuilder.AddOperationType(ColumnOperationType.Choose);
            _fluentUpdateConditionBuilder.Build(rightColumn, _updateBuilder);
            return this;
        }

        /// <summary>
        /// Takes the SET values from a whole object instead of column by column. The table is
        /// replaced with the object's definition, and only Where or the end of the chain may
        /// follow.
        /// </summary>
        IUpdateConnectorWhere<T> IUpdateColumn<T>.DataObject(T dataObject)
        {
            Guard.VerifyArgumentNotNull(dataObject, nameof(dataObject));

            var tableDefinition = TableDefinitionManager.GetTableDefinition(dataObject, false);
            _updateBuilder.SetTable(tableDefinition);
            var provider = ProvidersDataObjectUpdate.Instance;
            // The choice of populate method depends on whether the object supplies a database
            // column lookup. In both calls the final argument is true.
            if (dataObject.GetDatabaseColumnLookUp() != null)
            {
                provider.PopulateBuildersViaDatabaseColumns(_updateBuilder, dataObject, tableDefinition, true);
            }
            else
            {
                provider.PopulateBuilders(_updateBuilder, dataObject, tableDefinition, true);
            }
            return this;
        }

        /// <summary>
        /// Records the operation type None and leads either to the ThisColumn modifiers or to a
        /// right-hand column.
        /// </summary>
        IUpdateValueThisColumn<T> IUpdateOperator<T>.Equals
        {
            get
            {
                _fluentUpdateConditionBuilder.AddOperationType(ColumnOperationType.None);
                return this;
            }
        }

        /// <summary>
        /// Opens a group in the WHERE builder. The matching EndScope is a separate call that
        /// returns a connector.
        /// </summary>
        IModifierBeginScope<T> IModifierBeginScopedConstraint<T>.BeginScope
        {
            get
            {
                _whereClauseBuilder.AddBeginScope();
                return this;
            }
        }

        /// <summary>
        /// Completes the current WHERE item, passing false as the last argument, as every WHERE
        /// Build call in this class that takes that flag does.
        /// </summary>
        IModifierConnector<T> IModifierValue<T>.Value
        {
            get
            {
                _fluentWhereItemBuilder.Build(_whereClauseBuilder, false);
                return this;
            }
        }

        /// <summary>
        /// For example, in Where.Column(a).Equals.ConstantValue(1).And, one item already exists, so
        /// AND is added. The same And straight after Where adds nothing.
        /// </summary>
        IModifierBeginScope<T> IModifierConnector<T>.And
        {
            get
            {
                // A connector is added only after an existing WHERE item, so a leading And or Or
                // is dropped.
                if (_whereClauseBuilder.AnyWhereItems())
                {
                    _whereClauseBuilder.AddAndConnector();
                }
                return this;
            }
        }

        /// <summary>
        /// Follows the same rule as And: OR is added only when the clause already holds an item.
        /// </summary>
        IModifierBeginScope<T> IModifierConnector<T>.Or
        {
            get
            {
                if (_whereClauseBuilder.AnyWhereItems())
                {
                    _whereClauseBuilder.AddOrConnector();
                }
                return this;
            }
        }

        /// <summary>
        /// Closes the group and returns a connector, so And or Or can join further items or groups
        /// after it.
        /// </summary>
        IModifierConnector<T> IModifierEndScopedConstraint<T>.EndScope
        {
            get
            {
                _whereClauseBuilder.AddEndScope();
                return this;
            }
        }

        /// <summary>
        /// Each comparison operator records one Operator on the current WHERE item, which an
        /// earlier Column call must have created.
        /// </summary>
        IModifierValue<T> IModifierOperator<T>.Equals
        {
            get
            {
                _fluentWhereItemBuilder.AddOperator(Operator.Equal);
                return this;
            }
        }

        IModifierValue<T> IModifierOperator<T>.NotEquals
        {
            get
            {
                _fluentWhereItemBuilder.AddOperator(Operator.NotEqual);
                return this;
            }
        }

        IModifierValue<T> IModifierOperator<T>.GreaterThan
        {
            get
            {
                _fluentWhereItemBuilder.AddOperator(Operator.GreaterThan);
                return this;
            }
        }

        IModifierValue<T> IModifierOperator<T>.GreaterThanEquals
        {
            get
            {
                _fluentWhereItemBuilder.AddOperator(Operator.GreaterThanEqual);
                return this;
            }
        }

        IModifierValue<T> IModifierOperator<T>.LessThan
        {
            get
            {
                _fluentWhereItemBuilder.AddOperator(Operator.LessThan);
                return this;
            }
        }

        IModifierValue<T> IModifierOperator<T>.LessThanEquals
        {
            get
            {
                _fluentWhereItemBuilder.AddOperator(Operator.LessThanEqual);
                return this;
            }
        }

        IModifierValue<T> IModifierOperator<T>.Like
        {
            get
            {
                _fluentWhereItemBuilder.AddOperator(Operator.Like);
                return this;
            }
        }

        /// <summary>
        /// In and NotIn lead to the IN-list value steps rather than to a single value.
        /// </summary>
        IModifierInClauseValue<T> IModifierOperator<T>.In
        {
            get
            {
                _fluentWhereItemBuilder.AddOperator(Operator.In);
                return this;
            }
        }

        IModifierInClauseValue<T> IModifierOperator<T>.NotIn
        {
            get
            {
                _fluentWhereItemBuilder.AddOperator(Operator.NotIn);
                return this;
            }
        }

        /// <summary>
        /// The flag tests accept only a constant operand.
        /// </summary>
        IModifierConstantValue<T> IModifierOperator<T>.HasFlagSet
        {
            get
            {
                _fluentWhereItemBuilder.AddOperator(Operator.HasFlagSet);
                return this;
            }
        }

        IModifierConstantValue<T> IModifierOperator<T>.FlagNotSet
        {
            get
            {
                _fluentWhereItemBuilder.AddOperator(Operator.FlagNotSet);
                return this;
            }
        }

        /// <summary>
        /// Is and IsNot lead to Null or NullOrEmpty, the null forms that the error messages of both
        /// ConstantValue methods refer to.
        /// </summary>
        IModifierNullValue<T> IModifierOperator<T>.Is
        {
            get
            {
                _fluentWhereItemBuilder.AddOperator(Operator.Is);
                return this;
            }
        }

        IModifierNullValue<T> IModifierOperator<T>.IsNot
        {
            get
            {
                _fluentWhereItemBuilder.AddOperator(Operator.IsNot);
                return this;
            }
        }

        /// <summary>
        /// Builds the pending IN item without a list argument, unlike ConstantValues, which
        /// supplies one.
        /// </summary>
        IModifierConnector<T> IModifierInClauseValue<T>.Values
        {
            get
            {
                _fluentWhereItemBuilder.Build(_whereClauseBuilder, false);
                return this;
            }
        }

        /// <summary>
        /// Builds the item with the Is or IsNot operator recorded earlier and no operand.
        /// </summary>
        IModifierConnector<T> IModifierNullValue<T>.Null
        {
            get
            {
                _fluentWhereItemBuilder.Build(_whereClauseBuilder, false);
                return this;
            }
        }

        /// <summary>
        /// Uses a separate build method that takes no false flag, unlike Null.
        /// </summary>
        IModifierConnector<T> IModifierNullValue<T>.NullOrEmpty
        {
            get
            {
                _fluentWhereItemBuilder.BuildIsNullOrEmpty(_whereClauseBuilder);
                return this;
            }
        }

        /// <summary>
        /// Adds nothing to the builders; it only opens the WHERE part of the chain.
        /// </summary>
        IModifierBeginScope<T> IUpdateConnectorWhere<T>.Where
        {
            get
            {
                return this;
            }
        }

        /// <summary>
        /// Replaces the current WHERE item, so any unfinished item from before is dropped without
        /// being built.
        /// </summary>
        IModifierOperator<T> IModifierColumn<T>.Column(DatabaseColumn databaseColumn)
        {
            Guard.VerifyArgumentNotNull(databaseColumn, nameof(databaseColumn));

            _fluentWhereItemBuilder = new FluentWhereItemBuilder(databaseColumn);
            return this;
        }

        /// <summary>
        /// Builds the item from the operator recorded earlier and this constant, with the same
        /// false flag as the other WHERE builds.
        /// </summary>
        IModifierConnector<T> IModifierConstantValue<T>.ConstantValue(object constValue)
        {
            Guard.VerifyArgumentNotNull(constValue, nameof(constValue));

            _fluentWhereItemBuilder.Build(constValue, _whereClauseBuilder, false);
            return this;
        }

        /// <summary>
        /// For example, ConstantValues(1, 2, 3) passes all three values to TryCreateInClauseList,
        /// while ConstantValues(1, null) throws before any builder changes.
        /// </summary>
        IModifierConnector<T> IModifierInClauseValue<T>.ConstantValues(params object[] constvals)
        {
            // Any null or DBNull element causes the whole IN list to be rejected before the list
            // is created.
            if (constvals.Any(val => val == null || val is System.DBNull))
            {
                throw new System.ArgumentException("IN clause does not support NULL values; see operator 'Is.Null' if this was the intention.");
            }
            var inClauseList = InClauseList.TryCreateInClauseList(constvals);
            _fluentWhereItemBuilder.Build(inClauseList, _whereClauseBuilder, false);
            return this;
        }

        /// <summary>
        /// Creates the item, records Exists and hands the subquery to addQuery.
        /// </summary>
        IModifierConnector<T> IModifierExists<T>.Exists(ISubQuery query)
        {
            Guard.VerifyArgumentNotNull(query, nameof(query));

            // A new item builder is created because an EXISTS item has no left column.
            _fluentWhereItemBuilder = new FluentWhereItemBuilder();
            _fluentWhereItemBuilder.AddOperator(Operator.Exists);
            return addQuery(query);
        }

        IModifierConnector<T> IModifierOperator<T>.InQuery(ISubQuery query)
        {
            Guard.VerifyArgumentNotNull(query, nameof(query));

            // This reuses the item builder from the preceding Column call, so a column must
            // already have been chosen.
            _fluentWhereItemBuilder.AddOperator(Operator.In);
            return addQuery(query);
        }

        /// <summary>
        /// The row count is passed on unchanged, with no range check in this class.
        /// </summary>
        IModifierConnector<T> IMaxRowWhereColumn<T>.MAXROWCOUNT(int rowCount)
        {
            _updateBuilder.SetMaxRowCount(rowCount);
            // The placeholder marks where the row limit goes in the WHERE clause. The limit is
            // stored on the update builder.
            _whereClauseBuilder.AddMaxRowCountPlaceHolder();
            return this;
        }

        /// <summary>
        /// Mirrors Exists but records NotExists on a fresh item with no column.
        /// </summary>
        IModifierConnector<T> IModifierExists<T>.NotExists(ISubQuery query)
        {
            Guard.VerifyArgumentNotNull(query, nameof(query));

            _fluentWhereItemBuilder = new FluentWhereItemBuilder();
            _fluentWhereItemBuilder.AddOperator(Operator.NotExists);
            return addQuery(query);
        }

        /// <summary>
        /// Builds the current item from the subquery's builder, with no false flag, then merges the
        /// subquery's suppression need into this query.
        /// </summary>
        private IModifierConnector<T> addQuery(ISubQuery query)
        {
            _fluentWhereItemBuilder.Build(query.Properties.SubQueryBuilder, _whereClauseBuilder);
            // The subquery's suppression setting is combined with the current one, so any subquery
            // that requires suppression keeps it on.
            SuppressParameterization = SuppressParameterization || query.Properties.IsParameterSuppressionRequired;
            return this;
        }

        /// <summary>
        /// Exposes the same flag that addQuery ORs into. Setting false through it after a subquery
        /// clears the flag.
        /// </summary>
        bool IModifierQuery.SuppressParameterization
        {
            get { return SuppressParameterization; }
            set { SuppressParameterization = value; }
        }

        IModifierQuery<T> IEndOfModifier<T>.EndQuery
        {
            get
            {
                // Clearing the builders ends the fluent chain, so any further fluent call fails.
                // The update builder stays, so the query can still be compiled.
                _fluentWhereItemBuilder = null;
                _fluentUpdateConditionBuilder = null;
                _whereClauseBuilder = null;
                return this;
            }
        }

        /// <summary>
        /// Compiles only from _updateBuilder, so it works after EndQuery has cleared the other
        /// builders. identityProvider goes to Build, and queryProvider goes to CompiledQuery.
        /// </summary>
        private protected override DataProvider.DatabaseOperation.CompiledQuery BuildCompiledQuery(QueryBuilderProvider queryProvider, IdentityProvider identityProvider)
        {
            return _updateBuilder.Build(identityProvider).CompiledQuery(queryProvider);
        }

        /// <summary>
        /// Print the query based on placeholderValues inputted and databasePropeties passed in.
        /// This method will print the query, useful for hand verifying queries during development.
        /// </summary>
        /// <param name="databasePropeties">Connection properties to be used at build time</param>
        /// <param name="placeholderValues">Executable listing of values for pace holder instances</param>
        /// <returns>String representation of query with placeholders populated</returns>
        string IDebugString.GetDebugString(Database.DatabaseProperties databasePropeties, params object[] placeholderValues)
        {
            // The placeholder values go to the compiled query with true as the second argument,
            // and only the SQL text of the result is returned.
            var logQuery = GetLoggedCompiledQuery(databasePropeties).GetCompiledQuery(placeholderValues, true);
            return logQuery.SqlText;
        }
    }
}
