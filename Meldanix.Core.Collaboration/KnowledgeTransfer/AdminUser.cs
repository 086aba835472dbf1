/*
 * Represents one user's administrator role within a single reading group, and adds or retires
 * documents in that group on the user's behalf. Rights are kept as bit flags in one stored number.
 * Only the document-management bit can be changed here, and only that bit is checked before a
 * document is added. Every AddDocument overload ends in the twelve-argument version. That version
 * validates the request, builds the document, creates pending approvals or reader associations,
 * saves it, and can deactivate older revisions before it sends a notification. The removal methods
 * deactivate matching documents in place rather than deleting them.
 */
using Meldanix.Core.Collaboration.KnowledgeTransfer.Notifications;
using Meldanix.Data.Legacy;
using Meldanix.Localization;
using FenteLor;

using System;

namespace Meldanix.Core.Collaboration.KnowledgeTransfer
{
	/// <summary>
	/// Summary description for AdminUser.
	/// </summary>
	public class AdminUser : DataObjectContainer<rgadminusers>
	{
		public AdminUser()
		{
		}

		public long ReadingGroupID
		{
			get { return dataObject.readinggroupnum; }
			set { dataObject.readinggroupnum = value; }
		}

		public long UserID
		{
			get { return dataObject.usernum; }
			set { dataObject.usernum = value; }
		}

		/// <summary>
		/// Each value is a separate bit, so several rights can be combined in one number: Document
		/// plus Approval gives 5.
		/// </summary>
		private enum UserPrivilegeType
		{
			Document = 1,
			Member = 2,
			Approval = 4,
			Compliance = 8
		}

		private long Privilege
		{
			get { return dataObject.userprivilege0; }
			set { dataObject.userprivilege0 = value; }
		}

		/// <summary>
		/// Changes only the Document bit and leaves the other bits as they are. With Privilege 5,
		/// passing false gives 5 &amp; ~1 = 4, and passing true to a value of 4 gives 5.
		/// </summary>
		public void SetDocumentMgmtPrivilege(bool allow)
		{
			if (allow)
			{
				Privilege |= Convert.ToInt64(UserPrivilegeType.Document);
			}
			else
			{
				Privilege &= ~Convert.ToInt64(UserPrivilegeType.Document);
			}
		}

		/// <summary>
		/// Each of these properties reports whether its own bit is set, whatever other bits are
		/// present. With Privilege 6, Member and Approval are true and Document and Compliance are
		/// false.
		/// </summary>
		public bool DocumentMgmtPrivilege
		{
			get { return (Privilege & Convert.ToInt64(UserPrivilegeType.Document)) != 0; }
		}

		public bool MemberMgmtPrivilege
		{
			get { return (Privilege & Convert.ToInt64(UserPrivilegeType.Member)) != 0; }
		}

		public bool ApprovalMgmtPrivilege
		{
			get { return (Privilege & Convert.ToInt64(UserPrivilegeType.Approval)) != 0; }
		}
		public bool ComplianceMgmtPrivilege
		{
			get { return (Privilege & Convert.ToInt64(UserPrivilegeType.Compliance)) != 0; }
		}

		public DocumentList GetPostedDocuments(Session session)
		{
			DataAccess da = new DataAccess(session);
			return da.GetDocumentsPostedBy(UserID);
		}

		public ReadingGroup GetReadingGroup(Session session)
		{
			return CollaborationGlobals.GetReadingGroups(session.DataSourceName).Find(ReadingGroupID);
		}

		/// <summary>
		/// Passes through to the overload with ignoreApprovalGroups set to false, which throws away
		/// the returned Document.
		/// </summary>
		public void AddDocument(Session session, long OBDocumentID, long OBRevisionNumber,
		                        bool isAutoSubmit, bool isReference, DateTime deadlineDate, string adminComment,
		                        ApprovalGroupList approvalGroups)
		{
			AddDocument(session, OBDocumentID, OBRevisionNumber, isAutoSubmit, isReference, deadlineDate, adminComment,
					approvalGroups, false);
		}

