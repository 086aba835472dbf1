/*
 * Adds an "assigned to" column to a load-balanced queue query. The constructor uses the strategy's
 * load-balancing kind and member type to pick which table alias and column hold the assignee id.
 * It also picks which lookup table, with its id and name columns and an optional real-name column,
 * describes that assignee. The clause methods then write a LEFT OUTER JOIN from the assignee
 * column to the lookup table and a single select or group-by expression giving the assignee's
 * display name, with no WHERE condition. Equality and hashing compare the strategy and the lookup
 * table details case-insensitively.
 */
using System;
using Meldanix.Core;
using Meldanix.Data;
using FenteLor;
using Meldanix.Workflow.LoadBalancer;
using Meldanix.Workflow.WorkItemQuery;
using QueryGeneratorState = Meldanix.Core.QueryGeneratorState;
using Meldanix.Workflow.Shared;
using Guard = Meldanix.Workflow.Shared.Guard;

namespace Meldanix.Workflow.Core.WorkItemQuery.QueryElements.AssignedTo
{
	internal class AssignedToQueryElement : CustomQueryElementBase, IEquatable<AssignedToQueryElement>
	{
		/// <summary>
		/// Alias used in the join condition when load balancing is Advanced; the assignee column
		/// then comes from the itemlcxuser columns.
		/// </summary>
		private const string _legacyLoadBalancingTableAlias = "ilcxu";
		/// <summary>
		/// Alias used for every other accepted load-balancing kind; the assignee column then comes
		/// from the itemlc columns.
		/// </summary>
		private const string _legacyItemLCTableAlias = "itlc";
		private readonly IQueueQueryStrategy _queueQueryStrategy;

		public AssignedToQueryElement( IQueueQueryStrategy strategy, IQueryElement standardQueueElement, IQueryElement loadBalanceElement )
		{
			Guard.VerifyArgumentNotNull( strategy, "strategy" );
			Guard.VerifyArgumentNotNull( standardQueueElement, "standardQueueElement" );
			Guard.VerifyArgumentNotNull( loadBalanceElement, "loadBalanceElement" );

			// None and Unity load balancing are rejected outright, so every instance has a kind
			// that one of the two branches below handles.
			if ( strategy.LoadBalanceType == LoadBalanceType.None || strategy.LoadBalanceType == LoadBalanceType.Unity )
			{
				throw new ArgumentException( string.Format( "Assigned To column is not supported for {0} Load Balancing",
					strategy.LoadBalanceType
				) );
			}

			this._queueQueryStrategy = strategy;

			if ( strategy.LoadBalanceType == LoadBalanceType.Advanced )
			{
				string columnname;
				switch ( strategy.LoadBalanceMemberType )
				{
					case LoadBalanceMemberType.UserNum:
						columnname = itemlcxuser.Columns.USERNUM;
						break;
					case LoadBalanceMemberType.UserGroupNum:
						columnname = itemlcxuser.Columns.USERGROUPNUM;
						break;
					case LoadBalanceMemberType.RoleNum:
						columnname = itemlcxuser.Columns.ROLENUM;
						break;
					default:
						throw new InvalidOperationException( string.Format( "Invalid Member Type {0} Load Balancing", strategy.LoadBalanceMemberType
						) );
				}
				this.LoadBalancingAssignToTableInfo = new LoadBalancingAssignToTableInfo( 
					_legacyLoadBalancingTableAlias,
					columnname );

			}
			else
			{
				string columnname;

				// Outside Advanced load balancing only users and user groups have an assignee
				// column, so a role member type throws here.
				switch ( strategy.LoadBalanceMemberType )
				{
					case LoadBalanceMemberType.UserNum:
						columnname = itemlc.Columns.ASSIGNEDTOUSER;
						break;
					case LoadBalanceMemberType.UserGroupNum:
						columnname = itemlc.Columns.ASSIGNEDTOGROUP;
						break;
					default:
						throw new InvalidOperationException( string.Format( "Invalid Member Type {0} Load Balancing", strategy.LoadBalanceMemberType
						) );
				}
				this.LoadBalancingAssignToTableInfo = new LoadBalancingAssignToTableInfo( 
					_legacyItemLCTableAlias,
					columnname );
			}

			// No default case is needed, because any member type other than these three has
			// already thrown in the switch above, so AssigneeDetailsTableInfo is always set. All
			// three lookups share the alias usergrouporrole.
			switch ( strategy.LoadBalanceMemberType )
			{
				case LoadBalanceMemberType.UserNum:
					// Only users can show a real name, and only when the strategy asks for it;
					// passing null leaves UseRealName false.
					this.AssigneeDetailsTableInfo = new AssigneeDetailsTableInfo(
						"dranerel.useraccount",
						"usergrouporrole", 
						useraccount.Columns.USERNUM, 
						useraccount.Columns.USERNAME,
						strategy.UseRealName ? useraccount.Columns.REALNAME : null );
					break;
				case LoadBalanceMemberType.UserGroupNum:
					this.AssigneeDetailsTableInfo = new AssigneeDetailsTableInfo(
						"dranerel.usergroup",
						"usergrouporrole", 
						usergroup.Columns.USERGROUPNUM, 
						usergroup.Columns.USERGROUPNAME );
					break;
				case LoadBalanceMemberType.RoleNum:
					this.AssigneeDetailsTableInfo = new AssigneeDetailsTableInfo(
						"dranerel.rolestable",
						"usergrouporrole", 
						rolestable.Columns.ROLENUM, 
						rolestable.Columns.ROLENAME );
					break;
			}
		}

