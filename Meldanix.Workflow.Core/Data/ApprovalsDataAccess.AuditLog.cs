/*
 * Reads the workitemapprovallog1 rows that match one work item's content ID, class ID and type,
 * and streams back the approvalprocnum of each matching row.
 */
using Meldanix.Data.StaticQuery;
using Meldanix.Data;
using FenteLor;
using Meldanix.Workflow.Data;
using Meldanix.Workflow.Shared;
using Guard = Meldanix.Workflow.Shared.Guard;
using System.Collections.Generic;

namespace Meldanix.Workflow.Core.Data
{
    internal partial class ApprovalsDataAccess
        : DataAccessBase, IApprovalsDataAccess
    {
        /// <summary>
        /// This is an iterator, so the guard checks and the query run only when the caller first
        /// enumerates the result, not when the method is called.
        /// </summary>
        IEnumerable<long> IApprovalsDataAccess.GetProcessesForWorkItemFromAuditLog(
            string datasourcename,
            long contentID,
            long classID,
            WorkItemType contentType)
        {
            Guard.StringIsNotNullOrWhitespace(datasourcename, nameof(datasourcename));
            Guard.VerifyArgumentGreaterThanZero(contentID, nameof(contentID));
            // classID goes to DoNotVerify instead of a range check like contentID's, so zero or
            // negative class IDs still reach the query.
            Guard.DoNotVerify(classID);

            DatabaseContext dbc = new(datasourcename);

            // Arguments bind to the query in order: contentID, classID, then the enum cast to
            // long.
            foreach (AggregateDataObject row in dbc.Execute(
                _getProcessesForWorkItemFromAuditLogQuery,
                contentID,
                classID,
                (long)contentType))
            {
                workitemapprovallog1 log = row.GetDataObject<workitemapprovallog1>();

                yield return log.approvalprocnum;
            }
        }
    }
}
