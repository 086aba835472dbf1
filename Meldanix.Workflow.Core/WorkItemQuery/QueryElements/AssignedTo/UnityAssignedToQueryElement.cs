/*
 * Builds the assigned-to display column for Unity work-queue queries. The constructor picks the
 * user, group or role table from the strategy's member type. GetFromClause left-joins that table
 * onto the load-balancing alias and column taken from UnityWorkflowTablesQueryMeta, and the select
 * and group-by methods write the assignee name expression through one shared helper. The
 * AssigneeDetailsTableInfo is set once at construction and read by every clause method, so the
 * join alias "usergrouporrole" and the selected expression stay in step. Equality and hashing
 * combine the strategy with the assignee table's names, compared without regard to case.
 */
using System;
using Meldanix.Core;
using Meldanix.Data;
using FenteLor;
using Meldanix.Workflow.Core.WorkflowTablesQuery;
using Meldanix.Workflow.LoadBalancer;
using Meldanix.Workflow.WorkItemQuery;
using QueryGeneratorState = Meldanix.Core.QueryGeneratorState;
using Session = Meldanix.ISession;
using Meldanix.Workflow.Shared;
using Guard = Meldanix.Workflow.Shared.Guard;

namespace Meldanix.Workflow.Core.WorkItemQuery.QueryElements.AssignedTo
{
	/// <summary>
	/// The Unity counterpart of AssignedToQueryElement; the load-balancing side of the join comes
	/// from UnityWorkflowTablesQueryMeta instead of being chosen here.
	/// </summary>
	internal class UnityAssignedToQueryElement : CustomQueryElementBase, IEquatable<UnityAssignedToQueryElement>
	{
		/// <summary>
		/// Read only by Equals and GetHashCode; the clause methods build their SQL from
		/// AssigneeDetailsTableInfo alone.
		/// </summary>
		private readonly IQueueQueryStrategy _queueQueryStrategy;

		public UnityAssignedToQueryElement( UnityQueueQueryStrategy characteristics )
		{
			Guard.VerifyArgumentNotNull( characteristics, "characteristics" );

			// The same check as AssignedToQueryElement, so a strategy whose LoadBalanceType is
			// Unity is rejected here as well.
			if ( characteristics.LoadBalanceType == LoadBalanceType.None || characteristics.LoadBalanceType == LoadBalanceType.Unity )
			{
				throw new ArgumentException( string.Format( "Assigned To column is not supported for {0} Load Balancing",
					characteristics.LoadBalanceType
				) );
			}

			this._queueQueryStrategy = characteristics;

			// Unlike the non-Unity element, an unknown member type throws here, so
			// AssigneeDetailsTableInfo is never left null.
			switch ( characteristics.LoadBalanceMemberType )
			{
				case LoadBalanceMemberType.UserNum:
					// The real-name column is passed only when the strategy asks for real names;
					// otherwise null is passed, UseRealName is false, and the plain user name is
					// selected.
					this.AssigneeDetailsTableInfo = new AssigneeDetailsTableInfo(
						"dranerel.useraccount",
						"usergrouporrole", 
						useraccount.Columns.USERNUM, 
						useraccount.Columns.USERNAME,
						characteristics.UseRealName ? useraccount.Columns.REALNAME : null );
					break;
				case LoadBalanceMemberType.UserGroupNum:
					// Groups and roles have no real-name column, so their select is always the
					// bare name column.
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
				default:
					throw new InvalidOperationException( string.Format( "Invalid Member Type {0} Load Balancing", characteristics.LoadBalanceMemberType
					) );
			}
		}

		protected AssigneeDetailsTableInfo AssigneeDetailsTableInfo
		{
			get;
		}