		protected LoadBalancingAssignToTableInfo LoadBalancingAssignToTableInfo
		{
			get;
		}

		protected AssigneeDetailsTableInfo AssigneeDetailsTableInfo
		{
			get;
		}

		public override string TableName
		{
			get { return this.AssigneeDetailsTableInfo.TableName; }
		}

		public override bool JoinToPrimary
		{
			get { return true; }
		}

		public override long SelectColumnCount
		{
			get { return 1; }
		}

		/// <summary>
		/// MemberwiseClone makes a shallow copy, so the clone shares the strategy and both
		/// table-info objects, whose properties are read-only.
		/// </summary>
		public override object Clone()
		{
			return MemberwiseClone() as AssignedToQueryElement;
		}

		public override bool GetSelectClauseColumn( QueryGeneratorState queryState, QueryClauseDescription desc, long index )
		{
			Guard.DoNotVerify( queryState );
			Guard.DoNotVerify( desc );
			Guard.DoNotVerify( index );

			return GetSelectOrGroupByClause( queryState, desc, index, true );
		}

		/// <summary>
		/// Writes the same expression as the select column, but without the alias.
		/// </summary>
		public override bool GetGroupByClauseColumn( QueryGeneratorState queryState, QueryClauseDescription desc, long index )
		{
			Guard.DoNotVerify( queryState );
			Guard.DoNotVerify( desc );
			Guard.DoNotVerify( index );

			return GetSelectOrGroupByClause( queryState, desc, index, false );
		}
		/// <summary>
		/// Returns 1 for an Index display item and 0 for any other token.
		/// </summary>
		public override long GetSortItemColumn( QueryDisplayItem item )
		{
			Guard.DoNotVerify( item );

			long columnindex = 0;

			if ( item.TokenValue == DisplayItemAttribute.Index )
			{
				columnindex = 1;
			}
			return columnindex;
		}

		/// <summary>
		/// For Advanced user balancing this writes "LEFT OUTER JOIN dranerel.useraccount
		/// usergrouporrole ON (ilcxu.&lt;user column&gt; = usergrouporrole.&lt;user id
		/// column&gt;)". The outer join keeps unassigned rows, whose assignee name is then NULL.
		/// </summary>
		public override bool GetFromClause( QueryGeneratorState queryState, QueryClauseDescription desc )
		{
			Guard.DoNotVerify( queryState );
			Guard.DoNotVerify( desc );

			queryState.Builder.AppendFormat(
				"LEFT OUTER JOIN {0} {1} ON ({2}.{3} = {1}.{4})",
				this.AssigneeDetailsTableInfo.TableName,
				this.AssigneeDetailsTableInfo.TableAlias,
				this.LoadBalancingAssignToTableInfo.TableAlias,
				this.LoadBalancingAssignToTableInfo.AssigneeIdColumnName,
				this.AssigneeDetailsTableInfo.AssigneeIdColumnName );

			return true;
		}

		/// <summary>
		/// Returns false because this column adds no filter to the query.
		/// </summary>
		public override bool GetWhereClause( QueryGeneratorState queryState, QueryClauseDescription desc )
		{
			Guard.DoNotVerify( queryState );
			Guard.DoNotVerify( desc );

			return false;
		}
		/// <summary>
		/// Built only from values that Equals also compares, using the same case-insensitive rule,
		/// so equal elements get equal hashes. The two different multipliers stop the table name
		/// and name column from cancelling each other out when they hash alike.
		/// </summary>
		public override int GetHashCode()
		{
			int retval = this._queueQueryStrategy.GetHashCode();
			retval = retval ^ ( StringComparer.InvariantCultureIgnoreCase.GetHashCode( this.AssigneeDetailsTableInfo.TableName ) * 29 );
			retval = retval ^ ( StringComparer.InvariantCultureIgnoreCase.GetHashCode( this.AssigneeDetailsTableInfo.AssigneeNameColumnName ) * 31 );

			return retval;
		}

		public override bool Equals( object obj )
		{
			Guard.DoNotVerify( obj );

			AssignedToQueryElement other = obj as AssignedToQueryElement;
			return other != null && Equals( other );
		}

