/*
 * Builds the WHERE clause of a typed delete from a fluent chain, where each step's interface
 * return type limits what may be called next. Column, Exists or NotExists starts a
 * FluentWhereItemBuilder for one condition, an operator property records the comparison, and a
 * value step writes the finished item into the WhereClauseBuilder that the constructor registered
 * with DeleteBuilder. Connectors, scope markers and the max-row placeholder go directly into that
 * shared WhereClauseBuilder between items. Sub-query conditions also fold their
 * parameter-suppression flag into this delete's SuppressParameterization. EndQuery releases both
 * builders and hands back the query view.
 */
using System;
using System.Linq;

using Meldanix.Data.Database;
using Meldanix.Data.DataProvider.DatabaseOperation;
using Meldanix.Data.DataProvider.QueryBuilder;
using Meldanix.Data.Utils;

namespace Meldanix.Data.DataProvider.QueryBuilder
{
    /// <summary>
    /// Typed fluent delete. Conditions are written straight into one WhereClauseBuilder as the
    /// chain runs, so call order is the SQL order.
    /// </summary>
    internal sealed class DeleteAPI<T> : DeleteAPI, IModifierColumn<T>, IMaxRowWhereColumn<T>, IModifierOperator<T>,
        IModifierValue<T>, IModifierConstantValue<T>, IModifierConnector<T>, IEndOfModifier<T>,
        IModifierEndScopedConstraint<T>, IModifierInClauseValue<T>, IModifierBeginScope<T>,
        IModifierBeginScopedConstraint<T>, IModifierExists<T>, IModifierNullValue<T>, IModifierQuery<T>
        where T : DataObject
    {
        /// <summary>
        /// Holds the one condition being assembled; it is replaced on each Column, Exists or
        /// NotExists call and is null until the first of them.
        /// </summary>
        private FluentWhereItemBuilder _fluentWhereItemBuilder;
        /// <summary>
        /// Shared with DeleteBuilder through AddWhereClause, so every item, connector and scope
        /// written here becomes part of the compiled delete.
        /// </summary>
        private WhereClauseBuilder _whereClauseBuilder;

        /// <summary>
        /// The where builder is registered with DeleteBuilder at construction, so conditions added
        /// later still reach Build.
        /// </summary>
        internal DeleteAPI()
            : base(TableDefinitionManager.GetTableDefinition<T>(false))
        {
            this._whereClauseBuilder = new WhereClauseBuilder(Logger.Instance);
            this.DeleteBuilder.AddWhereClause(this._whereClauseBuilder);
        }

        IModifierValue<T> IModifierOperator<T>.Equals
        {
            get
            {
                // Each operator property only records the comparison on the current item builder,
                // and nothing reaches the where clause until a value step builds the item, so a
                // Column call must come first.
                this._fluentWhereItemBuilder.AddOperator(Operator.Equal);
                return this;
            }
        }

        IModifierValue<T> IModifierOperator<T>.NotEquals
        {
            get
            {
                this._fluentWhereItemBuilder.AddOperator(Operator.NotEqual);
                return this;
            }
        }

        IModifierValue<T> IModifierOperator<T>.GreaterThan
        {
            get
            {
                this._fluentWhereItemBuilder.AddOperator(Operator.GreaterThan);
                return this;
            }
        }

        IModifierValue<T> IModifierOperator<T>.GreaterThanEquals
        {
            get
            {
                this._fluentWhereItemBuilder.AddOperator(Operator.GreaterThanEqual);
                return this;
            }
        }

        IModifierValue<T> IModifierOperator<T>.LessThan
        {
            get
            {
                this._fluentWhereItemBuilder.AddOperator(Operator.LessThan);
                return this;
            }
        }

        IModifierValue<T> IModifierOperator<T>.LessThanEquals
        {
            get
            {
                this._fluentWhereItemBuilder.AddOperator(Operator.LessThanEqual);
                return this;
            }
        }

        IModifierValue<T> IModifierOperator<T>.Like
        {
            get
            {
                this._fluentWhereItemBuilder.AddOperator(Operator.Like);
                return this;
            }
        }

        IModifierInClauseValue<T> IModifierOperator<T>.In
        {
            get
            {
                // In and NotIn lead to the in-clause interface, whose Values or ConstantValues
                // steps complete a list comparison instead of a single value.
                this._fluentWhereItemBuilder.AddOperator(Operator.In);
                return this;
            }
        }

        IModifierInClauseValue<T> IModifierOperator<T>.NotIn
        {
            get
            {
                this._fluentWhereItemBuilder.AddOperator(Operator.NotIn);
                return this;
            }
        }

        IModifierConstantValue<T> IModifierOperator<T>.HasFlagSet
        {
            get
            {
                // The flag operators lead to the constant-value interface, so their operand is
                // given through ConstantValue rather than Value.
                this._fluentWhereItemBuilder.AddOperator(Operator.HasFlagSet);
                return this;
            }
        }

        IModifierConstantValue<T> IModifierOperator<T>.FlagNotSet
        {
            get
            {
                this._fluentWhereItemBuilder.AddOperator(Operator.FlagNotSet);
                return this;
            }
        }

        IModifierNullValue<T> IModifierOperator<T>.Is
        {
            get
            {
                // Is and IsNot lead only to Null or NullOrEmpty, so these operators can be
                // completed only with a null test.
                this._fluentWhereItemBuilder.AddOperator(Operator.Is);
                return this;
            }
        }

        IModifierNullValue<T> IModifierOperator<T>.IsNot
        {
            get
            {
                this._fluentWhereItemBuilder.AddOperator(Operator.IsNot);
                return this;
            }
        }

        /// <summary>
        /// Writes the condition immediately. The builder is not cleared, so a new Column call must
        /// follow before the next operator.
        /// </summary>
        IModifierConnector<T> IModifierValue<T>.Value
        {
            get
            {
                this._fluentWhereItemBuilder.Build(this._whereClauseBuilder, false);
                return this;
            }
        }

        /// <summary>
        /// A connector is added only after an existing where item, so a leading And or Or is
        /// ignored.
        /// </summary>
        IModifierBeginScope<T> IModifierConnector<T>.And
        {
            get
            {
                if (this._whereClauseBuilder.AnyWhereItems())
                {
                    this._whereClauseBuilder.AddAndConnector();
                }
                return this;
            }
        }

        IModifierBeginScope<T> IModifierConnector<T>.Or
        {
            get
            {
                if (this._whereClauseBuilder.AnyWhereItems())
                {
                    this._whereClauseBuilder.AddOrConnector();
                }
                return this;
            }
        }

        /// <summary>
        /// Drops the builders so no further conditions can be added. DeleteBuilder still holds the
        /// where builder for compiling.
        /// </summary>
        IModifierQuery<T> IEndOfModifier<T>.EndQuery
        {
            get
            {
                this._fluentWhereItemBuilder = null;
                this._whereClauseBuilder = null;
                return this;
            }
        }

        IModifierConnector<T> IModifierEndScopedConstraint<T>.EndScope
        {
            get
            {
                // Nothing in this class counts scopes, so matching each BeginScope with an
                // EndScope is up to the chain that calls them.
                this._whereClauseBuilder.AddEndScope();
                return this;
            }
        }

        #region IModifierInClauseValue Implementation

        IModifierConnector<T> IModifierInClauseValue<T>.Values
        {
            get
            {
                // Builds the item at once with the operator that In or NotIn recorded.
                this._fluentWhereItemBuilder.Build(this._whereClauseBuilder, false);
                return this;
            }
        }

        #endregion

        #region IModifierBeginScopedConstraint Implementation

        IModifierBeginScope<T> IModifierBeginScopedConstraint<T>.BeginScope
        {
            get
            {
                // Written immediately at the current position, so after And the clause reads AND (
                // followed by the next conditions.
                this._whereClauseBuilder.AddBeginScope();
                return this;
            }
        }

        #endregion

        #region IModifierNullValue Implementation

        IModifierConnector<T> IModifierNullValue<T>.Null
        {
            get
            {
                // The item is built with whichever of Is or IsNot was recorded, so
                // Column(x).IsNot.Null yields the IsNot comparison for x.
                this._fluentWhereItemBuilder.Build(this._whereClauseBuilder, false);
                return this;
            }
        }

        /// <summary>
        /// Uses a dedicated build path instead of the plain Null one, since null-or-empty is not a
        /// single comparison.
        /// </summary>
        IModifierConnector<T> IModifierNullValue<T>.NullOrEmpty
        {
            get
            {
                this._fluentWhereItemBuilder.BuildIsNullOrEmpty(this._whereClauseBuilder);
                return this;
            }
        }

        #endregion

        IModifierOperator<T> IModifierColumn<T>.Column(DatabaseColumn colName)
        {
            // A new column discards the item builder of any unfinished earlier condition; only
            // items already built stay in the where clause.
            this._fluentWhereItemBuilder = new FluentWhereItemBuilder(colName);
            return this;
        }


        /// <summary>
        /// A second MAXROWCOUNT throws in DeleteBuilder. The placeholder marks where the limit goes
        /// in the where clause.
        /// </summary>
        IModifierConnector<T> IMaxRowWhereColumn<T>.MAXROWCOUNT(int rowCount)
        {
            // SetMaxRowCount runs before the placeholder is added, so when a second call throws,
            // no extra placeholder is written.
            this.DeleteBuilder.SetMaxRowCount(rowCount);
            this._whereClauseBuilder.AddMaxRowCountPlaceHolder();
            return this;
        }

        #region IModifierConstantValue Implementation

        IModifierConnector<T> IModifierOperator<T>.InQuery(ISubQuery query)
        {
            // Records In and completes the condition with the sub-query at once, so no Values step
            // follows.
            this._fluentWhereItemBuilder.AddOperator(Operator.In);
            return this.addQuery(query);
        }

        IModifierConnector<T> IModifierConstantValue<T>.ConstantValue(object constValue)
        {
            // Completes the operator recorded earlier, such as HasFlagSet, with constValue as its
            // operand.
            this._fluentWhereItemBuilder.Build(constValue, this._whereClauseBuilder, false);
            return this;
        }

        /// <summary>
        /// Nulls are rejected because SQL IN never matches NULL; Is.Null is the intended route for
        /// that.
        /// </summary>
        IModifierConnector<T> IModifierInClauseValue<T>.ConstantValues(params object[] constValues)
        {
            // Example: ConstantValues(1, 2) passes this check, while ConstantValues(1, null) or
            // ConstantValues(1, DBNull.Value) throws before anything is written. A null array
            // makes Any throw ArgumentNullException.
            if (constValues.Any(val => val is null || val is System.DBNull))
            {
                throw new ArgumentException("IN clause does not support NULL values; see operator 'Is.Null' if this was the intention.");
            }
            // The list is created only after the null check, so it never receives a null member.
            InClauseList inClauseList = InClauseList.TryCreateInClauseList(constValues);
            this._fluentWhereItemBuilder.Build(inClauseList, this._whereClauseBuilder, false);
            return this;
        }

        /// <summary>
        /// Exists has no left column, so a new column-less builder replaces any current one.
        /// </summary>
        IModifierConnector<T> IModifierExists<T>.Exists(ISubQuery query)
        {
            this._fluentWhereItemBuilder = new FluentWhereItemBuilder();
            this._fluentWhereItemBuilder.AddOperator(Operator.Exists);
            return this.addQuery(query);
        }

        IModifierConnector<T> IModifierExists<T>.NotExists(ISubQuery query)
        {
            // Mirrors Exists with the NotExists operator and likewise replaces any item builder
            // left by an unfinished Column call.
            this._fluentWhereItemBuilder = new FluentWhereItemBuilder();
            this._fluentWhereItemBuilder.AddOperator(Operator.NotExists);
            return this.addQuery(query);
        }

        private IModifierConnector<T> addQuery(ISubQuery query)
        {
            // The sub-query's SubQueryBuilder becomes the operand of the operator recorded just
            // before: In, Exists or NotExists.
            this._fluentWhereItemBuilder.Build(query.Properties.SubQueryBuilder, this._whereClauseBuilder);
            // Suppression stays on once any sub-query requires it.
            this.SuppressParameterization = this.SuppressParameterization || query.Properties.IsParameterSuppressionRequired;
            return this;
        }

        #endregion
    }
}
