/*
 * Adds the work item approver status table to a query by joining it to an existing document
 * approval element, and exposes approver user, status, date and level as display columns. The join
 * matches rows on content number, content class, workflow content type and approval process, each
 * read through the approval element's alias. It adds no WHERE condition of its own, so the base
 * returns false there.
 */
using System.Linq;
using Meldanix.Core;
using Meldanix.Data;
using Schema = FenteLor;

namespace Meldanix.Workflow.Core.WAM.QueryElements
{
    internal class WFDocumentApproverQueryElement : WFApprovalQueryElementBase
    {
        private static readonly string TABLE_ALIAS = "wias";
        private static readonly string TABLE_NAME = "dranerel.workitemapproverstatus1";

        /// <summary>
        /// The approval element whose alias this join refers to; that element's table must already
        /// be joined in the FROM clause for the alias to resolve.
        /// </summary>
        private WFDocumentApprovalQueryElement _workItemApproverQueryElement;

        // authoritative constructor
        public WFDocumentApproverQueryElement(WFDocumentApprovalQueryElement workItemApproverQueryElement)
            : base(TABLE_ALIAS, TABLE_NAME, true)
        {
            Shared.Guard.DoNotVerify(workItemApproverQueryElement);

            _workItemApproverQueryElement = workItemApproverQueryElement;

            // Registered in this order, so for sorting ApproverUserNum is column 1 and
            // ApproverApprovalLevelNum is column 4.
            AddDisplayColumn(DisplayItemAttribute.ApproverUserNum, (string)(DatabaseColumn)Schema.workitemapproverstatus1.Columns.USERNUM, "wiasusernum");
            AddDisplayColumn(DisplayItemAttribute.ApproverApprovalStatus, (string)(DatabaseColumn)Schema.workitemapproverstatus1.Columns.APPROVALSTATUS, "wiasapprstatus");
            AddDisplayColumn(DisplayItemAttribute.ApprovalDate, (string)(DatabaseColumn)Schema.workitemapproverstatus1.Columns.APPROVALDATE, "wiasapprdate");
            AddDisplayColumn(DisplayItemAttribute.ApproverApprovalLevelNum, (string)(DatabaseColumn)Schema.workitemapproverstatus1.Columns.APPROVALLEVELNUM, "wiasapprlvlnum");
        }

        public override bool GetFromClause(QueryGeneratorState queryState, QueryClauseDescription desc)
        {
            Shared.Guard.DoNotVerify(queryState);
            Shared.Guard.DoNotVerify(desc);

            // A left outer join keeps approval rows that have no matching approver status row, and
            // the display columns here then come back as NULL.
            queryState.Builder.Append("LEFT OUTER JOIN " + TABLE_NAME + " " + TABLE_ALIAS + " ON (" +
                BuildColumnEqualsOperatorText(_workItemApproverQueryElement.Alias, (string)(DatabaseColumn)Schema.workitemapproval1.Columns.CONTENTNUM, TABLE_ALIAS, (string)(DatabaseColumn)Schema.workitemapproverstatus1.Columns.CONTENTNUM) + " AND " +
                BuildColumnEqualsOperatorText(_workItemApproverQueryElement.Alias, (string)(DatabaseColumn)Schema.workitemapproval1.Columns.CONTENTCLASSNUM, TABLE_ALIAS, (string)(DatabaseColumn)Schema.workitemapproverstatus1.Columns.CONTENTCLASSNUM) + " AND " +
                BuildColumnEqualsOperatorText(_workItemApproverQueryElement.Alias, (string)(DatabaseColumn)Schema.workitemapproval1.Columns.WFCONTENTTYPE, TABLE_ALIAS, (string)(DatabaseColumn)Schema.workitemapproverstatus1.Columns.WFCONTENTTYPE) + " AND " +
                BuildColumnEqualsOperatorText(_workItemApproverQueryElement.Alias, (string)(DatabaseColumn)Schema.workitemapproval1.Columns.APPROVALPROCNUM, TABLE_ALIAS, (string)(DatabaseColumn)Schema.workitemapproverstatus1.Columns.APPROVALPROCNUM) + ")");

            return true;
        }

        public override object Clone()
        {
            // The clone shares the same approval element as this one, then copies this element's
            // display columns over the defaults.
            var queryElem = new WFDocumentApproverQueryElement(_workItemApproverQueryElement);

            queryElem.SetDisplayColumns(this);

            return queryElem;
        }
    }
}
