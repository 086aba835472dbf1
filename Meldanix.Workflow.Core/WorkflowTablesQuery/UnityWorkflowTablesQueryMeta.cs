/*
 * Supplies static table and column metadata for workflow queries on a Unity system. This covers a
 * main work-item table, a separate assignment table for load balancing, and lists that map display
 * attributes to column names. The static constructor builds everything once, before any static
 * member is first used, and the properties return those shared instances. The combined list is
 * assembled from the basic and additional lists, so those two must be built first, and each list
 * keeps its entry order.
 */
using System.Collections.Generic;
using Meldanix.Data;
using FenteLor;
using Meldanix.Workflow.WorkItemQuery.TableInfo;

namespace Meldanix.Workflow.Core.WorkflowTablesQuery
{
    /// <summary>
    /// Information about the tables and columns for the WorkflowTablesQuery in a Unity system
    /// </summary>
    public class UnityWorkflowTablesQueryMeta : BaseWorkflowTablesQueryMeta
    {
        #region Fields

        private static readonly WorkflowMainTableInfo _mainTableInfo;
        private static readonly WorkflowLoadBalancingTableInfo _loadBalancingTableInfo;

        private const string _mainTableName = "dranerel.workitemlc";
        /// <summary>
        /// Same alias as the legacy main table.
        /// </summary>
        private const string _mainTableAlias = "itlc";

        private const string _loadBalancingTableName = "dranerel.workitemlcxassignment";
        private const string _loadBalancingTableAlias = "wilcxa";

        private static readonly List<KeyValuePair<DisplayItemAttribute, string>> _basicWorkflowDisplayColumns;
        /// <summary>
        /// Has no getter of its own; its entries reach callers only through
        /// AllWorkflowDisplayColumns.
        /// </summary>
        private static readonly List<KeyValuePair<DisplayItemAttribute, string>> _additionalWorkflowDisplayColumns;
        private static readonly List<KeyValuePair<DisplayItemAttribute, string>> _allWorkflowDisplayColumns;

        /// <summary>
        /// Plain column names reused as values in the additional display list.
        /// </summary>
        private const string _contentNumColumnName = "contentnum";
        private const string _contentClassNumColumnName = "contentclassnum";
        private const string _contentTypeColumnName = "wfcontenttype";

        #endregion

        #region Properties
        /// <summary>WorkflowMainTableInfo</summary>
        public static WorkflowMainTableInfo MainTableInfo
        {
            get
            {
                return _mainTableInfo;
            }
        }

        /// <summary>Basic WorkflowDisplayColumns</summary>
        public static List<KeyValuePair<DisplayItemAttribute, string>> BasicWorkflowDisplayColumns
        {
            get
            {
                return _basicWorkflowDisplayColumns;
            }
        }

        /// <summary>All WorkflowDisplayColumns</summary>
        public static List<KeyValuePair<DisplayItemAttribute, string>> AllWorkflowDisplayColumns
        {
            get
            {
                return _allWorkflowDisplayColumns;
            }
        }

        /// <summary>WorkflowLoadBalancingTableInfo</summary>
        public static WorkflowLoadBalancingTableInfo LoadBalancingTableInfo
        {
            get
            {
                return _loadBalancingTableInfo;
            }
        }
        #endregion

