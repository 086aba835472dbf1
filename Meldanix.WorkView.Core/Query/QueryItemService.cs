/*
 * Turns WorkView filter definitions into query objects and hands out the caches those queries are
 * kept in. Factory methods build join tables, join columns, chained joins, query items, query-info
 * nodes and trees. GenerateWhereClause and GenerateJoinWhereClause walk an ordered list of filter
 * constraints with a stack of clause-plus-connector entries, so that parentheses become nested
 * clauses. The order-clause methods map filter sorts to sort columns. Plain clauses resolve a data
 * address by its first numeric segment. Join clauses resolve the whole address path to a column of
 * an aliased join table.
 */
using System;
using System.Linq;
using Meldanix.Core;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using FenteLor;
using Meldanix.WorkView.Core.Guards;
using Meldanix.WorkView.Internal;
using Meldanix.WorkView.Providers;
using Meldanix.WorkView.Services;
using Meldanix.WorkView.Solutions;
using OrderClause = Meldanix.Data.Legacy.OrderClause;
using OrderType = Meldanix.Data.Legacy.OrderType;

namespace Meldanix.WorkView.Core.Query
{
	/// <summary>
	/// Keeps no query state of its own: screen query caches live in per-session state, and object
	/// and filter query caches live in the server cache returned for the session's data source
	/// name.
	/// </summary>
	internal class QueryItemService : IQueryItemService
	{
		private readonly IClassProvider _classProvider;
		private readonly IAttributeProvider _attributeProvider;
		private readonly IComponentManager _componentManager;
		private readonly ILegacyWorkView _legacyWorkView;
		private readonly ISessionStateService _sessionStateService;

		public QueryItemService( IComponentManager componentManager, IClassProvider classProvider,
			IAttributeProvider attributeProvider, ISessionStateService sessionStateService,
			ILegacyWorkView legacyWorkView )
		{
			_classProvider = classProvider;
			_attributeProvider = attributeProvider;
			_componentManager = componentManager;
			_legacyWorkView = legacyWorkView;
			_sessionStateService = sessionStateService;
		}

		/// <summary>
		/// Used only as the lazy factory passed to TryAddItem, so a cache is built only when its
		/// key is not yet present.
		/// </summary>
		private QueryCache CreateQueryCache()
		{
			return new QueryCache();
		}

		public IQueryJoinTable CreateQueryJoinTable( JoinTable joinTable, string tableAlias )
		{
			return new QueryJoinTable( joinTable, tableAlias );
		}

		public IQueryJoinColumn CreateQueryJoinColumn( IQueryJoinTable queryJoinTable, JoinColumn joinColumn )
		{
			return new QueryJoinColumn( queryJoinTable, joinColumn );
		}

		public IQueryJoinColumn CreateQueryJoinColumn( IQueryJoinTable queryJoinTable, string columnName )
		{
			return new QueryJoinColumn( queryJoinTable, columnName );
		}

		/// <summary>
		/// The four overloads let either side be a table or an earlier join, so joins can be
		/// chained; each passes this service so the join can call back into it.
		/// </summary>
		public IQueryJoin CreateQueryJoin( IQueryJoinTable left, IQueryJoinTable right, JoinType type )
		{
			return new QueryJoin( left, right, type, this );
		}

		public IQueryJoin CreateQueryJoin( IQueryJoin leftPreviousJoin, IQueryJoinTable right, JoinType type )
		{
			return new QueryJoin( leftPreviousJoin, right, type, this );
		}

		public IQueryJoin CreateQueryJoin( IQueryJoinTable left, IQueryJoin rightPreviousJoin, JoinType type )
		{
			return new QueryJoin( left, rightPreviousJoin, type, this );
		}

		public IQueryJoin CreateQueryJoin( IQueryJoin leftPreviousJoin, IQueryJoin rightPreviousJoin,
			JoinType type )
		{
			return new QueryJoin( leftPreviousJoin, rightPreviousJoin, type, this );
		}

		/// <summary>
		/// Overload for the plain case, taking a single-table where clause and order clause plus
		/// column definitions.
		/// </summary>
		public IQueryItem CreateQueryItem( GeneratedJoin generatedJoin, IQueryJoinTable mainTable, TableDefinition td,
			WorkViewCaseSensitiveWhereClause whereClause, OrderClause orderClause, System.Collections.Generic.List<string> columnDataAddresses,
			System.Collections.Generic.List<ColumnDefinition> columnDefinitions )
		{
			return new QueryItem( generatedJoin, mainTable, td, whereClause, orderClause, columnDataAddresses, columnDefinitions );
		}

