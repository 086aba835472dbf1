using Meldanix.Workflow.WorkItemQuery.TableInfo;
using Meldanix.Workflow.Shared;

namespace Meldanix.Workflow.Core.WorkflowTablesQuery
{
	/// <summary>
	/// Defines the base class for Workflow Query 'meta' classes.
	/// These 'meta' classes are used by the Extended Query Language to associate database table columns with attributes that are queriable.
	/// The inner classes defined in derived classes of this class define virtual 'tables' TDP can query against.
	/// The String Attributes assigned are used as the string alias 'column' offered to TDP for what can be queried against.
	/// </summary>
	public abstract class BaseWorkflowTablesQueryMeta
	{
		public BaseWorkflowTablesQueryMeta()
		{
		}

		/// <summary>
		/// Text properties needed for the Workflow Main table (hwmain)
		/// </summary>
		public static WorkflowMainTableInfo MainTableInfo
		{
			get
			{
				// Any access through this base class throws; derived classes hide this member with
				// their own static property.
				throw new System.InvalidOperationException("BaseWorkItemQueryMeta.MainTableInfo must be overridden in a derived class");
			}
		}

		/// <summary>
		/// Adds the assignee id and assignment type column names to the base workflow table columns
		/// used for load balancing.
		/// </summary>
		public class WorkflowLoadBalancingTableInfo : WorkflowBaseTableInfo
		{
			private readonly string _assigneeIdColumnName;
			private readonly string _assignmentTypeColumnName;

			/// <summary>
			/// Constructor for the <see cref="WorkflowLoadBalancingTableInfo"/> class.
			/// </summary>
			public WorkflowLoadBalancingTableInfo(string tablename, string tablealias, string lifecycleidcolname, string queueidcolname, string contentnumcolname,
				string contentclassnumcolname, string contenttypecolname, string assigneeidcolname, string assignmenttypecolname
				)
				: base(tablename, tablealias, lifecycleidcolname, queueidcolname, contentnumcolname, contentclassnumcolname, contenttypecolname)
			{
				Guard.DoNotVerify(tablename);
				Guard.DoNotVerify(tablealias);
				Guard.DoNotVerify(lifecycleidcolname);
				Guard.DoNotVerify(queueidcolname);
				Guard.DoNotVerify(contentnumcolname);
				Guard.DoNotVerify(contentclassnumcolname);
				Guard.DoNotVerify(contenttypecolname);
				Guard.DoNotVerify(assigneeidcolname);
				Guard.DoNotVerify(assignmenttypecolname);

				_assigneeIdColumnName = assigneeidcolname;
				_assignmentTypeColumnName = assignmenttypecolname;
			}

			public string AssigneeIdColumnName
			{
				get { return _assigneeIdColumnName; }
			}

			public string AssignmentTypeColumnName
			{
				get { return _assignmentTypeColumnName; }
			}
		}
	}
}
