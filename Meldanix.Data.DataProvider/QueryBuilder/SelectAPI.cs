/*
 * Builds a SQL SELECT statement through a fluent chain. Each property or method records one step
 * in a shared SelectBuilder and returns the same object, typed as the interface that allows only
 * the valid next steps. WHERE, JOIN and HAVING conditions are built in three steps: a Column call
 * starts a pending item, an operator property sets its operator, and a value call writes the item
 * into the current clause builder. The finished query data is built once, on first use, and then
 * cached. Compilation, equality, hashing and projected-column access all read that cached result,
 * so fluent calls made after it is built do not change it.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Meldanix.Data.DataOperation;
using Meldanix.Data.Database;
using Meldanix.Data.DataProvider.DatabaseOperation;
using Meldanix.Data.DataProvider.QueryBuilder;
using Meldanix.Data.StaticQuery;
using Meldanix.Data.Utils;

namespace Meldanix.Data.DataProvider.QueryBuilder
{
  /// <summary>
  /// One instance implements every step interface. The chain therefore never allocates new step
  /// objects, and all steps share the per-clause fields below.
  /// </summary>
  internal sealed class SelectAPI :
    FluentInterfaceQuery,
    IQuery,
    ISubQuery,
    IEquatable<IQuery>,
    IDebugString,
    ISpecificColumns,
    IWhereOperator,
    INullWhereValue,
    IWhereValue,
    IWhereConstantValue,
    IWhereColumnValue,
    IWhereColumn<IWhereOperator>,
    IMaxRowWhereColumn,
    IExists,
    IWhereBeginScopedConstraint,
    IPostWhereValue,
    IWhereEndScopedConstraint,
    Meldanix.Data.StaticQuery.IWhereConnector,
    IUnion,
    ISortOrder,
    IEndOfQuery,
    IGroupByClause,
    IWhereBeginScope,
    IWhereInClauseValue,
    IJoinType,
    IWhere,
    IRHSJoin,
    IJoinColumn<IPostRHSJoin>,
    IJoinColumn<IJoinOperator>,
    IJoinColumn<IPostSort>,
    IPostRHSJoin,
    IJoinConnector,
    IJoinEndScopedConstraint,
    IPostSort,
    IJoinCondition,
    IJoinOperator,
    IJoinBeginScopedConstraint,
    IJoinBeginScope,
    IJoinColumn<IPostGroupBy>,
    IPostGroupBy,
    IHavingClause,
    IJoinColumn<IHavingOperator>,
    IHavingOperator,
    IHavingValue,
    IPostHaving,
    Meldanix.Data.StaticQuery.IHavingConnector
  {
    /// <summary>
    /// Pending WHERE item: its column, then its operator. It is replaced by each IWhereColumn
    /// Column call and by Exists/NotExists. Value, Column or ConstantValue calls then write it into
    /// _whereClauseBuilder.
    /// </summary>
    private FluentWhereItemBuilder _fluentWhereItemBuilder = null;
    /// <summary>
    /// Holds the sort direction picked by OrderAscendingBy or OrderDescendingBy. It applies to
    /// every ordering column added until the next direction is picked.
    /// </summary>
    private FluentOrderByItemBuilder _fluentOrderByItemBuilder = null;
    /// <summary>
    /// Pending join condition. It is created by the left-hand Column call, given an operator, and
    /// then built into _joinClauseBuilder by the right-hand value.
    /// </summary>
    private FluentJoinClauseBuilder _fluentJoinClauseBuilder = null;

    /// <summary>
    /// Current WHERE clause. Connectors, scopes and built items go straight into it. It is already
    /// registered with SelectBuilder when the Where property creates it.
    /// </summary>
    private WhereClauseBuilder _whereClauseBuilder = null;
    /// <summary>
    /// Created lazily by initializeOrderBy, so all ordering columns share one clause until EndQuery
    /// clears it.
    /// </summary>
    private OrderByClauseBuilder _orderByClauseBuilder = null;
    /// <summary>
    /// The most recently added join. Each join method replaces it, so the On conditions that follow
    /// always attach to the latest join.
    /// </summary>
    private JoinClauseBuilder _joinClauseBuilder = null;
    /// <summary>
    /// Cache filled on the first SelectQueryData access and never rebuilt afterwards.
    /// </summary>
    private SelectQueryData _selectQueryData = null;
    /// <summary>
    /// Created on the first GroupBy access and reused by later GroupBy accesses until EndQuery.
    /// </summary>
    private GroupByClauseBuilder _groupByClauseBuilder = null;
    /// <summary>
    /// Replaced on every Having access. Each access registers a new HAVING clause with
    /// SelectBuilder.
    /// </summary>
    private HavingClauseBuilder _havingBuilder = null;
    /// <summary>
    /// Pending HAVING item: its column, then its operator, until Value or ConstantValue builds it
    /// into _havingBuilder.
    /// </summary>
    private FluentHavingClauseBuilder _fluentHavingClauseBuilder = null;

    /// <summary>
    /// Projects every column of the data object's table and adds that table as the source. When an
    /// alias is given, the column list is materialised with ToArray and passed with the alias to
    /// DatabaseColumn.Create. Without an alias the columns stay bound to the table itself.
    /// </summary>
    internal static SelectAPI Create( DataObject dataObject, string tableAlias, bool isDistinct )
    {
      SelectAPI query = new SelectAPI();
      TableDefinition table = dataObject.GetTableDefinition();
      IEnumerable<DatabaseColumn> projectedColumns = table.Columns.Select( c => DatabaseColumn.Create( c.ColumnName, table ) );
      IEnumerable<DatabaseColumn> aliasedProjectedColumns = ( tableAlias != null ) ?
        DatabaseColumn.Create( tableAlias, projectedColumns.ToArray() ) :
        projectedColumns;

      query.SelectBuilder.AddProjectedColumns( aliasedProjectedColumns );
      query.SelectBuilder.AddTable( dataObject, tableAlias );
      if( isDistinct )
      {
        query.SelectBuilder.SetIsDistinct();
      }

      return query;
    }

    /// <summary>
    /// Projects only the given columns and adds no table, so the caller must follow with From or a
    /// join to name a source.
    /// </summary>
    internal static SelectAPI Create( IEnumerable<DatabaseColumn> projectedColumns, bool isDistinct )
    {
      SelectAPI query = new SelectAPI();
      query.SelectBuilder.AddProjectedColumns( projectedColumns );
      if( isDistinct )
      {
        query.SelectBuilder.SetIsDistinct();
      }
      return query;
    }

    /// <summary>
    /// Uses an inline view as the source. No columns are projected here, so the projection comes
    /// from whatever SelectBuilder does with the view.
    /// </summary>
    internal static SelectAPI Create( InlineViewBuilder inlineView, bool isDistinct )
    {
      SelectAPI query = new SelectAPI();
      query.SelectBuilder.SetInlineView( inlineView );
      if( isDistinct )
      {
        query.SelectBuilder.SetIsDistinct();
      }
      return query;
    }

    /// <summary>
    /// Replaces the SelectBuilder that the constructor made with the caller's builder. Both share
    /// that builder, so fluent calls here change the caller's query as well.
    /// </summary>
    internal static SelectAPI Create( SelectBuilder selectBuilder, bool suppressParameterization = false )
    {
      return new SelectAPI() { SelectBuilder = selectBuilder, SuppressParameterization = suppressParameterization };
    }

    /// <summary>
    /// Each instance gets its own SelectBuilder, backed by a TableMapFactory that logs through
    /// Logger.Instance.
    /// </summary>
    private SelectAPI()
    {
      TableMapFactory tableMapFactory = new TableMapFactory( Logger.Instance );
      SelectBuilder = new SelectBuilder( tableMapFactory );
    }

    internal SelectBuilder SelectBuilder
    {
      get;
      private set;
    }

    /// <summary>
    /// Creates a fresh instance of T only so its table definition can be added as a source.
    /// </summary>
    public IJoinType From<T>( string alias = null ) where T : DataObject, new()
    {
      SelectBuilder.AddTable( new T(), alias );
      return this;
    }

    public IJoinType From( DataObject dataObject, string alias = null )
    {
      SelectBuilder.AddTable( dataObject, alias );
      return this;
    }

    #region Inline View

    /// <summary>
    /// Only a SelectAPI can be nested. Its SelectBuilder is wrapped in an inline view under the
    /// alias and becomes this query's source. Any other IQuery throws InvalidOperationException.
    /// </summary>
    public IJoinType From( IQuery query, string alias )
    {
      if( query is SelectAPI selectAPI )
      {
        InlineViewBuilder iv = new InlineViewBuilder();
        iv.SetAlias( alias );
        iv.SetQuery( selectAPI.SelectBuilder );
        SelectBuilder.SetInlineView( iv );
        return this;
      }
      else
      {
        throw new InvalidOperationException( "A SelectAPI must be used as an inline view." );
      }
    }

    #endregion

    #region IRHSJoin

    /// <summary>
    /// Ends a join condition that has no explicit right-hand operand. It requires that a left-hand
    /// Column and an operator have been set; otherwise _fluentJoinClauseBuilder is null.
    /// </summary>
    IPostRHSJoin IRHSJoin.Value
    {
      get
      {
        _fluentJoinClauseBuilder.Build( _joinClauseBuilder );
        return this;
      }
    }

    #endregion

    #region IJoinBeginScope

    /// <summary>
    /// Join connectors and scopes go straight into the current join clause, not into the pending
    /// condition.
    /// </summary>
    IJoinBeginScope IJoinConnector.And
    {
      get { _joinClauseBuilder.AddAndConnector(); return this; }
    }

    IJoinBeginScope IJoinConnector.Or
    {
      get { _joinClauseBuilder.AddOrConnector(); return this; }
    }

    IPostRHSJoin IJoinEndScopedConstraint.EndScope
    {
      get { _joinClauseBuilder.AddEndScope(); return this; }
    }

    /// <summary>
    /// Changes no state. It only narrows the chain to the condition-building interface.
    /// </summary>
    public IJoinBeginScope On 
    {  
      get 
      { 
        return this; 
      } 
    }

    /// <summary>
    /// Each join operator property only tags the pending condition. Nothing is added to the join
    /// clause until a right-hand value completes it.
    /// </summary>
    IRHSJoin IJoinOperator.Equals
    {
      get
      {
        _fluentJoinClauseBuilder.AddOperator( Operator.Equal );
        return this;
      }
    }

    IRHSJoin IJoinOperator.NotEquals
    {
      get
      {
        _fluentJoinClauseBuilder.AddOperator( Operator.NotEqual );
        return this;
      }
    }

    IRHSJoin IJoinOperator.GreaterThan
    {
      get
      {
        _fluentJoinClauseBuilder.AddOperator( Operator.GreaterThan );
        return this;
      }
    }

    IRHSJoin IJoinOperator.GreaterThanEquals
    {
      get
      {
        _fluentJoinClauseBuilder.AddOperator( Operator.GreaterThanEqual );
        return this;
      }
    }

    IRHSJoin IJoinOperator.LessThan
    {
      get
      {
        _fluentJoinClauseBuilder.AddOperator( Operator.LessThan );
        return this;
      }
    }

    IRHSJoin IJoinOperator.LessThanEquals
    {
      get
      {
        _fluentJoinClauseBuilder.AddOperator( Operator.LessThanEqual );
        return this;
      }
    }

    IRHSJoin IJoinOperator.Like
    {
      get
      {
        _fluentJoinClauseBuilder.AddOperator( Operator.Like );
        return this;
      }
    }

    /// <summary>
    /// Opens a parenthesised group in the current join's condition.
    /// IJoinEndScopedConstraint.EndScope closes it.
    /// </summary>
    IJoinBeginScope IJoinBeginScopedConstraint.BeginScope
    {
      get { _joinClauseBuilder.AddBeginScope(); return this; }
    }

    /// <summary>
    /// The new join clause becomes current and is registered with SelectBuilder at once. That keeps
    /// the order of calls equal to the order of the joins.
    /// </summary>
    public IJoinCondition InnerJoin<T>( string alias = null ) where T : DataObject, new()
    {
       _joinClauseBuilder = createJoinClauseBuilder( new T(), alias, InternalJoinType.Inner );
      SelectBuilder.AddJoinClause( _joinClauseBuilder );
      return this;
    }

    public IJoinCondition LeftOuterJoin<T>( string alias = null ) where T : DataObject, new()
    {
      _joinClauseBuilder = createJoinClauseBuilder( new T(), alias, InternalJoinType.LeftOuter );
      SelectBuilder.AddJoinClause( _joinClauseBuilder );
      return this;
    }

    public IJoinCondition RightOuterJoin<T>( string alias = null ) where T : DataObject, new()
    { 
     _joinClauseBuilder = createJoinClauseBuilder( new T(), alias, InternalJoinType.RightOuter );
    SelectBuilder.AddJoinClause( _joinClauseBuilder );
    return this;
    }

    /// <summary>
    /// The subquery's SelectBuilder is wrapped in an inline view, built, and joined. The same alias
    /// names both the view and the join. A non-SelectAPI subquery throws.
    /// </summary>
    public IJoinCondition InnerJoin( IQuery subQuery, string alias )
    {
      if( subQuery is SelectAPI selectAPI )
      {
        InlineViewBuilder iv = new InlineViewBuilder();
        iv.SetAlias( alias );
        iv.SetQuery( selectAPI.SelectBuilder );
        _joinClauseBuilder = createJoinClauseBuilder( iv.Build(), alias, InternalJoinType.Inner );
        SelectBuilder.AddJoinClause( _joinClauseBuilder );
        return this; 
      }
      else
      {
        throw new InvalidOperationException( "A SelectAPI must be used as an inline view." );
      }
    }

    public IJoinCondition InnerJoin( DataObject dataObject, string alias = null )
    {
      _joinClauseBuilder = createJoinClauseBuilder( dataObject, alias, InternalJoinType.Inner );
      SelectBuilder.AddJoinClause( _joinClauseBuilder );
      return this;
    }

    public IJoinCondition LeftOuterJoin( IQuery subQuery, string alias )
    {
      if( subQuery is SelectAPI selectAPI )
      {
        InlineViewBuilder iv = new InlineViewBuilder();
        iv.SetAlias( alias );
        iv.SetQuery( selectAPI.SelectBuilder );
        _joinClauseBuilder = createJoinClauseBuilder( iv.Build(), alias, InternalJoinType.LeftOuter );
        SelectBuilder.AddJoinClause( _joinClauseBuilder );
        return this;
      }
      else
      {
        throw new InvalidOperationException( "A SelectAPI must be used as an inline view." );
      }
    }

    public IJoinCondition LeftOuterJoin( DataObject dataObject, string alias = null )
    {
      _joinClauseBuilder = createJoinClauseBuilder( dataObject, alias, InternalJoinType.LeftOuter );
      SelectBuilder.AddJoinClause( _joinClauseBuilder );
      return this;
    }

    public IJoinCondition RightOuterJoin( IQuery subQuery, string alias )
    {
      if( subQuery is SelectAPI selectAPI )
      {
        InlineViewBuilder iv = new InlineViewBuilder();
        iv.SetAlias( alias );
        iv.SetQuery( selectAPI.SelectBuilder );
        _joinClauseBuilder = createJoinClauseBuilder( iv.Build(), alias, InternalJoinType.RightOuter );
        SelectBuilder.AddJoinClause( _joinClauseBuilder );
        return this;
      }
      else
      {
        throw new InvalidOperationException( "A SelectAPI must be used as an inline view." );
      }
    }

    public IJoinCondition RightOuterJoin( DataObject dataObject, string alias = null )
    {
      _joinClauseBuilder = createJoinClauseBuilder( dataObject, alias, InternalJoinType.RightOuter );
      SelectBuilder.AddJoinClause( _joinClauseBuilder );
      return this;
    }

    /// <summary>
    /// Both overloads pass Logger.Instance so that every join clause logs through the shared
    /// logger.
    /// </summary>
    static JoinClauseBuilder createJoinClauseBuilder( DataObject dataObject, string alias, InternalJoinType internalJoinType )
    {

      return new JoinClauseBuilder( dataObject, alias, internalJoinType, Logger.Instance );
    }

    static JoinClauseBuilder createJoinClauseBuilder( InlineView inlineView, string alias, InternalJoinType internalJoinType )
    {
      return new JoinClauseBuilder( inlineView, alias, internalJoinType, Logger.Instance );
    }

    /// <summary>
    /// Completes the pending join condition with a constant right-hand side and writes it into the
    /// current join clause.
    /// </summary>
    IPostRHSJoin IRHSJoin.ConstantValue( object constval )
    {
      _fluentJoinClauseBuilder.Build( constval, _joinClauseBuilder );
      return this;
    }

    /// <summary>
    /// Boxes the typed value and forwards it to the object overload, so both overloads build the
    /// same way.
    /// </summary>
    IPostRHSJoin IRHSJoin.ConstantValue<T>( T constval )
    {
      return ( (IRHSJoin)this ).ConstantValue( (object)constval );
    }

    /// <summary>
    /// Completes the pending condition with a column right-hand side, for example a join of one
    /// table's key to another table's key.
    /// </summary>
    IPostRHSJoin IJoinColumn<IPostRHSJoin>.Column( DatabaseColumn column )
    {
      _fluentJoinClauseBuilder.Build( column, _joinClauseBuilder );
      return this;
    }

    IPostRHSJoin IJoinColumn<IPostRHSJoin>.Column( string tableAlias, DatabaseColumn column )
    {
      _fluentJoinClauseBuilder.Build( DatabaseColumn.Create( tableAlias, column ), _joinClauseBuilder );
      return this;
    }

    /// <summary>
    /// Starts a new join condition. Any unfinished pending condition is discarded.
    /// </summary>
    IJoinOperator IJoinColumn<IJoinOperator>.Column( DatabaseColumn column )
    {
      _fluentJoinClauseBuilder = new FluentJoinClauseBuilder( column );
      return this;
    }

    IJoinOperator IJoinColumn<IJoinOperator>.Column( string tableAlias, DatabaseColumn column )
    {
      _fluentJoinClauseBuilder = new FluentJoinClauseBuilder( DatabaseColumn.Create( tableAlias, column ) );
      return this;
    }

    #endregion

    #region WhereBuilderItem

    /// <summary>
    /// Every access creates and registers a new WHERE clause, so calling Where twice registers two
    /// clauses rather than extending the first.
    /// </summary>
    public IWhereColumn<IWhereOperator> Where
    {
      get { _whereClauseBuilder = new WhereClauseBuilder( Logger.Instance ); SelectBuilder.AddWhereClause( _whereClauseBuilder ); return this; }
    }

    /// <summary>
    /// Operator properties only set the operator of the pending item. Each returns the interface
    /// for the operand it allows: Is/IsNot allow null forms, In/NotIn allow value lists or
    /// subqueries, and the flag operators allow constants only.
    /// </summary>
    public IWhereValue NotEquals { get { _fluentWhereItemBuilder.AddOperator( Operator.NotEqual ); return this; } }
    public IWhereValue GreaterThan { get { _fluentWhereItemBuilder.AddOperator( Operator.GreaterThan ); return this; } }
    public IWhereValue GreaterThanEquals { get { _fluentWhereItemBuilder.AddOperator( Operator.GreaterThanEqual ); return this; } }
    public IWhereValue LessThan { get { _fluentWhereItemBuilder.AddOperator( Operator.LessThan ); return this; } }
    public IWhereValue LessThanEquals { get { _fluentWhereItemBuilder.AddOperator( Operator.LessThanEqual ); return this; } }
    public IWhereValue Like { get { _fluentWhereItemBuilder.AddOperator( Operator.Like ); return this; } }
    public INullWhereValue Is { get { _fluentWhereItemBuilder.AddOperator( Operator.Is ); return this; } }
    public INullWhereValue IsNot { get { _fluentWhereItemBuilder.AddOperator( Operator.IsNot ); return this; } }
    public IWhereInClauseValue In { get { _fluentWhereItemBuilder.AddOperator( Operator.In ); return this; } }
    public IWhereInClauseValue NotIn { get { _fluentWhereItemBuilder.AddOperator( Operator.NotIn ); return this; } }
    public IWhereConstantValue HasFlagSet { get { _fluentWhereItemBuilder.AddOperator( Operator.HasFlagSet ); return this; } }
    public IWhereConstantValue FlagNotSet { get { _fluentWhereItemBuilder.AddOperator( Operator.FlagNotSet ); return this; } }
    /// <summary>
    /// Makes the same Build call as Value, with no explicit operand.
    /// </summary>
    public IPostWhereValue Null { get { _fluentWhereItemBuilder.Build( _whereClauseBuilder, false ); return this; } }
    public IPostWhereValue NullOrEmpty { get { _fluentWhereItemBuilder.BuildIsNullOrEmpty( _whereClauseBuilder ); return this; } }

    public IPostWhereValue Value { get { _fluentWhereItemBuilder.Build( _whereClauseBuilder, false ); return this; } }

    /// <summary>
    /// These two members pass true as the last Build argument. Every other where-value member
    /// passes false.
    /// </summary>
    internal IPostWhereValue CaseInsensitiveStringConstantValue( object constval ) { _fluentWhereItemBuilder.Build( constval, _whereClauseBuilder, true ); return this; }
    internal IPostWhereValue CaseInsensitiveStringValue { get { _fluentWhereItemBuilder.Build( _whereClauseBuilder, true ); return this; } }
    /// <summary>
    /// Opens and closes parenthesised groups directly in the current WHERE clause.
    /// </summary>
    public IWhereBeginScope BeginScope { get { _whereClauseBuilder.AddBeginScope(); return this; } }
    public IPostWhereValue EndScope { get { _whereClauseBuilder.AddEndScope(); return this; } }

    /// <summary>
    /// The AND connector is added only when the clause already has items. For example, in
    /// Where.And.Column(x), the And adds nothing because no item precedes it.
    /// </summary>
    public IWhereColumn<IWhereOperator> And
    {
      get
      {
        if( _whereClauseBuilder.AnyWhereItems() )
        {
          _whereClauseBuilder.AddAndConnector();
        }
        return this;
      }
    }
    public IWhereColumn<IWhereOperator> Or
    {
      get
      {
        if( _whereClauseBuilder.AnyWhereItems() )
        {
          _whereClauseBuilder.AddOrConnector();
        }
        return this;
      }
    }
    /// <summary>
    /// Try not to use this!
    /// </summary>
    public IPostWhereValue Values { get { _fluentWhereItemBuilder.Build( _whereClauseBuilder, false ); return this; } }

    /// <summary>
    /// Explicit implementation, so this Equals property is reached only through IWhereOperator.
    /// </summary>
    IWhereValue IWhereOperator.Equals { get { _fluentWhereItemBuilder.AddOperator( Operator.Equal ); return this; } }

    /// <summary>
    /// Completes the pending item with another column as its operand, comparing two columns instead
    /// of a column and a value.
    /// </summary>
    public IPostWhereValue Column( DatabaseColumn column ) { _fluentWhereItemBuilder.Build( column, _whereClauseBuilder, false ); return this; }

    public IPostWhereValue Column( string tableAlias, DatabaseColumn column )
    {
      _fluentWhereItemBuilder.Build( DatabaseColumn.Create( tableAlias, column ), _whereClauseBuilder, false );
      return this;
    }
    public IPostWhereValue ConstantValue( object constval ) { _fluentWhereItemBuilder.Build( constval, _whereClauseBuilder, false ); return this; }

    public IPostWhereValue ConstantValue<T>( T constval ) { return ConstantValue( (object)constval ); }

    /// <summary>
    /// Null or DBNull anywhere in the list is rejected before the list is built, because the IN
    /// clause does not support them. A null array makes the LINQ Any call throw
    /// ArgumentNullException.
    /// </summary>
    public IPostWhereValue ConstantValues( params object[] constValues )
    {
      if( constValues.Any( val => val == null || val is DBNull ) )
      {
        throw new ArgumentException( "IN clause does not support NULL values; see operator 'Is.Null' if this was the intention." );
      }
      InClauseList inClauseList = InClauseList.TryCreateInClauseList( constValues );
      _fluentWhereItemBuilder.Build( inClauseList, _whereClauseBuilder, false );
      return this;
    }

    /// <summary>
    /// Stores the row count on SelectBuilder and puts a placeholder into the WHERE clause. A Where
    /// call must already have created _whereClauseBuilder.
    /// </summary>
    public IPostWhereValue MAXROWCOUNT( int rowCount )
    {
      SelectBuilder.AddMaxRowCount( rowCount );
      _whereClauseBuilder.AddMaxRowCountPlaceHolder();
      return this;
    }
    #endregion

    #region ExistsClauseItem

    /// <summary>
    /// Starts a new pending WHERE item for this column and discards any unfinished one.
    /// </summary>
    IWhereOperator IWhereColumn<IWhereOperator>.Column( DatabaseColumn column ) { _fluentWhereItemBuilder = new FluentWhereItemBuilder( column ); return this; }

    IWhereOperator IWhereColumn<IWhereOperator>.Column( string tableAlias, DatabaseColumn column )
    {
      _fluentWhereItemBuilder = new FluentWhereItemBuilder( DatabaseColumn.Create( tableAlias, column ) );
      return this;
    }
    /// <summary>
    /// EXISTS and NOT EXISTS take no left-hand column, so they start a new pending item that has
    /// only an operator. InQuery and NotInQuery instead reuse the column already pending.
    /// </summary>
    public IPostWhereValue NotExists( ISubQuery query ) { _fluentWhereItemBuilder = new FluentWhereItemBuilder(); _fluentWhereItemBuilder.AddOperator( Operator.NotExists ); return addQuery( query ); }

    public IPostWhereValue NotInQuery( ISubQuery query ) { _fluentWhereItemBuilder.AddOperator( Operator.NotIn ); return addQuery( query ); }
    public IPostWhereValue Exists( ISubQuery query ) { _fluentWhereItemBuilder = new FluentWhereItemBuilder(); _fluentWhereItemBuilder.AddOperator( Operator.Exists ); return addQuery( query ); }

    public IPostWhereValue InQuery( ISubQuery query ) { _fluentWhereItemBuilder.AddOperator( Operator.In ); return addQuery( query ); }

    /// <summary>
    /// The subquery's builder becomes the operand of the pending item, which is then built into the
    /// current WHERE clause.
    /// </summary>
    private IPostWhereValue addQuery( ISubQuery query )
    {
      _fluentWhereItemBuilder.Build( query.Properties.SubQueryBuilder, _whereClauseBuilder );
      // The outer query keeps parameter suppression once any added subquery requires it.
      SuppressParameterization = SuppressParameterization || query.Properties.IsParameterSuppressionRequired;
      return this;
    }

    #endregion

    #region Union

    /// <summary>
    /// Stores the other query's SelectBuilder itself, not a copy. Changes made to that query later
    /// still reach this union. A non-SelectAPI query throws.
    /// </summary>
    public IUnion Union( IQuery unionQuery )
    {
      if( unionQuery is SelectAPI selectAPI )
      {
        UnionBuilder union = new UnionBuilder( selectAPI.SelectBuilder );
        this.SelectBuilder.AddUnion( union );
        return this;
      }
      else
      {
        throw new InvalidOperationException( "A SelectAPI must be used as the union query." );
      }
    }

    public IUnion UnionAll( IQuery unionQuery )
    {
      if( unionQuery is SelectAPI selectAPI )
      {
        UnionBuilder union = new UnionBuilder( selectAPI.SelectBuilder );
        // Marks this union as UNION ALL; Union leaves the mark off.
        union.IsUnionAll();
        this.SelectBuilder.AddUnion( union );
        return this;
      }
      else
      {
        throw new InvalidOperationException( "A SelectAPI must be used as the union query." );
      }
    }

    #endregion

    #region SubQueryProperties
    /// <summary>
    /// Returns a new snapshot on each access. It carries the current suppression flag and this
    /// query's live SelectBuilder.
    /// </summary>
    public SubQueryProperties Properties
    {
      get { return new SubQueryProperties( SuppressParameterization, SelectBuilder ); }
    }
    #endregion SubQueryProperties

    #region OrderBy
    /// <summary>
    /// Order Ascending by one or more columns.
    /// </summary>
    public IJoinColumn<IPostSort> OrderAscendingBy
    {
      // Sets the direction used by every Column call that follows, until the direction is picked
      // again.
      get { _fluentOrderByItemBuilder = new FluentOrderByItemBuilder( OrderType.Ascending ); return this; }
    }

    /// <summary>
    /// Order Descending by one or more columns.
    /// </summary>
    public IJoinColumn<IPostSort> OrderDescendingBy
    {
      get { _fluentOrderByItemBuilder = new FluentOrderByItemBuilder( OrderType.Descending ); return this; }
    }

    /// <summary>
    /// Makes sure the shared ORDER BY clause exists, then adds this column with the pending
    /// direction.
    /// </summary>
    IPostSort IJoinColumn<IPostSort>.Column( DatabaseColumn column )
    {
      initializeOrderBy();

      _fluentOrderByItemBuilder.Build( _orderByClauseBuilder, column );
      return this;
    }

    /// <summary>
    /// Qualifies the column with the alias and forwards it to the other overload. There,
    /// initializeOrderBy finds the clause already created and does nothing.
    /// </summary>
    IPostSort IJoinColumn<IPostSort>.Column( string tableAlias, DatabaseColumn column )
    {
      initializeOrderBy();
      ((IJoinColumn<IPostSort>)this).Column( DatabaseColumn.Create( tableAlias, column ) );
      return this;
    }

    /// <summary>
    /// The null check gives one ORDER BY clause per building session. After EndQuery resets the
    /// field, the next ordering call registers a new clause.
    /// </summary>
    private void initializeOrderBy()
    {
      if( _orderByClauseBuilder == null )
      {
        _orderByClauseBuilder = new OrderByClauseBuilder();
        SelectBuilder.AddOrderByClause( _orderByClauseBuilder );
      }
    }
    #endregion OrderBy

    #region GroupBy
    /// <summary>
    /// Creates and registers the GROUP BY clause only on first use, so repeated GroupBy accesses
    /// add columns to the same clause.
    /// </summary>
    public IJoinColumn<IPostGroupBy> GroupBy
    {
      get
      {
        if( _groupByClauseBuilder == null )
        {
          _groupByClauseBuilder = new GroupByClauseBuilder();
          SelectBuilder.AddGroupByClause( _groupByClauseBuilder );
        }

        return this;
      }
    }

    /// <summary>
    /// Group columns go straight into the clause. There is no pending item because a grouping has
    /// no operator or value.
    /// </summary>
    IPostGroupBy IJoinColumn<IPostGroupBy>.Column( DatabaseColumn column )
    {
      _groupByClauseBuilder.AddGroupByColumn( column );

      return this;
    }
    IPostGroupBy IJoinColumn<IPostGroupBy>.Column( string tableAlias, DatabaseColumn column )
    {
      _groupByClauseBuilder.AddGroupByColumn( DatabaseColumn.Create( tableAlias, column ) );

      return this;
    }
    #endregion GroupBy

    #region Having
    public IJoinColumn<IHavingOperator> Having
    {
      get
      { 
        _havingBuilder = new HavingClauseBuilder(); 
        SelectBuilder.AddHavingClause( _havingBuilder ); 
        return this; 
      }
    }

    /// <summary>
    /// Both overloads start a new pending HAVING item through havingColumn. The aliased overload
    /// qualifies the column first.
    /// </summary>
    IHavingOperator IJoinColumn<IHavingOperator>.Column( DatabaseColumn column )
    {   
        return havingColumn( column );
    }

    IHavingOperator IJoinColumn<IHavingOperator>.Column( string tableAlias, DatabaseColumn column )
    {
       return havingColumn( DatabaseColumn.Create( tableAlias, column ) ); 
    }

    private IHavingOperator havingColumn(DatabaseColumn column)
    {
       _fluentHavingClauseBuilder = new FluentHavingClauseBuilder( column ); 
      return this;
    }

    /// <summary>
    /// HAVING operator properties only tag the pending item. Value or ConstantValue then builds it
    /// into the current HAVING clause.
    /// </summary>
    IHavingValue IHavingOperator.Equals { get { _fluentHavingClauseBuilder.AddOperator( Operator.Equal ); return this; } }
    IHavingValue IHavingOperator.NotEquals { get { _fluentHavingClauseBuilder.AddOperator( Operator.NotEqual ); return this; } }
    IHavingValue IHavingOperator.GreaterThan { get { _fluentHavingClauseBuilder.AddOperator( Operator.GreaterThan ); return this; } }
    IHavingValue IHavingOperator.GreaterThanEquals { get { _fluentHavingClauseBuilder.AddOperator( Operator.GreaterThanEqual ); return this; } }
    IHavingValue IHavingOperator.LessThan { get { _fluentHavingClauseBuilder.AddOperator( Operator.LessThan ); return this; } }
    IHavingValue IHavingOperator.LessThanEquals { get { _fluentHavingClauseBuilder.AddOperator( Operator.LessThanEqual ); return this; } }
    IPostHaving IHavingValue.ConstantValue( object value ) { _fluentHavingClauseBuilder.Build( _havingBuilder, value ); return this; }
    IPostHaving IHavingValue.Value { get { _fluentHavingClauseBuilder.Build( _havingBuilder ); return this; } }

    /// <summary>
    /// Unlike the WHERE connectors, these always add AND or OR, even when the clause has no items
    /// yet.
    /// </summary>
    IJoinColumn<IHavingOperator> Meldanix.Data.StaticQuery.IHavingConnector.And { get { _havingBuilder.AddAndConnector(); return this; } }
    IJoinColumn<IHavingOperator> Meldanix.Data.StaticQuery.IHavingConnector.Or { get { _havingBuilder.AddOrConnector(); return this; } }
    #endregion Having

    #region Properties

    /// <summary>
    /// Built from SelectBuilder on first access and cached. Every member that reads SelectQuery or
    /// LoaderInformation therefore freezes the query as it stands at that moment.
    /// </summary>
    internal SelectQueryData SelectQueryData
    {
      get
      {
        if( _selectQueryData == null )
        {
          _selectQueryData = SelectBuilder.Build();
        }

        return _selectQueryData;
      }
    }

    internal SelectQuery SelectQuery
    {
      get
      {
        return SelectQueryData.SelectQuery;
      }
    }

    internal LoaderInformation LoaderInformation
    {
      get
      {
        return SelectQueryData.LoaderInformation;
      }
    }

    /// <summary>
    /// Returns the original query. End of Query Building statement.
    /// </summary>
    public IQuery EndQuery
    {
      // Clears only the per-clause builders. Clauses already registered with SelectBuilder, the
      // cached query data and SelectBuilder itself stay, and the same object is returned.
      get
      {
        _fluentJoinClauseBuilder = null;
        _fluentOrderByItemBuilder = null;
        _fluentWhereItemBuilder = null;
        _joinClauseBuilder = null;
        _whereClauseBuilder = null;
        _orderByClauseBuilder = null;
        _fluentHavingClauseBuilder = null;
        _havingBuilder = null;
        _groupByClauseBuilder = null;

        return this;
      }
    }

    /// <summary>
    /// Routes the interface property to the inherited SuppressParameterization flag. addQuery also
    /// raises that flag when a subquery requires it.
    /// </summary>
    bool IQuery.SuppressParameterization
    {
      set
      {
        SuppressParameterization = value;
      }
      get
      {
        return SuppressParameterization;
      }
    }
    #endregion

    #region IDebugString
    /// <summary>
    /// Compiles through the base class's logged compiled query with the given placeholder values
    /// and the true flag, and returns only the resulting SQL text.
    /// </summary>
    public string GetDebugString( DatabaseProperties props, params object[] placeholderValues )
    {
      CompiledQuery compiled = GetLoggedCompiledQuery( props ).GetCompiledQuery( placeholderValues, true );
      return compiled.SqlText;
    }
    #endregion

    #region BuildQuery

    /// <summary>
    /// Ignores identityProvider. It compiles the cached SelectQuery with the given provider, which
    /// builds the query data if that has not happened yet.
    /// </summary>
    private protected override CompiledQuery BuildCompiledQuery( QueryBuilderProvider queryProvider , DataProvider.DatabaseManagement.IdentityProvider identityProvider)
      => SelectQuery.CompileQuery( queryProvider );
    #endregion
    #region IEquatable<IQuery>

    /// <summary>
    /// A non-SelectAPI argument becomes null through the as cast, so the comparison returns false.
    /// </summary>
    public bool Equals( IQuery other )
      => Equals( other as SelectAPI );

    /// <summary>
    /// A null argument gives false, and the same instance gives true. Any other pair compares the
    /// built SelectQuery objects, which forces both queries to build and cache their data.
    /// </summary>
    public bool Equals( SelectAPI other )
    {
      if( other == null )
      {
        return false;
      }
      if( this == other )
      {
        return true;
      }

      return SelectQuery.Equals( other.SelectQuery );
    }

    /// <summary>
    /// Uses the same SelectQuery as Equals, so two queries that compare equal also share a hash
    /// code.
    /// </summary>
    public override int GetHashCode()
      => SelectQuery.GetHashCode();

    public override bool Equals( object obj )
      => Equals( obj as SelectAPI );

    #endregion

    #region Misc. Public Members

    /// <summary>
    /// Reads the projected columns from the built loader information, so accessing this also
    /// triggers and caches the build.
    /// </summary>
    public IEnumerable<DatabaseColumn> ProjectedColumns
    {
      get 
      {
        return LoaderInformation.ProjectedColumns;
      }
    }

    #endregion
  }
}