		/// <summary>
		/// Join variant, taking the join-aware where and order clauses and no column definitions.
		/// </summary>
		public IQueryItem CreateQueryItem( GeneratedJoin generatedJoin, IQueryJoinTable mainTable,
			TableDefinition td, WorkViewCaseSensitiveJoinWhereClause joinWhereClause, JoinOrderClause joinOrderClause, System.Collections.Generic.List<string> columnDataAddresses )
		{
			return new QueryItem( generatedJoin, mainTable, td, joinWhereClause, joinOrderClause, columnDataAddresses );
		}

		public IQueryInfoNode CreateStockAttributeNode( IStockAttribute stockAttr, string alias, IQueryInfoNode parent )
		{
			return new StockAttributeNode( stockAttr, alias, parent, this, _classProvider, _attributeProvider );
		}

		public IQueryInfoNode CreateAttributeNode( IAttribute attr, string alias )
		{
			return new AttributeNode( attr, alias, this, _classProvider, _attributeProvider );
		}

		public IQueryInfoNode CreateRelationshipNode( IAttribute attr, string alias )
		{
			return new RelationshipNode( attr, alias, this, _classProvider, _attributeProvider );
		}

		public IQueryInfoNode CreateRelationshipNode( IClass wvClass )
		{
			return new RelationshipNode( wvClass, this, _classProvider, _attributeProvider );
		}

		public IQueryInfoTree CreateQueryInfoTree( ISession session, IClass wvClass, IDataAddressList addressList,
			IDataAddressList fixedConstraints, IDataAddressList filterSorts )
		{
			// Every tree overload first builds a root relationship node for the class and hands it
			// to the tree.
			IQueryInfoNode root = CreateRelationshipNode( wvClass );
			return new QueryInfoTree( session, wvClass, addressList, fixedConstraints, filterSorts, root,
				_classProvider, _attributeProvider );
		}

		public IQueryInfoTree CreateQueryInfoTree( ISession session, IScreen screen, IClass wvClass,
			IDataAddressList addressList )
		{
			IQueryInfoNode root = CreateRelationshipNode( wvClass );
			return new QueryInfoTree( session, screen, wvClass, addressList, this, root, _classProvider,
				_attributeProvider );
		}

		public IQueryInfoTree CreateQueryInfoTree( ISession session, IClass wvClass, string[] addressList )
		{
			IQueryInfoNode root = CreateRelationshipNode( wvClass );
			return new QueryInfoTree( session, wvClass, addressList, this, root, _classProvider,
				_attributeProvider );
		}

		public IQueryCache GetScreenQueries( ISession session )
		{
			IQueryCache cache;
			// The cache is stored in session state, so each session gets its own screen query
			// cache, created on first request.
			_sessionStateService.TryAddItem( session, ServerCacheKeys.CacheKeyUserScreenQueries,
				() => CreateQueryCache(), out cache );
			return cache;
		}

		public IQueryCache GetObjectQueries( ISession session )
		{
			IQueryCache cache;
			// The cache is keyed by the session's data source name rather than by session.
			Meldanix.Core.Globals.GetCache( session.DataSourceName).TryAddItem( ServerCacheKeys.CacheKeyUserObjectQueries,
				() => CreateQueryCache(), out cache );
			return cache;
		}

		public IQueryCache GetFilterQueries( ISession session )
		{
			var serverCache = Meldanix.Core.Globals.GetCache( session.DataSourceName);

			var queries = serverCache.GetItem( ServerCacheKeys.CacheKeyFilterQueries ) as IQueryCache;
			// The value returned is whatever TryAddItem yields through its out parameter: either
			// the existing cache or a newly created one.
			serverCache.TryAddItem( ServerCacheKeys.CacheKeyFilterQueries, () => CreateQueryCache(),
				out queries );

			return queries;
		}

		public void ClearFilterQuery( ISession session, IFilter filter )
		{
			var queries = GetFilterQueries( session );
			// Filter queries are cached under the filter's ID, so this drops the cached query for
			// that one filter.
			queries.RemoveItem( filter.ID );
		}

