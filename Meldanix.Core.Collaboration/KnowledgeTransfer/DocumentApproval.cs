/*
 * Wraps one rgdocapproval row, with each property reading or writing a single column. Status
 * converts between the enum and the numeric status column, and AllowOne turns the column's 1 or 0
 * into a bool. Each lookup method and Save builds a new DataAccess from the current Session. The
 * lookups then fetch the related group, group user or document by the IDs stored on this row. The
 * constructor leaves Session null, so a caller assigns one before any lookup or Save.
 */
using System;

using Meldanix.Data;
using Schema = FenteLor;

namespace Meldanix.Core.Collaboration.KnowledgeTransfer
{
    /// <summary>
    /// One approval decision row tying a document to an approval group and user.
    /// </summary>
    public class DocumentApproval : CoreDataObjectContainerSessionBased<Schema.rgdocapproval>
    {
        /// <summary>
        /// Stored numerically in the status column; these values must not be renumbered.
        /// </summary>
        public enum DecisionStatusType
        {
            Pending = 0,
            Approved = 1,
            Rejected = 2,
            GroupApproved = 3,
            GroupRejected = 4,
            InProgress = 5
        }

        public DocumentApproval()
        {
            // Session starts null here, and every later DataAccess call uses whatever Session
            // holds at that time.
            this.Session = null;
        }

        public long DocumentID
        {
            get
            {
                return dataObject.rgdocumentnum;
            }
            set
            {
                dataObject.rgdocumentnum = value;
            }
        }

        public long ApprovalGroupID
        {
            get
            {
                return dataObject.approvalgroupnum;
            }
            set
            {
                dataObject.approvalgroupnum = value;
            }
        }

        public long UserID
        {
            get
            {
                return dataObject.usernum;
            }
            set
            {
                dataObject.usernum = value;
            }
        }

        /// <summary>
        /// Stored as 1 or 0; any value other than 1 reads as false.
        /// </summary>
        public bool AllowOne
        {
            get
            {
                return (dataObject.allowone == 1);
            }
            set
            {
                dataObject.allowone = (value) ? 1 : 0;
            }
        }

        public DateTime DecisionDate
        {
            get
            {
                return dataObject.decisiondate;
            }
            set
            {
                dataObject.decisiondate = value;
            }
        }

        public DocumentApproval.DecisionStatusType Status
        {
            get
            {
                // The cast does no range check, so a stored number outside 0 to 5 reads back as an
                // unnamed enum value.
                return (DecisionStatusType)dataObject.status;
            }
            set
            {
                // Convert.ToInt64 on an enum yields its underlying number, so Rejected is written
                // as 2 and GroupApproved as 3.
                dataObject.status = System.Convert.ToInt64(value);
            }
        }

        public ApprovalGroup GetApprovalGroup()
        {
            DataAccess da = new DataAccess(Session);
            return da.GetApprovalGroupByID(this.ApprovalGroupID);
        }

        public ApprovalGroupUser GetApprovalGroupUser()
        {
            DataAccess da = new DataAccess(Session);
            // The query matches on both the user and the group of this row; only the first result
            // is used.
            ApprovalGroupUserList users = da.GetApprovalUsersForOBUser(this.UserID, this.ApprovalGroupID);
            if (users.Count > 0)
            {
                return users[0];
            }

            // An empty result gives null, so callers must check for it before use.
            return null; 
        }

        public Document GetDocument()
        {
            DataAccess da = new DataAccess(Session);
            return da.GetDocumentByID(this.DocumentID);
        }

        /// <summary>
        /// Inserts new rows and updates existing ones; the doc argument is not used.
        /// </summary>
        public void Save(Document doc)
        {
            DataAccess da = new DataAccess(Session);
            // IsNew decides between an insert and an update, so calling Save twice on a new row
            // relies on IsNew changing after the insert.
            if (this.IsNew)
            {
                da.Insert(this);

            }
            else
            {
                da.Update(this);
            }
        }
    }
}