		/// <summary>
		/// Writes the assignee display-name expression and returns true; includeAlias is true only
		/// when the call comes from the select list.
		/// </summary>
		private bool GetSelectOrGroupByClause( QueryGeneratorState queryState, QueryClauseDescription desc, long index, bool includeAlias )
		{
			Guard.DoNotVerify( queryState );
			Guard.DoNotVerify( desc );
			Guard.DoNotVerify( index );

			// if we have a real name, we need a case statement
			if ( this.AssigneeDetailsTableInfo.UseRealName )
			{
				queryState.Builder.Append( "CASE " )
					.Append( " WHEN " )
					.Append( this.AssigneeDetailsTableInfo.TableAlias )
					.Append( '.' )
					.Append( this.AssigneeDetailsTableInfo.AssigneeRealNameColumnName )
					.Append( "=' '" )
					.Append( " OR " )
					.Append( this.AssigneeDetailsTableInfo.TableAlias )
					.Append( '.' )
					.Append( this.AssigneeDetailsTableInfo.AssigneeRealNameColumnName )
					.Append( " IS NULL" )
					.Append( " THEN " )
					.Append( this.AssigneeDetailsTableInfo.TableAlias )
					.Append( '.' )
					.Append( this.AssigneeDetailsTableInfo.AssigneeNameColumnName )
					.Append( " ELSE " )
					.Append( this.AssigneeDetailsTableInfo.TableAlias )
					.Append( '.' )
					.Append( this.AssigneeDetailsTableInfo.AssigneeRealNameColumnName )
					.Append( " END" );
			}
			else
			{
				queryState.Builder.Append( this.AssigneeDetailsTableInfo.TableAlias )
					.Append( '.' )
					.Append( this.AssigneeDetailsTableInfo.AssigneeNameColumnName );
			}

			if ( includeAlias )
			{
				queryState.Builder.Append( " AS assignedto" );
			}

			return true;
		}

		#region IEquatable<AssignedToQueryElement> Members

		/// <summary>
		/// Compares the strategy and the lookup table name, id column and name column, ignoring
		/// case; the real-name column and the load-balancing alias are not compared.
		/// </summary>
		public bool Equals( AssignedToQueryElement other )
		{
			Guard.DoNotVerify( other );

			return this._queueQueryStrategy.Equals( other._queueQueryStrategy )
				&& string.Compare( this.AssigneeDetailsTableInfo.TableName, other.AssigneeDetailsTableInfo.TableName, true, System.Globalization.CultureInfo.InvariantCulture ) == 0
				&& string.Compare( this.AssigneeDetailsTableInfo.AssigneeIdColumnName, other.AssigneeDetailsTableInfo.AssigneeIdColumnName, true, System.Globalization.CultureInfo.InvariantCulture ) == 0
				&& string.Compare( this.AssigneeDetailsTableInfo.AssigneeNameColumnName, other.AssigneeDetailsTableInfo.AssigneeNameColumnName, true, System.Globalization.CultureInfo.InvariantCulture ) == 0;
		}

		#endregion
	}

	/// <summary>
	/// Describes the table joined to look up an assignee: its name, its alias, its id and name
	/// columns and an optional real-name column.
	/// </summary>
	internal class AssigneeDetailsTableInfo
	{
		#region Constructor

		public AssigneeDetailsTableInfo( string tablename, string tablealias, string assigneeidcolname, string assigneenamecolname, string assigneerealnamecolname )
		{
			Guard.DoNotVerify( tablename );
			Guard.DoNotVerify( tablealias );
			Guard.DoNotVerify( assigneeidcolname );
			Guard.DoNotVerify( assigneenamecolname );
			Guard.DoNotVerify( assigneerealnamecolname );

			TableName = tablename;
			TableAlias = tablealias;
			AssigneeIdColumnName = assigneeidcolname;
			AssigneeNameColumnName = assigneenamecolname;
			AssigneeRealNameColumnName = assigneerealnamecolname;
		}

		public AssigneeDetailsTableInfo( string tablename, string tablealias, string assigneeidcolname, string assigneenamecolname )
			: this( tablename, tablealias, assigneeidcolname, assigneenamecolname, null )
		{
			Guard.DoNotVerify( tablename );
			Guard.DoNotVerify( tablealias );
			Guard.DoNotVerify( assigneeidcolname );
			Guard.DoNotVerify( assigneenamecolname );
		}

		#endregion

		#region Properties
		public string TableName
		{
			get;
		}

		public string TableAlias
		{
			get;
		}

		public string AssigneeNameColumnName
		{
			get;
		}

		public string AssigneeRealNameColumnName
		{
			get;
		}

		public string AssigneeIdColumnName
		{
			get;
		}

		/// <summary>
		/// True only when a real-name column was given and it is not blank.
		/// </summary>
		public bool UseRealName
		{
			get { return !string.IsNullOrWhiteSpace( this.AssigneeRealNameColumnName ); }
		}
		#endregion
	}

	/// <summary>
	/// Holds where the assignee id sits on the load-balancing side of the join; the constructor
	/// stores its first argument as TableAlias.
	/// </summary>
	internal class LoadBalancingAssignToTableInfo
	{
		#region Constructor

		public LoadBalancingAssignToTableInfo( string tablename, string assigneeidcolname )
		{
			Guard.DoNotVerify( tablename );
			Guard.DoNotVerify( assigneeidcolname );

			TableAlias = tablename;
			AssigneeIdColumnName = assigneeidcolname;
		}

		#endregion

		#region Properties
		public string TableAlias
		{
			get;
		}

		public string AssigneeIdColumnName
		{
			get;
		}
		#endregion
	}

}