		/// <summary>
		/// Stack entries hold an open group's clause and the connector that joins it to what
		/// follows. Example: A(And), B with one left paren and Or, C with one right paren. A is
		/// pushed as {A, And}; B opens {B, Or}; C is popped into B with Or, giving (B Or C); the
		/// close pops {A, And} and adds the group with And, leaving A And (B Or C).
		/// </summary>
		public WorkViewCaseSensitiveWhereClause GenerateWhereClause( ISession session,
			ICoreObjectList<IFilterConstraint> filterConstraints )
		{
			// An empty constraint list yields null rather than an empty clause, so callers must
			// handle null.
			if ( filterConstraints.Count == 0 )
			{
				return null;
			}

			var stack = new System.Collections.Generic.Stack<WhereClauseProps>();

			for ( var i = 0; i < filterConstraints.Count; i++ )
			{
				var constraint = filterConstraints[ i ];
				// A constraint's own connector links it to the next constraint, not to the
				// previous one; it is only used once the next constraint arrives.
				var conn = WorkViewUtility.wvConnectorToMeldanixDataConnector( constraint.ConnectorFlags );

				if ( stack.Count == 0 )
				{
					// For the first constraint, equal left and right counts (such as "(A)") are
					// treated as having no parentheses.
					if ( constraint.LeftParenCount > 0 && constraint.LeftParenCount != constraint.RightParenCount )
					{
						for ( var j = 0; j < constraint.LeftParenCount; j++ )
						{
							// Only the innermost of several opened groups gets the constraint; the
							// outer levels stay as empty placeholders.
							if ( j == constraint.LeftParenCount - 1 )
							{
								var whereClause = new WorkViewCaseSensitiveWhereClause();
								buildWhereClause( session, whereClause, constraint, conn );
								stack.Push( new WhereClauseProps( whereClause, conn ) );
							}
							else
							{
								// The -1 connector marks a placeholder. While its clause is empty,
								// a closing group is added to it without a connector, and the
								// connector is then overwritten.
								stack.Push( new WhereClauseProps( new WorkViewCaseSensitiveWhereClause(),
									( Connector ) (-1) ) );
							}
						}
					}
					else
					{
						var whereClause = new WorkViewCaseSensitiveWhereClause();
						buildWhereClause( session, whereClause, constraint, conn );
						stack.Push( new WhereClauseProps( whereClause, conn ) );
					}
				}
				else
				{
					// Opening groups here leaves the previous top entry below, with its connector
					// kept, so that the connector joins it to this group when the group closes.
					if ( constraint.LeftParenCount > 0 && constraint.LeftParenCount > constraint.RightParenCount )
					{
						for ( var j = 0; j < constraint.LeftParenCount; j++ )
						{
							if ( j == constraint.LeftParenCount - 1 )
							{
								var whereClause = new WorkViewCaseSensitiveWhereClause();
								buildWhereClause( session, whereClause, constraint, conn );
								stack.Push( new WhereClauseProps( whereClause, conn ) );
							}
							else
							{
								stack.Push( new WhereClauseProps( new WorkViewCaseSensitiveWhereClause(),
									( Connector ) (-1) ) );
							}
						}
					}
					else
					{
						// Appends this constraint to the current group using the connector stored
						// by the preceding constraint, then stores this constraint's connector for
						// whatever comes next.
						var props = stack.Pop();

						buildWhereClause( session, props.WhereClause, constraint, props.Connector );
						props.Connector = conn;

						// Each surplus right paren closes one group by folding the current clause
						// into the entry below it.
						if ( constraint.RightParenCount > 0 && constraint.RightParenCount > constraint.LeftParenCount )
						{
							for ( var f = 0; f < constraint.RightParenCount; f++ )
							{
								// With nothing below, the current clause is wrapped in a fresh
								// outer clause that becomes the new top.
								if ( stack.Count == 0 )
								{
									var whereClause = new WorkViewCaseSensitiveWhereClause();
									whereClause.Add( props.WhereClause );

									stack.Push( new WhereClauseProps( whereClause, conn ) );
								}
								else
								{
									var popProps = stack.Pop();

									// An empty entry is a placeholder, so the group becomes its
									// first member and no leading connector is added.
									if ( popProps.WhereClause.IsEmpty )
									{
										popProps.WhereClause.Add( props.WhereClause );
									}
									else
									{
										popProps.WhereClause.Add( props.WhereClause, popProps.Connector );
									}

									popProps.Connector = conn;

									// Only the outermost group closed by this constraint is pushed
									// back; the inner levels were folded into it through props.
									if ( f == constraint.RightParenCount - 1 )
									{
										stack.Push( popProps );
									}
									else
									{
										// The filled entry becomes the current clause for the next
										// close, so nested closes fold outward one level each.
										props = popProps;
									}
								}
							}
						}
						else
						{
							// No group closes, so the extended group goes back on top.
							stack.Push( props );
						}
					}
				}
			}

			// Unbalanced parentheses leave more than one open entry, and this is reported as an
			// error instead of returning a partial clause.
			if ( stack.Count != 1 )
			{
				throw new Exception( "Error generating the WhereClause for this Query." );
			}

			return stack.Pop().WhereClause;
		}

