#nullable disable

namespace Meldanix.Data.StaticQuery
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using Meldanix.Data;

    /// <summary>
    /// BeginScope opens a nested group of where constraints, which is then closed through EndScope.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IWhereBeginScopedConstraint
    {
        /// <summary>
        /// Start a begin group for nested where constraints.
        /// </summary>
        IWhereBeginScope BeginScope { get; }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IWhereOperator
    {
        /// <summary>
        /// Equals here is a property that hides object.Equals(object); calls with an argument still
        /// bind to the object method, so a chain must read it without parentheses.
        /// </summary>
        IWhereValue Equals { get; }
        IWhereValue NotEquals { get; }
        IWhereValue GreaterThan { get; }
        IWhereValue GreaterThanEquals { get; }
        IWhereValue LessThan { get; }
        IWhereValue LessThanEquals { get; }
        IWhereValue Like { get; }
        /// <summary>
        /// Is and IsNot lead only to Null or NullOrEmpty, so a null test can never take a column or
        /// a constant on its right side.
        /// </summary>
        INullWhereValue Is { get; }
        INullWhereValue IsNot { get; }
        IWhereInClauseValue In { get; }
        IWhereInClauseValue NotIn { get; }
        /// <summary>
        /// The subquery is passed directly and the chain moves on to IPostWhereValue, skipping the
        /// value step that In and NotIn require.
        /// </summary>
        IPostWhereValue InQuery(ISubQuery query);
        IPostWhereValue NotInQuery(ISubQuery query);
        /// <summary>
        /// Flag tests accept only a constant on the right, never a column or a bound value.
        /// </summary>
        IWhereConstantValue HasFlagSet { get; }
        IWhereConstantValue FlagNotSet { get; }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface ISpecificColumns
    {
        /// <summary>
        /// With no alias given, the default of null is passed on to the implementation to resolve.
        /// </summary>
        IJoinType From<T>(string alias = null) where T : DataObject, new();
        IJoinType From(DataObject dataObject, string alias = null);
        /// <summary>
        /// A query used as a source has no default alias, unlike the table forms, so the caller
        /// must always name it.
        /// </summary>
        IJoinType From(IQuery query, string alias);
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IWhere
    {
        /// <summary>
        /// Add a where constraint to the query to limit results.
        /// </summary>
        IWhereColumn<IWhereOperator> Where { get; }
    }

    /// <summary>
    /// After the source and any joins, the chain may go on to where, union, sort, grouping or the
    /// end of the query; a join must be followed by its condition before the chain returns here.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IJoinType : IWhere, IUnion, ISortOrder, IEndOfQuery, IGroupByClause
    {
        IJoinCondition InnerJoin<T>(string alias = null) where T : DataObject, new();
        IJoinCondition LeftOuterJoin<T>(string alias = null) where T : DataObject, new();
        IJoinCondition RightOuterJoin<T>(string alias = null) where T : DataObject, new();

        /// <summary>
        /// Subquery joins, like subquery sources, have no default alias and must always be given
        /// one.
        /// </summary>
        IJoinCondition InnerJoin(IQuery subQuery, string alias);
        IJoinCondition InnerJoin(DataObject dataObject, string alias = null);

        IJoinCondition LeftOuterJoin(IQuery subQuery, string alias);
        IJoinCondition LeftOuterJoin(DataObject dataObject, string alias = null);

        IJoinCondition RightOuterJoin(IQuery subQuery, string alias);
        IJoinCondition RightOuterJoin(DataObject dataObject, string alias = null);
    }

    /// <summary>
    /// IUnion returns itself, so any number of unions can be chained before sorting or ending, but
    /// filtering cannot resume after a union.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IUnion : ISortOrder, IEndOfQuery
    {
        /// <summary>
        /// Perform a union with the specified query authored with the QueryFactory.
        /// The returned data will not contain duplicate rows.
        /// </summary>
        /// <param name="unionQuery">Query to union with the current query.</param>
        IUnion Union(IQuery unionQuery);

        /// <summary>
        /// Perform a union with the specified query authored with the QueryFactory.
        /// The returned data will contain all rows from each query, with duplicates accounted for.
        /// </summary>
        /// <param name="unionQuery">Query to union with the current query.</param>
        IUnion UnionAll(IQuery unionQuery);
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IJoinOperator
    {
        /// <summary>
        /// This property hides object.Equals(object) just as the where operator does; only the
        /// parameterless form picks the join comparison.
        /// </summary>
        IRHSJoin Equals { get; }
        IRHSJoin NotEquals { get; }
        IRHSJoin GreaterThan { get; }
        IRHSJoin GreaterThanEquals { get; }
        IRHSJoin LessThan { get; }
        IRHSJoin LessThanEquals { get; }
        IRHSJoin Like { get; }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface INullWhereValue
    {
        /// <summary>
        /// RHS specify a passthrough of the Column or Value to only Null.
        /// </summary>
        /// <returns>IPostWhereValue</returns>
        IPostWhereValue Null { get; }

        /// <summary>
        /// RHS specify a passthrough of the Column or Value to null or empty.
        /// This is to apply to string datatypes.
        /// </summary>
        /// <returns>IPostWhereValue</returns>
        IPostWhereValue NullOrEmpty { get; }
    }

    /// <summary>
    /// The constant is typed as object, so any value type is boxed and nothing here checks it
    /// against the column's type.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IWhereConstantValue
    {
        /// <summary>
        /// RHS specify a constant value to the query.
        /// </summary>
        /// <param name="constval">Object to use as a constant value.</param>
        IPostWhereValue ConstantValue(object constval);

        /// <summary>
        /// RHS specify a constant value of the given type to the query.
        /// </summary>
        IPostWhereValue ConstantValue<T>(T constval);
    }

    /// <summary>
    /// And and Or continue the constraint chain; the other members end filtering and move to union,
    /// sort, grouping or completion.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IWhereConnector : IUnion, ISortOrder, IEndOfQuery, IGroupByClause
    {
        /// <summary>
        /// Using And specify a contraint to further limit query results.
        /// </summary>
        IWhereColumn<IWhereOperator> And { get; }

        /// <summary>
        /// Using Or specify a contraint to further limit query results.
        /// </summary>
        IWhereColumn<IWhereOperator> Or { get; }
    }

    /// <summary>
    /// Every column step also offers MAXROWCOUNT, Exists and BeginScope, so a row limit, an
    /// existence test or a nested group can stand wherever a column could start a constraint.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IWhereColumn<TInterface> : IMaxRowWhereColumn, IExists, IWhereBeginScopedConstraint
    {
        /// <summary>
        /// Start a where constraint for the query.
        /// </summary>
        TInterface Column(DatabaseColumn column);

        /// <summary>
        /// Start a where constraint for the query.
        /// </summary>
        /// <param name="tableAlias">Alias to use for the associated DatabaseTable to Column</param>
        TInterface Column(string tableAlias, DatabaseColumn column);
    }

    /// <summary>
    /// Queries implement IEquatable, so two separately built queries may compare equal and must be
    /// treated with that in mind when used as keys or in sets.
    /// </summary>
    public interface IQuery : ISubQuery, IEquatable<IQuery>, IDebugString
    {
        /// <summary>
        /// When set to false, literal values will be used in generated SQL instead
        /// of bound parameters. Useful for large limit clauses for example.
        /// </summary>
        bool SuppressParameterization { get; set; }

        /// <summary>
        /// Gets the columns projected by the query (e.g. SELECT clause columns).
        /// </summary>
        IEnumerable<DatabaseColumn> ProjectedColumns { get; }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IWhereColumnValue
    {
        /// <summary>
        /// RHS specify the column to use for comparisons to the LHS column.
        /// </summary>
        IPostWhereValue Column(DatabaseColumn column);

        /// <summary>
        /// RHS specify the column to use for comparisons to the LHS column.
        /// </summary>
        /// <param name="tableAlias">Alias to use for the associated DatabaseTable to Column</param>
        IPostWhereValue Column(string tableAlias, DatabaseColumn column);
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IRHSJoin : IJoinColumn<IPostRHSJoin>
    {
        /// <summary>
        /// Value takes the right side without a column or a constant, in the same way the where
        /// value step does.
        /// </summary>
        IPostRHSJoin Value { get; }
        /// <summary>
        /// RHS specify a constant value to the query.
        /// </summary>
        /// <param name="constval">Object to use as a constant value.</param>
        IPostRHSJoin ConstantValue(object constval);

        /// <summary>
        /// RHS specify a constant value of the given type to the query.
        /// </summary>
        IPostRHSJoin ConstantValue<T>(T constval);
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface ISortOrder
    {
        /// <summary>
        /// Sort the values returned by the query ascending by the specified column from the query.
        /// </summary>
        IJoinColumn<IPostSort> OrderAscendingBy { get; }

        /// <summary>
        /// Sort the values returned by the query descending by the specified column from the query.
        /// </summary>
        IJoinColumn<IPostSort> OrderDescendingBy { get; }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IWhereValue : IWhereConstantValue, IWhereColumnValue
    {
        /// <summary>
        /// RHS specify a passthrough of the Column or Value to only Null.
        /// </summary>
        /// <returns>IPostWhereValue</returns>
        IPostWhereValue Value { get; }
    }

    /// <summary>
    /// Ending a scope returns to the post value step, so a group is closed like a single constraint
    /// and further And or Or conditions can follow it.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IWhereEndScopedConstraint
    {
        /// <summary>
        /// End the previously opened scope of where constraints.
        /// </summary>
        IPostWhereValue EndScope { get; }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IWhereInClauseValue
    {
        /// <summary>
        /// Specify a set of values to filter against.
        /// </summary>
        IPostWhereValue Values { get; }

        /// <summary>
        /// RHS specify a constant value to the query.
        /// </summary>
        /// <param name="constValues">Collection of constant values.</param>
        IPostWhereValue ConstantValues(params object[] constValues);
    }

    /// <summary>
    /// The row count is a plain int, and no range is enforced at this level.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IMaxRowWhereColumn
    {
        /// <summary>
        /// Access the MAXROWCOUNT where constraint to limit results to a specific maximum.
        /// </summary>
        /// <param name="rowCount">Value to use for the Max Row Count.</param>
        IPostWhereValue MAXROWCOUNT(int rowCount);
    }
}
