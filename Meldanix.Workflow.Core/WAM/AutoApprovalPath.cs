/*
 * Presents one auto approval path row from a named data source through plain getters that read the
 * wrapped row object directly on every access, with no caching, queries or writes back to storage.
 */
using Meldanix.Data.Legacy;
using FenteLor;
using Meldanix.Workflow.Shared;
using Guard = Meldanix.Workflow.Shared.Guard;
using Meldanix.Workflow.WAM;

namespace Meldanix.Workflow.Core.WAM
{
    /// <summary>
    /// Read-only view of an approvalautopath row; its ID is the rule number, so ID and
    /// ApprovalRuleID are always equal.
    /// </summary>
    internal class AutoApprovalPath : CoreDataObjectContainerDataSourceBased<approvalautopath>, Meldanix.Data.Legacy.IDataIndexedById, ICoreObjectIndexedById, IAutoApprovalPath
    {
        #region Constructors

        /// <summary>
        /// Both arguments are checked before any field is set, so a blank data source name or a
        /// null row throws and no instance is returned.
        /// </summary>
        internal AutoApprovalPath(string dataSourceName, approvalautopath dbObject)
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, "dataSourceName");
            Guard.VerifyArgumentNotNull(dbObject, "dbObject");

            DataSourceName = dataSourceName;
            dataObject = dbObject;
        }

        #endregion

        #region IAutoApprovalPath

        /// <summary>
        /// Because each getter reads the wrapped row on every call, later changes to that same row
        /// object show through at once.
        /// </summary>
        public long ID
        {
            get { return dataObject.approvalrulenum; }
        }

        public long ApprovalProcessID
        {
            get { return dataObject.approvalprocnum; }
        }

        public long ApprovalRuleID
        {
            get { return ID; }
        }

        public long Sequence
        {
            get { return dataObject.seqnum; }
        }

        #endregion

        #region Object

        public override string ToString()
        {
            // Formats ID 5 with sequence 2 as "5: Seq 2".
            return string.Format("{0}: Seq {1}", ID, Sequence);
        }

        #endregion
    }
}