		/// <summary>
		/// Adds one constraint to the given clause under the given connector, using the attribute's
		/// column name as the column.
		/// </summary>
		private void buildWhereClause( ISession session, WorkViewCaseSensitiveWhereClause whereClause,
			IFilterConstraint constraint, Connector conn )
		{
			var attrValue = constraint.AttributeValue;
			var dataAddr = constraint.DataAddress;

			// Only the first segment of a dotted address is used; for "12.34" the attribute id is
			// 12.
			if ( dataAddr.Contains( "." ) )
			{
				dataAddr = dataAddr.Substring( 0, dataAddr.IndexOf( '.' ) );
			}

			var id = Convert.ToInt64( dataAddr );
			// Data-source attributes are searched first, then stock attributes, and a throw
			// follows if neither has the id.
			var attr = _attributeProvider.GetAttributes( session.DataSourceName).Find( id );
			if ( attr == null )
			{
				attr = _attributeProvider.GetStockAttributes().Find( id );

				if ( attr == null )
				{
					throw new Exception( "Could not find the specified Attribute for the constraint." );
				}
			}

			var addClause = true;
			// An operator value that no case below matches keeps Equal.
			Meldanix.Data.Operator oper = Meldanix.Data.Operator.Equal;

			switch ( constraint.Operator )
			{
				case wvOperator.Equal:
					oper = Meldanix.Data.Operator.Equal;
					break;

				case wvOperator.GreaterThan:
					oper = Meldanix.Data.Operator.GreaterThan;
					break;

				case wvOperator.GreaterThanEqual:
					oper = Meldanix.Data.Operator.GreaterThanOrEqualTo;
					break;

				case wvOperator.LessThan:
					oper = Meldanix.Data.Operator.LessThan;
					break;

				case wvOperator.LessThanEqual:
					oper = Meldanix.Data.Operator.LessThanOrEqualTo;
					break;

				case wvOperator.NotEqual:
					oper = Meldanix.Data.Operator.NotEqual;
					break;

				case wvOperator.Contain:
					oper = Meldanix.Data.Operator.Contains;
					break;

				case wvOperator.NotContain:
					oper = Meldanix.Data.Operator.NotContains;
					break;

				case wvOperator.IsNull:
					addClause = false;
					// Null tests go through AddNull, and addClause is cleared so no value
					// comparison is added as well.
					whereClause.AddNull( attr.ColumnName, conn, Meldanix.Data.Operator.Equal );
					break;

				case wvOperator.IsNotNull:
					addClause = false;
					whereClause.AddNull( attr.ColumnName, conn, Meldanix.Data.Operator.NotEqual );
					break;

					case wvOperator.In:
					case wvOperator.NotIn:
				addClause = false;

				var subquery = constraint.AttributeValue;

				// A value starting with "(s" or "(S" is passed through whole as a subquery with
				// the In or NotIn subquery operator.
				if ( subquery != null && ( subquery.StartsWith( "(s" ) || subquery.StartsWith( "(S" ) ) )
				{
					oper = constraint.Operator == wvOperator.In ? Meldanix.Data.Operator.InSubquery : Meldanix.Data.Operator.NotInSubquery;
					addClause = true;
				}
				else
				{
					// Otherwise the value is read as a list: "(3,7,x)" with In gives col = 3 Or
					// col = 7, and with NotIn gives col <> 3 And col <> 7.
					var whereClauseSubquery = new WorkViewCaseSensitiveWhereClause();
					if ( !string.IsNullOrEmpty( subquery ) )
					{
						subquery =
							subquery.TrimStart( new char[]
							{
								'('
							} ).TrimEnd( new char[]
							{
								')'
							} );

						var vals = subquery.Split(',');
						foreach ( var val in vals )
						{
							long i = 0;
							// Entries that do not parse as whole numbers, such as "x", are skipped
							// without an error.
							if ( long.TryParse( val, out i ) )
							{
								var sq = new WorkViewCaseSensitiveWhereClause();
								if ( constraint.Operator == wvOperator.In )
								{
									sq.Add( attr.ColumnName, i, Meldanix.Data.Operator.Equal, Meldanix.Data.Connector.Or );
									whereClauseSubquery.Add( sq, Meldanix.Data.Connector.Or );
								}
								else
								{
									sq.Add( attr.ColumnName, i, Meldanix.Data.Operator.NotEqual, Meldanix.Data.Connector.And );
									whereClauseSubquery.Add( sq, Meldanix.Data.Connector.And );
								}
							}
						}
					}

					// This runs even when the list is null or empty, in which case an empty
					// sub-clause is added.
					whereClause.Add( whereClauseSubquery, conn );
				}
				break;

				case wvOperator.Soundex:
				// Soundex constraints are refused with an exception rather than being converted.
				throw new ApplicationException( "Error generating a query using SOUNDEX." );
			}

			if ( addClause )
			{
				whereClause.Add( attr.ColumnName, attrValue, oper, conn );
			}
		}