		/// <summary>
		/// Goes straight to the full overload with ignoreApprovalGroups set to false, so reading
		/// groups that require approval still need at least one approval group.
		/// </summary>
		public Document AddDocument(Session session, long OBDocumentID, long OBRevisionNumber, bool isAutoSubmit,
									bool isPriority,
		                        bool isReference, bool waitForTest, DateTime availableDate, DateTime deadlineDate, string adminComment,
		                        ApprovalGroupList approvalGroups)
		{
			return AddDocument(session, OBDocumentID, OBRevisionNumber, isAutoSubmit, isPriority, isReference, waitForTest,
				availableDate, deadlineDate, adminComment, approvalGroups, false);
		}

		/// <summary>
		/// Fills in the values this signature lacks: no priority, no test wait, and an empty
		/// available date.
		/// </summary>
		public void AddDocument(Session session, long OBDocumentID, long OBRevisionNumber,
		                        bool isAutoSubmit, bool isReference, DateTime deadlineDate, string adminComment,
		                        ApprovalGroupList approvalGroups, bool ignoreApprovalGroups)
		{
			AddDocument(session, OBDocumentID, OBRevisionNumber, isAutoSubmit, false, isReference, false, BelviZaEmptyTime.Value, deadlineDate, adminComment, approvalGroups, ignoreApprovalGroups);	
		}