        #region Constructors
        static UnityWorkflowTablesQueryMeta()
        {
            // Ten column strings are passed positionally in the order LCNUM, STATENUM, CONTENTNUM,
            // CONTENTCLASSNUM, WFCONTENTTYPE, TRANSDATE, PRIORITY, OWNERNUM, OWNEDSTATUS,
            // OWNEDSINCE, so reordering them changes which column fills which role.
            _mainTableInfo = new WorkflowMainTableInfo(_mainTableName, _mainTableAlias,
                (string)(DatabaseColumn)workitemlc.Columns.LCNUM, (string)(DatabaseColumn)workitemlc.Columns.STATENUM,
                (string)(DatabaseColumn)workitemlc.Columns.CONTENTNUM, (string)(DatabaseColumn)workitemlc.Columns.CONTENTCLASSNUM,
                (string)(DatabaseColumn)workitemlc.Columns.WFCONTENTTYPE, (string)(DatabaseColumn)workitemlc.Columns.TRANSDATE,
                (string)(DatabaseColumn)workitemlc.Columns.PRIORITY, (string)(DatabaseColumn)workitemlc.Columns.OWNERNUM,
                (string)(DatabaseColumn)workitemlc.Columns.OWNEDSTATUS, (string)(DatabaseColumn)workitemlc.Columns.OWNEDSINCE);

            // The assignment table repeats the first five key columns of the main table, LCNUM
            // through WFCONTENTTYPE, and adds ASSIGNMENTNUM and ASSIGNMENTTYPE, seven strings in
            // all.
            _loadBalancingTableInfo = new WorkflowLoadBalancingTableInfo(_loadBalancingTableName, _loadBalancingTableAlias,
                (string)(DatabaseColumn)workitemlcxassignment.Columns.LCNUM, (string)(DatabaseColumn)workitemlcxassignment.Columns.STATENUM,
                (string)(DatabaseColumn)workitemlcxassignment.Columns.CONTENTNUM, (string)(DatabaseColumn)workitemlcxassignment.Columns.CONTENTCLASSNUM,
                (string)(DatabaseColumn)workitemlcxassignment.Columns.WFCONTENTTYPE, (string)(DatabaseColumn)workitemlcxassignment.Columns.ASSIGNMENTNUM,
                (string)(DatabaseColumn)workitemlcxassignment.Columns.ASSIGNMENTTYPE);

            // The column names here are string literals rather than the workitemlc constants used
            // above, so renaming a column means editing both places.
            _basicWorkflowDisplayColumns = new List<KeyValuePair<DisplayItemAttribute, string>>
                {
                    // These should be in the same order as the unity fields GUIDE_I_WORKFLOW_BASIC_GROUP and GUIDE_I_WORKFLOW_QUEUE_GROUP
                    new KeyValuePair<DisplayItemAttribute, string>(DisplayItemAttribute.WorkItemState, "statenum"),
                    new KeyValuePair<DisplayItemAttribute, string>(DisplayItemAttribute.WorkItemInCurrentStateSinceDate, "transdate"),
                    new KeyValuePair<DisplayItemAttribute, string>(DisplayItemAttribute.ReceivedDate, "priority")
                };

            // Six entries covering the three lock attributes and the three content columns; no
            // attribute appears in both this list and the basic list.
            _additionalWorkflowDisplayColumns = new List<KeyValuePair<DisplayItemAttribute, string>>
                {
                    new KeyValuePair<DisplayItemAttribute, string>(DisplayItemAttribute.WorkItemLockedBy, "ownernum"),
                    new KeyValuePair<DisplayItemAttribute, string>(DisplayItemAttribute.WorkItemLockStatus, "ownedstatus"),
                    new KeyValuePair<DisplayItemAttribute, string>(DisplayItemAttribute.WorkItemLockedSince, "ownedsince"),
                    new KeyValuePair<DisplayItemAttribute, string>(DisplayItemAttribute.DocLabelNo, _contentNumColumnName),
                    new KeyValuePair<DisplayItemAttribute, string>(DisplayItemAttribute.DocHandle, _contentClassNumColumnName),
                    new KeyValuePair<DisplayItemAttribute, string>(DisplayItemAttribute.WorkItemContentType, _contentTypeColumnName)
                };
            // A separate list, so changing it leaves the basic and additional lists untouched. Its
            // nine entries are the three basic ones followed by the six additional ones, in that
            // order.
            _allWorkflowDisplayColumns = new List<KeyValuePair<DisplayItemAttribute, string>>();
            _allWorkflowDisplayColumns.AddRange(_basicWorkflowDisplayColumns);
            _allWorkflowDisplayColumns.AddRange(_additionalWorkflowDisplayColumns);
        }
        #endregion Constructors
    }
}