		/// <summary>
		/// Follows the same stack algorithm as GenerateWhereClause, with join clauses, and resolves
		/// each column through the join's tables.
		/// </summary>
		public WorkViewCaseSensitiveJoinWhereClause GenerateJoinWhereClause( ISession session,
			ICoreObjectList<IFilterConstraint> filterConstraints, IQueryJoin queryJoin )
		{
			if ( filterConstraints.Count == 0 )
			{
				return null;
			}

			var stack = new System.Collections.Generic.Stack<JoinWhereClauseProps>();

			for ( var i = 0; i < filterConstraints.Count; i++ )
			{
				var constraint = filterConstraints[ i ];
				var conn = WorkViewUtility.wvConnectorToMeldanixDataConnector( constraint.ConnectorFlags );

				if ( stack.Count == 0 )
				{
					if ( constraint.LeftParenCount > 0 && constraint.LeftParenCount != constraint.RightParenCount )
					{
						for ( var j = 0; j < constraint.LeftParenCount; j++ )
						{
							if ( j == constraint.LeftParenCount - 1 )
							{
								var joinWhereClause = new WorkViewCaseSensitiveJoinWhereClause();
								buildJoinWhereClause( session, joinWhereClause, constraint, conn, queryJoin );
								stack.Push( new JoinWhereClauseProps( joinWhereClause, conn ) );
							}
							else
							{
								stack.Push( new JoinWhereClauseProps( new WorkViewCaseSensitiveJoinWhereClause(),
									( Connector ) (-1) ) );
							}
						}
					}
					else
					{
						var joinWhereClause = new WorkViewCaseSensitiveJoinWhereClause();
						buildJoinWhereClause( session, joinWhereClause, constraint, conn, queryJoin );
						stack.Push( new JoinWhereClauseProps( joinWhereClause, conn ) );
					}
				}
				else
				{
					if ( constraint.LeftParenCount > 0 && constraint.LeftParenCount > constraint.RightParenCount )
					{
						for ( var j = 0; j < constraint.LeftParenCount; j++ )
						{
							if ( j == constraint.LeftParenCount - 1 )
							{
								var joinWhereClause = new WorkViewCaseSensitiveJoinWhereClause();
								buildJoinWhereClause( session, joinWhereClause, constraint, conn, queryJoin );
								stack.Push( new JoinWhereClauseProps( joinWhereClause, conn ) );
							}
							else
							{
								stack.Push( new JoinWhereClauseProps( new WorkViewCaseSensitiveJoinWhereClause(),
									( Connector ) (-1) ) );
							}
						}
					}
					else
					{
						var props = stack.Pop();

						// As in the plain version, the stored connector of the preceding
						// constraint joins this constraint to the open group.
						buildJoinWhereClause( session, props.JoinWhereClause, constraint, props.Connector, queryJoin );
						props.Connector = conn;

						if ( constraint.RightParenCount > 0 && constraint.RightParenCount > constraint.LeftParenCount )
						{
							for ( var f = 0; f < constraint.RightParenCount; f++ )
							{
								if ( stack.Count == 0 )
								{
									var joinWhereClause = new WorkViewCaseSensitiveJoinWhereClause();

									joinWhereClause.Add( props.JoinWhereClause );

									stack.Push( new JoinWhereClauseProps( joinWhereClause, conn ) );
								}
								else
								{
									var popProps = stack.Pop();

									if ( popProps.JoinWhereClause.IsEmpty )
									{
										popProps.JoinWhereClause.Add( props.JoinWhereClause );
									}
									else
									{
										popProps.JoinWhereClause.Add( props.JoinWhereClause, popProps.Connector );
									}

									popProps.Connector = conn;

									if ( f == constraint.RightParenCount - 1 )
									{
										stack.Push( popProps );
									}
									else
									{
										props = popProps;
									}
								}
							}
						}
						else
						{
							stack.Push( props );
						}
					}
				}
			}

			if ( stack.Count != 1 )
			{
				throw new Exception( "Error generating the JoinWhereClause for this Query." );
			}

			return stack.Pop().JoinWhereClause;
		}