		/// <summary>
		/// MemberwiseClone is shallow, so the clone shares the same strategy and
		/// AssigneeDetailsTableInfo references; both are only read after construction.
		/// </summary>
		public override object Clone()
		{
			return MemberwiseClone() as UnityAssignedToQueryElement;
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
		/// SELECT and GROUP BY get the identical expression, so the grouping matches the selected
		/// value.
		/// </summary>
		public override bool GetSelectClauseColumn( QueryGeneratorState queryState, QueryClauseDescription desc, long index )
		{
			Guard.DoNotVerify( queryState );
			Guard.DoNotVerify( desc );
			Guard.DoNotVerify( index );

			return GetSelectOrGroupByClause( queryState, desc, index, true );
		}

		public override bool GetGroupByClauseColumn( QueryGeneratorState queryState, QueryClauseDescription desc, long index )
		{
			Guard.DoNotVerify( queryState );
			Guard.DoNotVerify( desc );
			Guard.DoNotVerify( index );

			return GetSelectOrGroupByClause( queryState, desc, index, false );
		}
		/// <summary>
		/// Index display items map to this element's single selected column at position 1; all
		/// other tokens return 0.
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
		/// For a group member type this writes "LEFT OUTER JOIN dranerel.usergroup usergrouporrole
		/// ON (L.C = usergrouporrole.G)", where L and C are the Unity load-balancing alias and
		/// assignee column, and G is the group id column.
		/// </summary>
		public override bool GetFromClause( QueryGeneratorState queryState, QueryClauseDescription desc )
		{
			Guard.DoNotVerify( queryState );
			Guard.DoNotVerify( desc );

			// The left join keeps items that have no matching assignee row, and they show a NULL
			// assignedto.
			queryState.Builder.AppendFormat(
				"LEFT OUTER JOIN {0} {1} ON ({2}.{3} = {1}.{4})",
				this.AssigneeDetailsTableInfo.TableName,
				this.AssigneeDetailsTableInfo.TableAlias,
				UnityWorkflowTablesQueryMeta.LoadBalancingTableInfo.TableAlias,
				UnityWorkflowTablesQueryMeta.LoadBalancingTableInfo.AssigneeIdColumnName,
				this.AssigneeDetailsTableInfo.AssigneeIdColumnName );

			return true;
		}

		public override bool GetWhereClause( QueryGeneratorState queryState, QueryClauseDescription desc )
		{
			Guard.DoNotVerify( queryState );
			Guard.DoNotVerify( desc );

			// The element only joins and selects, so nothing is appended to the WHERE clause.
			return false;
		}
		/// <summary>
		/// XORs the strategy hash with the table-name and name-column hashes, scaled by 29 and 31.
		/// The id column that Equals also compares is left out; equal elements still hash alike,
		/// because both sides ignore case under the current culture.
		/// </summary>
		public override int GetHashCode()
		{
			int retval = this._queueQueryStrategy.GetHashCode();
			retval = retval ^ ( StringComparer.CurrentCultureIgnoreCase.GetHashCode( this.AssigneeDetailsTableInfo.TableName ) * 29 );
			retval = retval ^ ( StringComparer.CurrentCultureIgnoreCase.GetHashCode( this.AssigneeDetailsTableInfo.AssigneeNameColumnName ) * 31 );

			return retval;
		}

		public override bool Equals( object obj )
		{
			Guard.DoNotVerify( obj );

			// A null or other-typed obj fails the is test, so the typed Equals runs only with a
			// real UnityAssignedToQueryElement.
			return obj is UnityAssignedToQueryElement && Equals( (UnityAssignedToQueryElement)obj );
		}

		/// <summary>
		/// The alias is written only for the SELECT clause, never in GROUP BY.
		/// </summary>
		private bool GetSelectOrGroupByClause( QueryGeneratorState queryState, QueryClauseDescription desc, long index, bool includeAlias )
		{
			Guard.DoNotVerify( queryState );
			Guard.DoNotVerify( desc );
			Guard.DoNotVerify( index );


			// if we have a real name, we need a case statement
			if ( this.AssigneeDetailsTableInfo.UseRealName )
			{
				// A row whose real name is NULL or exactly a single space falls back to the login
				// name column; any other real name is shown as is.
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
				// Rows with no matching assignee yield NULL here because the join is a left outer
				// join.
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

		#region IEquatable<UnityAssignedToQueryElement> Members

		/// <summary>
		/// This uses the current culture for the case-insensitive compare, unlike
		/// AssignedToQueryElement, which uses the invariant culture.
		/// </summary>
		public bool Equals( UnityAssignedToQueryElement other )
		{
			Guard.DoNotVerify( other );

			// The strategy is compared first, then the table, id column and name column, ignoring
			// case; UseRealName and the table alias are not part of equality.
			return this._queueQueryStrategy.Equals( other._queueQueryStrategy ) 
				&& string.Compare( this.AssigneeDetailsTableInfo.TableName, other.AssigneeDetailsTableInfo.TableName, true ) == 0
				&& string.Compare( this.AssigneeDetailsTableInfo.AssigneeIdColumnName, other.AssigneeDetailsTableInfo.AssigneeIdColumnName, true ) == 0
				&& string.Compare( this.AssigneeDetailsTableInfo.AssigneeNameColumnName, other.AssigneeDetailsTableInfo.AssigneeNameColumnName, true ) == 0;
		}

		#endregion
	}
}
