/*
 * Wraps one stored document-type row and exposes its reading-group, item-type and two
 * approval-group IDs as read-only values. The getter methods turn those IDs into objects through
 * the caller's session. The reading group is looked up in the list that CollaborationGlobals gives
 * for the session's data source. Approval groups are loaded through DataAccess only when their ID
 * is positive.
 */
using Meldanix.Data;
using Meldanix.Collaboration.KnowledgeTransfer;
using Meldanix.Data.Legacy;

namespace Meldanix.Core.Collaboration.KnowledgeTransfer
{
    /// <summary>
    /// Reading program settings for a document type; a new instance starts with every linked ID at
    /// zero.
    /// </summary>
    public class DocumentType : DataObjectContainer<FenteLor.rgdoctypes>, Meldanix.Collaboration.KnowledgeTransfer.IDocumentType
    {
        public DocumentType()
        {
            dataObject.readinggroupnum = 0;
            dataObject.itemtypenum = 0;
            dataObject.primaryagnum = 0;
            dataObject.secondaryagnum = 0;
        }

        /// <summary>
        /// None of the four ID properties has a setter, so this class never changes the values it
        /// reads.
        /// </summary>
        public long ReadingGroupID
        {
            get
            {
                return dataObject.readinggroupnum;
            }
        }

        public long OnbaseDocumentTypeID
        {
            get
            {
                return dataObject.itemtypenum;
            }
        }

        public long PrimaryApprovalGroupID
        {
            get
            {
                return dataObject.primaryagnum;
            }
        }
        public long SecondaryApprovalGroupID
        {
            get
            {
                return dataObject.secondaryagnum;
            }
        }

        public ReadingGroup GetReadingGroup(Session session)
        {
            ReadingGroupList readingGroups = CollaborationGlobals.GetReadingGroups(session.DataSourceName);
            // Unlike the approval-group getters, this lookup runs even when ReadingGroupID is the
            // constructor's default of zero.
            return readingGroups.Find(this.ReadingGroupID);
        }

        /// <summary>
        /// An ID of zero or less means no group is configured and gives null without querying.
        /// </summary>
        public ApprovalGroup GetPrimaryApprovalGroup(Session session)
        {
            long approvalGroupNum = this.PrimaryApprovalGroupID;
            if (approvalGroupNum > 0)
            {
                DataAccess da = new DataAccess(session);
                return da.GetApprovalGroupByID(approvalGroupNum);
            }
            return null;
        }

        /// <summary>
        /// Works the same way as the primary lookup: an ID of zero or less returns null without
        /// creating a DataAccess.
        /// </summary>
        public ApprovalGroup GetSecondaryApprovalGroup(Session session)
        {
            long approvalGroupNum = this.SecondaryApprovalGroupID;
            if (approvalGroupNum > 0)
            {
                DataAccess da = new DataAccess(session);
                return da.GetApprovalGroupByID(approvalGroupNum);
            }
            return null;
        }
    }
}