		/// <summary>
		/// Join counterpart of buildWhereClause: the target is a JoinColumn resolved from the full
		/// data address instead of a column name.
		/// </summary>
		private void buildJoinWhereClause( ISession session, WorkViewCaseSensitiveJoinWhereClause joinWhereClause,
			IFilterConstraint constraint, Connector conn, IQueryJoin queryJoin )
		{
			var joinColumn = getJoinColumn( session, constraint.DataAddress, queryJoin );
			var attrValue = constraint.AttributeValue;

			var addClause = true;
			var oper = Meldanix.Data.Operator.Equal;

			switch ( constraint.Operator )
			{
				case wvOperator.Equal:
					oper = Meldanix.Data.Operator.Equal;
					break;

				case wvOperator.GreaterThan:
					oper = Meldanix.Data.Operator.GreaterThan;
					break;

				case wvOperator.GreaterThanEqual:
					oper = Meldanix.Data.Operator.GreaterThanOrEqualTo;
					break;

				case wvOperator.LessThan:
					oper = Meldanix.Data.Operator.LessThan;
					break;

				case wvOperator.LessThanEqual:
					oper = Meldanix.Data.Operator.LessThanOrEqualTo;
					break;

				case wvOperator.NotEqual:
					oper = Meldanix.Data.Operator.NotEqual;
					break;

				case wvOperator.Contain:
					oper = Meldanix.Data.Operator.Contains;
					break;

				case wvOperator.NotContain:
					oper = Meldanix.Data.Operator.NotContains;
					break;

				case wvOperator.IsNull:
					addClause = false;
					joinWhereClause.AddNull( joinColumn, conn, Meldanix.Data.Operator.Equal );
					break;

				case wvOperator.IsNotNull:
					addClause = false;
					joinWhereClause.AddNull( joinColumn, conn, Meldanix.Data.Operator.NotEqual );
					break;

				case wvOperator.In:
				case wvOperator.NotIn:
				addClause = false;

				var subquery = constraint.AttributeValue;

				// A null or empty In/NotIn value adds nothing at all, unlike the plain version.
				if ( !string.IsNullOrEmpty( subquery ) )
				{
					if ( subquery.StartsWith( "(s" ) || subquery.StartsWith( "(S" ) )
					{
						oper = constraint.Operator == wvOperator.In
							       ? Meldanix.Data.Operator.InSubquery
							       : Meldanix.Data.Operator.NotInSubquery;
						addClause = true;
					}
					else
					{
						var isString = false;

						// The type of the constraint's last attribute decides whether list entries
						// are treated as text.
						var type = constraint.LastAttribute.Type;
						if ( type == AttributeType.Character || type == AttributeType.ExtendableCharacter
						     || type == AttributeType.Memo || type == AttributeType.Paragraph )
						{
							isString = true;
						}

						var whereClauseSubquery = new WorkViewCaseSensitiveJoinWhereClause();

						subquery =
							subquery.TrimStart( new char[]
							{
								'('
							} ).TrimEnd( new char[]
							{
								')'
							} );

						var vals = subquery.Split(',');
						foreach ( var inVal in vals )
						{
							var val = inVal;

							if ( isString )
							{
								// For text attributes, bare entries are quoted: 5 becomes '5'. The
								// number parse then fails, so the entry is compared as the string
								// "5".
								if ( val.Length > 0 && val[ 0 ] != '\'' )
								{
									val = "'" + val + "'";
								}
							}

							long i = 0;
							if ( long.TryParse( val, out i ) )
							{
								var sq = new WorkViewCaseSensitiveJoinWhereClause();
								if ( constraint.Operator == wvOperator.In )
								{
									sq.Add( joinColumn, i, Meldanix.Data.Operator.Equal, Meldanix.Data.Connector.Or );
									whereClauseSubquery.Add( sq, Meldanix.Data.Connector.Or );
								}
								else
								{
									sq.Add( joinColumn, i, Meldanix.Data.Operator.NotEqual, Meldanix.Data.Connector.And );
									whereClauseSubquery.Add( sq, Meldanix.Data.Connector.And );
								}
							}
							else if ( ( val.Length >= 2 ) && ( val[ 0 ] == '\'' ) )
							{
								// An entry beginning with two quotes ('') counts as the empty
								// string; otherwise the first and last characters are cut off.
								var strVal = val[ 1 ] == '\'' ? "" : val.Substring( 1, val.Length - 2 );

								var sq1 = new WorkViewCaseSensitiveJoinWhereClause();
								if ( constraint.Operator == wvOperator.In )
								{
									sq1.Add( joinColumn, strVal, Meldanix.Data.Operator.Equal, Meldanix.Data.Connector.Or );
									whereClauseSubquery.Add( sq1, Meldanix.Data.Connector.Or );
								}
								else
								{
									sq1.Add( joinColumn, strVal, Meldanix.Data.Operator.NotEqual, Meldanix.Data.Connector.And );
									whereClauseSubquery.Add( sq1, Meldanix.Data.Connector.And );
								}
							}
						}

						// The list sub-clause is joined to the target under the constraint's
						// connector.
						joinWhereClause.Add( whereClauseSubquery, conn );
					}
				}
				break;

				case wvOperator.Soundex:
				throw new ApplicationException( "Error generating a query using SOUNDEX." );
			}

			if ( addClause )
			{
				joinWhereClause.Add( joinColumn, attrValue, oper, conn );
			}
		}

