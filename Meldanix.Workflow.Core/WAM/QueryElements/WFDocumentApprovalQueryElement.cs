/*
 * Joins the work item approval table onto the item data rows of a query and exposes approval
 * process, path, level and status as display columns. The FROM callback adds an inner join that
 * keeps only approval rows of content type 0 or 1. The WHERE callback limits rows to the given
 * approval process ids when there are any.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Meldanix.Core;
using Meldanix.Data;
using Schema = FenteLor;

namespace Meldanix.Workflow.Core.WAM.QueryElements
{
    internal class WFDocumentApprovalQueryElement : WFApprovalQueryElementBase
    {
        private static readonly string TABLE_ALIAS = "wia";
        private static readonly string TABLE_NAME = "dranerel.workitemapproval1";

        /// <summary>
        /// The join expects the item data table to already carry this alias in the surrounding
        /// query.
        /// </summary>
        private static readonly string ITEMDATA_ALIAS = "itd";

        private IEnumerable<long> _processIds;

        // authoritative constructor
        public WFDocumentApprovalQueryElement(IEnumerable<long> processIds)
            : base(TABLE_ALIAS, TABLE_NAME, true)
        {
            Shared.Guard.DoNotVerify(processIds);

            _processIds = processIds;

            // These four calls set the column order, so for sorting ApprovalProcessNum is column 1
            // and ApprovalStatus is column 4.
            AddDisplayColumn(DisplayItemAttribute.ApprovalProcessNum, (string)(DatabaseColumn)Schema.workitemapproval1.Columns.APPROVALPROCNUM, "wiaapprprocnum");
            AddDisplayColumn(DisplayItemAttribute.ApprovalPathNum, (string)(DatabaseColumn)Schema.workitemapproval1.Columns.APPROVALPATHNUM, "wiapathnum");
            AddDisplayColumn(DisplayItemAttribute.ApprovalLevelNum, (string)(DatabaseColumn)Schema.workitemapproval1.Columns.APPROVALLEVELNUM, "wialevelnum");
            AddDisplayColumn(DisplayItemAttribute.ApprovalStatus, (string)(DatabaseColumn)Schema.workitemapproval1.Columns.APPROVALSTATUS, "wiaapprstatus");
        }

        public override bool GetFromClause(QueryGeneratorState queryState, QueryClauseDescription desc)
        {
            Shared.Guard.DoNotVerify(queryState);
            Shared.Guard.DoNotVerify(desc);

            var contentTypeColumn = (string)(DatabaseColumn)Schema.workitemapproval1.Columns.WFCONTENTTYPE;

            // Because this is an inner join, item rows with no approval row of content type 0 or 1
            // drop out of the result.
            queryState.Builder.Append("INNER JOIN " + TABLE_NAME + " " + TABLE_ALIAS + " ON (" + BuildColumnEqualsOperatorText(ITEMDATA_ALIAS, (string)(DatabaseColumn)Schema.itemdata.Columns.ITEMNUM, TABLE_ALIAS, (string)(DatabaseColumn)Schema.workitemapproval1.Columns.CONTENTNUM) + " AND (" + TABLE_ALIAS + "." + contentTypeColumn + " = 0 OR " + TABLE_ALIAS + "." + contentTypeColumn + " = 1))");

            return true;
        }

        public override bool GetWhereClause(QueryGeneratorState queryState, QueryClauseDescription desc)
        {
            Shared.Guard.DoNotVerify(queryState);
            Shared.Guard.DoNotVerify(desc);

            // An empty id list adds no condition and returns false, so rows are not limited by
            // process.
            if (!_processIds.Any())
            {
                return false;
            }

            var ids = new StringBuilder();
            foreach (var id in _processIds)
            {
                // For example, ids 3 and 7 build "3,7", which gives "wia.<process column> IN
                // (3,7)".
                if (ids.Length > 0)
                {
                    ids.Append(",");
                }

                ids.Append(id);
            }

            queryState.Builder.Append(BuildColumnText(TABLE_ALIAS, (string)(DatabaseColumn)Schema.workitemapproval1.Columns.APPROVALPROCNUM) + " IN (" + ids.ToString() + ")");

            return true;
        }

        public override object Clone()
        {
            // The clone reuses the same process id sequence, then takes this element's display
            // columns in place of the defaults the constructor added.
            var queryElem = new WFDocumentApprovalQueryElement(_processIds);

            queryElem.SetDisplayColumns(this);

            return queryElem;
        }
    }
}