		/// <summary>
		/// The checks run in this order: document-management right, then duplicate revision in the
		/// group, then required approval groups. Each failure throws before any data access creates
		/// a document. The reading group is looked up before the rights check.
		/// </summary>
		public Document AddDocument(Session session, long OBDocumentID, long OBRevisionNumber,
		                        bool isAutoSubmit, bool isPriority, bool isReference, bool waitForTest, DateTime availableDate, DateTime deadlineDate, string adminComment,
		                        ApprovalGroupList approvalGroups, bool ignoreApprovalGroups)
		{
			ReadingGroup readingGroup = GetReadingGroup(session);
			if (!DocumentMgmtPrivilege)
			{
				throw new KTNoPrivilegeException(Strings.GetString("STR_RC_DKT_USER_NOT_AUTHORIZED"));
			}
			if (readingGroup.HasDocument(session, OBDocumentID, OBRevisionNumber))
			{
				throw new KTDocumentExistsException(Strings.GetString("STR_RC_DKT_GROUP_CONTAINS_DOC "));
			}

			// A null or empty approvalGroups list fails only when the group requires approval and
			// the caller has not asked to bypass it. With ignoreApprovalGroups true, an empty list
			// falls through to the ApprovalNotRequired path further down.
			if (!ignoreApprovalGroups && readingGroup.RequireDocumentApproval)
			{
				if (approvalGroups == null || approvalGroups.Count == 0)
				{
					throw new KTNoApprovalGroupException(Strings.GetString("STR_RC_DKT_NO_GROUPS_SPECIFIED"));
				}
			}

			DataAccess da = new DataAccess(session);
			Document docToAdd = da.NewDocument();
			if (docToAdd == null)
			{
				throw new KTUnknownException(Strings.GetString("STR_RC_FAILED_CREATE_DOC"));
			}
			docToAdd.ReadingGroupID = readingGroup.ID;
			docToAdd.OnbaseDocumentID = OBDocumentID;
			docToAdd.DocumentRevision = OBRevisionNumber;
			docToAdd.DocumentStatus = Document.DocumentStatusType.Active;
			docToAdd.AvailableDate = availableDate;
			docToAdd.SubmitUserID = UserID;
			docToAdd.AutoSubmit = isAutoSubmit;
			docToAdd.Reference = isReference;
			docToAdd.HighPriority = isPriority;
			// Waiting for a test overrides the values set just above: the document becomes
			// Inactive with no available date, and TestID is set to -1.
			if (waitForTest)
			{
				docToAdd.TestID = -1;
				docToAdd.AvailableDate = BelviZaEmptyTime.Value;
				docToAdd.DocumentStatus = Document.DocumentStatusType.Inactive;
			}

			if (!Meldanix.StringUtils.IsNullOrEmpty(adminComment))
			{
				// Longer comments are cut rather than rejected: a 30005-character comment keeps
				// its first 30000 characters. A null or empty comment leaves AdminComment
				// untouched.
				const int MAX_ADMIN_COMMENT_LENGTH = 30000;
				if (adminComment.Length > MAX_ADMIN_COMMENT_LENGTH)
				{
					adminComment = adminComment.Substring(0, MAX_ADMIN_COMMENT_LENGTH);
				}

				docToAdd.AdminComment = adminComment;
			}
			// A deadline is kept only when the group has a MustReadByDays of 0 or more and the
			// caller passed a real date. A MustReadByDays of -1, or DateTime.MinValue as the date,
			// stores the empty time.
			if (readingGroup.MustReadByDays > -1 && deadlineDate != DateTime.MinValue)
			{
				docToAdd.DeadlineDate = deadlineDate;
			}
			else
			{
				docToAdd.DeadlineDate = BelviZaEmptyTime.Value;
			}

			CustomNotificationBase notification = null;

			if (readingGroup.RequireDocumentApproval || readingGroup.AllowDocumentApproval)
			{
				if (approvalGroups != null && approvalGroups.Count > 0)
				{
					// Records whether at least one approver row was created. If every listed group
					// has no users, the document is marked Approved at once and reader
					// associations are created, just as when approval is not needed.
					bool isApprovalPending = false;
					for (int agIndex = 0; agIndex < approvalGroups.Count; agIndex++)
					{
						ApprovalGroup ag = approvalGroups[agIndex];
						ApprovalGroupUserList users = ag.GetGroupUsers();
						for (int userIndex = 0; userIndex < users.Count; userIndex++)
						{
							ApprovalGroupUser agUser = users[userIndex];
							// Adds one Pending approval per user of each group, carrying the
							// group's AllowOne setting.
							DocumentApproval docApproval = new DocumentApproval();
							docApproval.SessionObject = session;
							docApproval.DocumentID = docToAdd.ID;
							docApproval.ApprovalGroupID = ag.ID;
							docApproval.UserID = agUser.UserID;
							docApproval.AllowOne = ag.AllowOne;
							docApproval.Status = DocumentApproval.DecisionStatusType.Pending;
							docApproval.DecisionDate = BelviZaEmptyTime.Value;
							docApproval.Save(docToAdd);
							isApprovalPending = true;
						}
						notification = new DocumentAddedToApprovalGroupNotification(ag, docToAdd);
					}
					if (isApprovalPending)
					{
						docToAdd.DecisionStatus = Document.DecisionStatusType.ApprovalPending;
					}
					else
					{
						docToAdd.DecisionStatus = Document.DecisionStatusType.Approved;
						docToAdd.DecisionDate = DataSource.GetDataSourceTime(session.DataSourceName);
						KnowledgeTransfer.CreateDocumentUserAssociations(session, docToAdd, readingGroup);
					}
				}
				else
				{
					docToAdd.DecisionStatus = Document.DecisionStatusType.ApprovalNotRequired;
					KnowledgeTransfer.CreateDocumentUserAssociations(session, docToAdd, readingGroup);
					notification = new DocumentAddedToReadingGroupNotification(docToAdd);
				}
			}
			else
			{
				docToAdd.DecisionStatus = Document.DecisionStatusType.ApprovalNotRequired;
				KnowledgeTransfer.CreateDocumentUserAssociations(session, docToAdd, readingGroup);
				notification = new DocumentAddedToReadingGroupNotification(docToAdd);
			}
			// The document is saved only after its decision status and associations are set. Older
			// revisions are hidden only after that save, and the notification is sent last.
			docToAdd.Save();
			if (readingGroup.HideOldRevisions)
			{
				RemoveOtherDocumentRevisions(session, docToAdd.OnbaseDocumentID, docToAdd.DocumentRevision, docToAdd.ReadingGroupID);
			}

			if (notification != null)
			{
				notification.Send();
			}
			return docToAdd;
		}