		/// <summary>
		/// Convenience overload that fills and returns a new clause.
		/// </summary>
		public JoinOrderClause GenerateJoinOrderClause( ISession session,
			System.Collections.Generic.IEnumerable<IFilterSort> filterSorts, IQueryJoin queryJoin )
		{
			var joinOrderClause = new JoinOrderClause();
			GenerateJoinOrderClause( session, filterSorts, joinOrderClause, queryJoin );
			return joinOrderClause;
		}

		public void GenerateJoinOrderClause( ISession session,
			System.Collections.Generic.IEnumerable<IFilterSort> filterSorts, JoinOrderClause joc,
			IQueryJoin queryJoin )
		{
			foreach ( var sort in filterSorts )
			{
				// Sorts use the same address-to-join-column resolution as join constraints.
				var jc = getJoinColumn( session, sort.DataAddress, queryJoin );

				if ( jc == null )
				{
					// An unresolved column fails the whole order clause instead of silently
					// dropping that sort.
					throw new Exception( "Could not resolve the Filter Sort DataAddress." );
				}

				// Any direction other than ASC sorts descending.
				var order = sort.SortDirection == SortType.ASC ? OrderType.Ascending : OrderType.Descending;
				joc.Add( jc, order );
			}
		}

		/// <summary>
		/// Convenience overload that fills and returns a new clause.
		/// </summary>
		public OrderClause GenerateOrderClause( ISession session, System.Collections.Generic.IEnumerable<IFilterSort> filterSorts )
		{
			var orderClause = new OrderClause();
			GenerateOrderClause( session, filterSorts, orderClause );
			return orderClause;
		}

