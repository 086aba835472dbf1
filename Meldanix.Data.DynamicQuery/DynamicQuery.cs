using Meldanix.Data.DataProvider;
using Meldanix.Data.DataProvider.QueryBuilder;
using Meldanix.Data.StaticQuery;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Meldanix.Data.DynamicQuery
{	
	/// <summary>
	/// The DynamicQuery.  Note that the methods that add components to DynamicQuery simply return void because it largely provides mutability
	/// for the different Select/Where/etc. components that go together to build a
	/// dynamic query.  Making it mutable allows for easy extensibility as you can pass
	/// a DynamicQuery object between methods to add more components.
	/// </summary>
	public sealed class DynamicQuery : System.Collections.IEnumerable
	{
		private Select _select;
		private List<IDynamicJoin> _joinClauses;
		private List<Order> _orderByClauses;
		/// <summary>
		/// Always this. The Add methods write through it, while the compile step reads the fields
		/// directly.
		/// </summary>
		private DynamicQuery _currentQuery;
		private List<UnionBuilder> _unionListProviders;
	    private DynamicQueryWhere _dyanamicQueryWhere;
        private bool _suppressParameterization;
        /// <summary>
        /// Counts the parentheses opened before the next Where arrives. They are applied to that
        /// Where and the count is then reset to zero.
        /// </summary>
        private int _whereLeftParentheses;

		public DynamicQuery()
		{
			_currentQuery = this;
		} 

		/// <summary>
		/// Lets a query be written with a collection initializer (its entries go to the Add
		/// methods); enumerates the Select, Join and Order components added so far.
		/// </summary>
		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			var components = new List<object>();
			if (_select != null)
			{
				components.Add(_select);
			}
			if (_joinClauses != null)
			{
				components.AddRange(_joinClauses);
			}
			if (_orderByClauses != null)
			{
				components.AddRange(_orderByClauses);
			}
			return components.GetEnumerator();
		}

		internal List<UnionBuilder> UnionList
		{
		    get
		    {
		        if (_unionListProviders == null)
		        {		            
		            _unionListProviders = new List<UnionBuilder>();
		        }
		        return _unionListProviders;
		    }
		}

	    private static UnionBuilder createUnionBuilder(IQuery unionQuery)
	    {
	        var query = unionQuery as SelectAPI;
	        // Only SelectAPI exposes a SelectBuilder. Any other IQuery, including a compiled
	        // DynamicQuery, is rejected.
	        if (!(unionQuery is SelectAPI))
	        {
	            throw new InvalidOperationException("Only static queries can be unioned");
	        }
	        return new UnionBuilder(query.SelectBuilder);
	    }

        /// <summary>
        /// Appends the given static query as a UNION query to this dynamic query.  Appending UNION queries effectively
        /// results in duplicates being removed from the final result set. 
        /// <seealso cref="UnionAll(IQuery)"/>
        /// </summary>
        /// <param name="unionQuery">A static query to append to the dynamic query as a UNION.</param>
        public void Union(IQuery unionQuery)
        {
            Guard.VerifyArgumentNotNull(unionQuery, nameof(unionQuery));
            this.UnionList.Add(createUnionBuilder(unionQuery));
        }

        /// <summary>
        /// Appends the given static query as a UNION ALL query to this dynamic query.  Appending UNION ALL queries results
        /// in duplicates being returned.  This is the more efficient version of UNION, since it does not need to filter out
        /// duplicate records from the result set.
        /// <seealso cref="Union(IQuery)"/>
        /// </summary>
        /// <param name="unionQuery">A static query to append to the dynamic query as a UNION ALL.</param>
        public void UnionAll(IQuery unionQuery)
	    {
            Guard.VerifyArgumentNotNull(unionQuery, nameof(unionQuery));
            var builder = createUnionBuilder(unionQuery);
            builder.IsUnionAll();
            this.UnionList.Add(builder);
        }

        /// <summary>
        /// Opens a left parenthesis that is applied to the next <see cref="Where"/> added
        /// to the dynamic query.
        /// </summary>
        public void AddWhereLeftParenthesis()
        {
            _whereLeftParentheses++;
        }

        /// <summary>
        /// Appends a right parenthesis after the last <see cref="Where"/> added to the
        /// dynamic query.
        /// </summary>
        public void AddWhereRightParenthesis()
        {
            // A right parenthesis added before any Where still creates the where list, and it
            // attaches to whatever is added later.
            initializeWhereClauseList();
            _dyanamicQueryWhere.AddTrailingRightParenthesis();
        }

        /// <summary>
        /// Create the list of <see cref="DynamicWhereAPI"/> components that will be combined to
        /// build the where clause for this particular <see cref="DynamicQuery"/> if they do not already
        /// exist.</summary>
        private void initializeWhereClauseList()
        {
        	if (_dyanamicQueryWhere == null)
        	{
				_dyanamicQueryWhere = new DynamicQueryWhere();
			}
		}

		/// <summary>
		/// Sets the Select object of this dynamic query.  Adding another Select object
		/// replaces the previously added one.
		/// </summary>
		/// <param name="selectClause">A read-optimized non-null Select object</param>
		/// <exception cref="System.ArgumentNullException">If selectClause is null</exception>
		public void Add(Select selectClause)
		{
			if (selectClause == null)
			{
				throw new ArgumentNullException(nameof(selectClause), "'Select' components added to DynamicQuery cannot be null");
			}					
			_currentQuery._select = selectClause;
		}

		/// <summary>
		/// Adds a Where object to this dynamic query.  Note that all Where parts without an
		/// explicit connector will be ANDed together.
		/// </summary>
		/// <param name="whereClause">The where object (must be non-null)</param>
		/// <exception cref="System.ArgumentNullException">If the whereClause is null</exception>
		public void Add(Where whereClause)
		{
			Add(whereClause, Connector.And);
		}

	    /// <summary>
	    /// Adds a Where object to this dynamic query with the given connector.
	    /// </summary>
	    /// <param name="whereClause">The where clause to add (must be non-null)</param>
	    /// <param name="connector">The connector used in how this where clause is tied
	    /// to other added where clauses</param>
	    /// <exception cref="System.ArgumentNullException">If the where object is null</exception>
	    /// <seealso cref="AddWhereLeftParenthesis"/>
	    /// <seealso cref="AddWhereRightParenthesis"/>
	    public void Add(Where whereClause, Connector connector)
		{
			if (whereClause == null)
			{
				throw new ArgumentNullException(nameof(whereClause), "'Where' components added to DynamicQuery cannot be null");
			}

		    // Opening scopes are pushed onto the Where itself, so the parentheses count toward
		    // that clause's grouping.
		    for (int i = 0; i < _whereLeftParentheses; i++)
		    {
		        whereClause.AddBeginScope();
		    }

            _whereLeftParentheses = 0;
            add(whereClause.DynamicWhereAPI, connector);
		}

		private void add(DynamicWhereAPI dynamicWhereAPI, Connector connector)
		{
		    initializeWhereClauseList();
            _dyanamicQueryWhere.Add(dynamicWhereAPI, connector);
		}

		/// <summary>
		/// Adds a Join object to the dynamic query.  Calling Add multiple times
		/// adds multiple join clauses.
		/// </summary>
		/// <param name="join">The join component to add (non-null)</param>
		/// <exception cref="System.ArgumentNullException">If the join clause is null.</exception>		
		public void Add(IDynamicJoin join)
		{
			if (join == null)
			{
				throw new ArgumentNullException(nameof(join), "'Join' components added to DynamicQuery cannot be null");
			}
			if (_currentQuery._joinClauses == null)
			{
				_currentQuery._joinClauses = new List<IDynamicJoin>();
			}
			
			_currentQuery._joinClauses.Add(join);
		}

		/// <summary>
		/// Adds an order by component to the dynamic query.  Calling this multiple times
		/// results in the ORDER BY columns having precedence in the call order (for results
		/// sorted in different orders).
		/// </summary>
		/// <param name="orderBy">A non-null order clause component</param>
        /// <exception cref="System.ArgumentNullException">If the orderBy parameter is null</exception>
        public void Add(Order orderBy)
		{
			if (orderBy == null)
			{
				throw new ArgumentNullException(nameof(orderBy), "'Order' components added to DynamicQuery cannot be null");
			}

			if (_currentQuery._orderByClauses == null)
			{
				_currentQuery._orderByClauses = new List<Order>();
			}

			_currentQuery._orderByClauses.Add(orderBy);
		}

		public IQuery Compile()
		{
			if (_currentQuery._select == null)
			{
                throw new InvalidOperationException("DynamicQuery must have a Select object added");
			}

			return compileDataProviders();
		}

	    private SelectAPI compileDataProviders()
	    {
            // Compile changes the Select's own builder. Compiling twice, or reusing the Select,
            // adds the joins, wheres, unions and ordering again.
            var selectBuilder = _select.SelectBuilder;

	        // The joins must come before the where clause, and unions before ORDER BY, so that the
	        // ordering applies to the whole union.
	        processJoinClause(selectBuilder);
	        processWhereClause(selectBuilder);
	        processUnionClause(selectBuilder);
	        processOrderByClause(selectBuilder);

	        return SelectAPI.Create(selectBuilder, _suppressParameterization);
	    }

		private void processJoinClause(SelectBuilder selectBuilder)
		{
			if (_joinClauses != null)
			{
				foreach (var join in _joinClauses)
				{
					var dynJoin = join as DynamicJoinAPI;
					if (dynJoin != null)
					{
						dynJoin.ConfigureOnSelect(selectBuilder);
					}
					else
					{
						// Only joins built by InnerJoin or LeftOuterJoin can be compiled. A
						// user-implemented IDynamicJoin is rejected here.
						throw new QueryBuildingException(string.Format("Unable to process JOIN. Expecting '{0}' but found '{1}'", typeof(DynamicJoinAPI), join.GetType()));
					}
				}
			}
		}

	    private void processUnionClause(SelectBuilder selectBuilder)
	    {
	        if (_unionListProviders == null)
	        {
	            return;
	        }

	        foreach (var union in _unionListProviders)
	        {
	            selectBuilder.AddUnion(union);
	        }
	    }

		private void processWhereClause(SelectBuilder selectBuilder)
		{
			if (_dyanamicQueryWhere != null)
			{
				var dynamicWhereClauseBuilder = _dyanamicQueryWhere.Build();
				selectBuilder.AddWhereClause(dynamicWhereClauseBuilder.Builder);
                // Must be set before SelectAPI.Create at the end of compile, which reads it.
                _suppressParameterization = dynamicWhereClauseBuilder.SuppressParameterization;


			    // A zero or negative row count means there is no limit.
			    if (dynamicWhereClauseBuilder.MaxRowCount > 0)
			    {
                    selectBuilder.AddMaxRowCount(dynamicWhereClauseBuilder.MaxRowCount);
			    }
			}
		}

		private void processOrderByClause(SelectBuilder selectBuilder)
		{
			if (_orderByClauses != null)
			{

				// A single Order is passed through as it is. Several Orders are merged in the
				// order they were added, which keeps their precedence.
				if (_orderByClauses.Count == 1)
				{
					selectBuilder.AddOrderByClause(_orderByClauses.First().OrderByClauseBuilder);
				}
				else
				{
					var mergedBuilder = new OrderByClauseBuilder();
					foreach (var oc in _orderByClauses)
					{
						mergedBuilder.Merge(oc.OrderByClauseBuilder);
					}
					selectBuilder.AddOrderByClause(mergedBuilder);
				}
			
			}
		}
	}
}
