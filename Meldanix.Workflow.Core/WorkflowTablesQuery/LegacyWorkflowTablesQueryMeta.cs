/*
 * Holds fixed metadata for the legacy workflow main table. This covers its qualified name, its
 * query alias and the columns the query needs, plus a list that pairs display attributes with the
 * column supplying each one. Both values are built once by the static constructor and handed out
 * through static getters, so every caller shares the same instances.
 */
using System.Collections.Generic;
using Meldanix.Data;
using FenteLor;
using Meldanix.Workflow.WorkItemQuery.TableInfo;

namespace Meldanix.Workflow.Core.WorkflowTablesQuery
{
    /// <summary>
    /// Information about the tables required for the Workflow WorkflowTablesQuery in a legacy system.
    /// </summary>
    internal class LegacyWorkflowTablesQueryMeta : BaseWorkflowTablesQueryMeta
    {
        #region Fields

        private const string _mainTableName = "dranerel.itemlc";
        /// <summary>
        /// Matches the alias used for the Unity main table.
        /// </summary>
        private const string _mainTableAlias = "itlc";

        private static readonly WorkflowMainTableInfo _mainTableInfo;
        private static readonly List<KeyValuePair<DisplayItemAttribute, string>> _workflowDisplayColumns;

        #endregion

        /// <summary>WorkflowMainTableInfo</summary>
        public static WorkflowMainTableInfo MainTableInfo
        {
            get
            {
                return _mainTableInfo;
            }
        }

        /// <summary>WorkflowDisplayColumns</summary>
        public static List<KeyValuePair<DisplayItemAttribute, string>> WorkflowDisplayColumns
        {
            get
            {
                return _workflowDisplayColumns;
            }
        }
        #region Constructors

        static LegacyWorkflowTablesQueryMeta()
        {
            // Each column constant is converted to DatabaseColumn and then to string. The table
            // info receives plain strings in the order LCNUM, STATENUM, ITEMNUM, TRANSDATE,
            // TRANSITNUM; the arguments are positional, so reordering them changes which column
            // fills which role.
            _mainTableInfo = new WorkflowMainTableInfo(_mainTableName, _mainTableAlias,
                (string)(DatabaseColumn)itemlc.Columns.LCNUM, (string)(DatabaseColumn)itemlc.Columns.STATENUM,
                (string)(DatabaseColumn)itemlc.Columns.ITEMNUM, (string)(DatabaseColumn)itemlc.Columns.TRANSDATE,
                (string)(DatabaseColumn)itemlc.Columns.TRANSITNUM);

            // Holds three entries. The same List instance is returned by WorkflowDisplayColumns on
            // every access, so any change a caller makes is seen by all later readers.
            _workflowDisplayColumns = new List<KeyValuePair<DisplayItemAttribute, string>>
                {
                    new KeyValuePair<DisplayItemAttribute, string>(DisplayItemAttribute.WorkItemState, (string)(DatabaseColumn)itemlc.Columns.STATENUM),
                    new KeyValuePair<DisplayItemAttribute, string>(DisplayItemAttribute.WorkItemInCurrentStateSinceDate, (string)(DatabaseColumn)itemlc.Columns.TRANSDATE),
                    new KeyValuePair<DisplayItemAttribute, string>(DisplayItemAttribute.ReceivedDate, (string)(DatabaseColumn)itemlc.Columns.TRANSITNUM)
                };
        }

        #endregion Constructors
    }
}