		public void GenerateOrderClause( ISession session, System.Collections.Generic.IEnumerable<IFilterSort> filterSorts,
			OrderClause orderClause )
		{
			foreach ( var sort in filterSorts )
			{
				// Each sort must also implement IFilterSortProperties; otherwise the cast throws
				// InvalidCastException.
				var fsp = ( IFilterSortProperties )sort;

				var dataAddr = fsp.DataAddress;

				// As in buildWhereClause, only the id before the first dot picks the attribute,
				// and the sort uses its column name.
				if ( dataAddr.Contains( "." ) )
				{
					dataAddr = dataAddr.Substring( 0, dataAddr.IndexOf( '.' ) );
				}

				var id = Convert.ToInt64( dataAddr );
				var attr = _attributeProvider.GetAttributes( session.DataSourceName).Find( id );
				if ( attr == null )
				{
					attr = _attributeProvider.GetStockAttributes().Find( id );

					if ( attr == null )
					{
						throw new Exception( "Could not find the specified Attribute for the constraint." );
					}
				}

				var order = fsp.SortDirection == SortType.ASC ? OrderType.Ascending : OrderType.Descending;
				orderClause.Add( attr.ColumnName, order );
			}
		}

		/// <summary>
		/// Maps a dotted address to a table alias and a terminal attribute. "12.34.56" gives alias
		/// "r12_34" and attribute 56; "56" gives alias "inst". The column is then looked up in that
		/// aliased table.
		/// </summary>
		private JoinColumn getJoinColumn( ISession session, string dataAddress, IQueryJoin queryJoin )
		{
			// The guard runs before any parsing, so an address it rejects never reaches the alias
			// logic.
			WVGuard.VerifyIsConstrainableRelationshipAttribute( session.DataSourceName, dataAddress, _attributeProvider );

			long terminalAttrId = 0;
			string tableAlias = string.Empty;
			var lastPeriod = dataAddress.LastIndexOf( '.' );
			if ( lastPeriod > 0 )
			{
				tableAlias = dataAddress.Substring( 0, lastPeriod );

				tableAlias = "r" + tableAlias.Replace( ".", "_" );

				terminalAttrId = Convert.ToInt64( dataAddress.Substring( lastPeriod + 1 ) );
			}
			else
			{
				tableAlias = "inst";
				terminalAttrId = Convert.ToInt64( dataAddress );
			}

			IAttribute attr = null;

			// Ids up to 100 are looked up among stock attributes, which can live on an
			// object-table or class-name alias: "12.5", where stock attribute 5 comes from the
			// object table, resolves to "r12_obj".
			if ( terminalAttrId <= 100 )
			{
				attr = _attributeProvider.GetStockAttributes().Find( terminalAttrId );
				if ( attr.FromObjectTable )
				{
					tableAlias += "_obj";
				}
				else if ( string.Equals( attr.Name, ( string ) rmclass.Columns.CLASSNAME, StringComparison.OrdinalIgnoreCase ) )
				{
					tableAlias += "_cls";
				}
			}
			else
			{
				// Larger ids are looked up among the data source's own attributes, with the alias
				// unchanged.
				attr = _attributeProvider.GetAttributes( session.DataSourceName).Find( terminalAttrId );
			}

			var joinTableList = queryJoin.FindJoinTableBy( tableAlias );

			// The column is picked from the aliased join table by the attribute's column name.
			return joinTableList[ attr.ColumnName ];
		}

		/// <summary>
		/// Entry on the where-clause stack. Connector is mutable because each constraint replaces
		/// it with the connector that joins the group to the next item.
		/// </summary>
		private class WhereClauseProps
		{
			public WorkViewCaseSensitiveWhereClause WhereClause;
			public Connector Connector;

			public WhereClauseProps( WorkViewCaseSensitiveWhereClause whereClause, Connector connector )
			{
				WhereClause = whereClause;
				Connector = connector;
			}
		}

		/// <summary>
		/// Join-clause counterpart of WhereClauseProps, used in the same way by
		/// GenerateJoinWhereClause.
		/// </summary>
		private class JoinWhereClauseProps
		{
			public WorkViewCaseSensitiveJoinWhereClause JoinWhereClause;
			public Connector Connector;

			public JoinWhereClauseProps( WorkViewCaseSensitiveJoinWhereClause joinWhereClause,
				Connector connector )
			{
				JoinWhereClause = joinWhereClause;
				Connector = connector;
			}
		}
	}
}