		/// <summary>
		/// Deactivates every other revision of the same document in the group and stamps each with
		/// data-source time. It clears this admin's important flag where one is set, then saves
		/// each document.
		/// </summary>
		private void RemoveOtherDocumentRevisions(Session session, long docID, long revisionNum, long readingGroupNum)
		{
			DataAccess da = new DataAccess(session);
			DocumentList oldRevisions = da.GetOtherRevisionsOfDocument(docID, revisionNum, readingGroupNum);
			for (int docIndex = 0; docIndex < oldRevisions.Count; docIndex++)
			{
				Document doc = oldRevisions[docIndex];
				doc.DocumentStatus = Document.DocumentStatusType.Inactive;
				doc.DateDeactivated = DataSource.GetDataSourceTime(session.DataSourceName);
				if (doc._docXUser != null && doc._docXUser.Important)
				{
					doc.MarkAsImportant(UserID, false);
				}
				doc.Save();
			}
		}

		/// <summary>
		/// Same as RemoveOtherDocumentRevisions, except that every revision of the document in the
		/// group is deactivated.
		/// </summary>
		public void RemoveAllDocumentRevisions(Session session, long docID, long readingGroupNum)
		{
			DataAccess da = new DataAccess(session);
			DocumentList oldRevisions = da.GetAllRevisionsOfDocument(docID, readingGroupNum);
			for (int docIndex = 0; docIndex < oldRevisions.Count; docIndex++)
			{
				Document doc = oldRevisions[docIndex];
				doc.DocumentStatus = Document.DocumentStatusType.Inactive;
				doc.DateDeactivated = DataSource.GetDataSourceTime(session.DataSourceName);
				if (doc._docXUser != null && doc._docXUser.Important)
				{
					doc.MarkAsImportant(UserID, false);
				}
				doc.Save();
			}
		}

		/// <summary>
		/// Deactivates only the named revision and also resets TestID to 0, which releases a
		/// document held by waitForTest.
		/// </summary>
		public void RemoveDocumentRevision(Session session, long docID, long revisionNum, long readingGroupNum)
		{
			DataAccess da = new DataAccess(session);
			DocumentList documentsToRemove = da.GetRevisionOfDocument(docID, revisionNum, readingGroupNum);
			for (int docIndex = 0; docIndex < documentsToRemove.Count; docIndex++)
			{
				Document doc = documentsToRemove[docIndex];
				doc.DocumentStatus = Document.DocumentStatusType.Inactive;
				doc.DateDeactivated = DataSource.GetDataSourceTime(session.DataSourceName);
				doc.TestID = 0;
				if (doc._docXUser != null && doc._docXUser.Important)
				{
					doc.MarkAsImportant(UserID, false);
				}
				doc.Save();
			}
		}

		/// <summary>
		/// A null document does nothing; otherwise each listed user is re-added to it, one at a
		/// time.
		/// </summary>
		public void ReAddDocument(Document selectedDocument, UserList users)
		{
			if (selectedDocument != null)
			{
				foreach (User user in users)
				{
					selectedDocument.ReAdd(user.UserID);
				}
			}
		}

		/// <summary>
		/// A null document does nothing; otherwise the reading requirement is removed for each
		/// listed user in turn.
		/// </summary>
		public void RemoveReadingRequirement(Document selectedDocument, UserList users)
		{
			if (selectedDocument != null)
			{
				foreach (User user in users)
				{
					selectedDocument.RemoveReadingRequirementForUser(user.UserID);
				}
			}
		}
	}
}
