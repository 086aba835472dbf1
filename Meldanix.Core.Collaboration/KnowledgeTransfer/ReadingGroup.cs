using System;
using System.Data.SqlClient;
using System.Diagnostics;
using Microsoft.Extensions.Logging;

using Meldanix;
using Meldanix.Core.Text;
using Meldanix.Data.Legacy;
using FenteLor;
using Meldanix.Logging;
using static Meldanix.Logging.Logger;

namespace Meldanix.Core.Collaboration.KnowledgeTransfer
{
	/// <summary>
	/// Summary description for ReadingGroup.
	/// </summary>
	public class ReadingGroup : Meldanix.Data.Legacy.CoreDataObjectContainerDataSourceBased<readinggroup>, Meldanix.Data.Legacy.IDataIndexed, Meldanix.Data.Legacy.IDataIndexedById, Meldanix.ICoreObjectIndexedById, Meldanix.Data.Legacy.IDataIndexedByName, Meldanix.ICoreObjectIndexedByName, Meldanix.ICoreObjectIndexed, Meldanix.INameLocalized, Meldanix.Collaboration.KnowledgeTransfer.IReadingGroup
	{

		#region private variables
		/// <summary>
		/// Bit mask tested by NotifyIfRejected against the notifyrejected column. With value 3,
		/// both low bits must be set for the getter to report true, so a column value of 1 or 2
		/// reads as false.
		/// </summary>
		private long notifyIfRejectedFlag = 3;
		/// <summary>
		/// Bit mask for NotifyIfApproved, bit 16 of the same notifyrejected column. For example, a
		/// column value of 65539 (65536 + 3) reports both NotifyIfRejected and NotifyIfApproved as
		/// true.
		/// </summary>
		private long notifyIfApprovedFlag = 65536;

		#endregion



		#region Public properties

		public ReadingGroup() { }

		/// <summary>
		/// The unique identifier of the reading group (i.e. the primary key ID)
		/// Provides a hook to the underlying (FIXML) readinggroupnum attribute.
		/// </summary>
		public long ID
		{
			get
			{
				return dataObject.readinggroupnum;
			}
			set
			{
				dataObject.readinggroupnum = value;
			}
		}

		/// <summary>
		/// The name of the reading group.
		/// Provides a hook to the underlying (FIXML) readinggroupname attribute.
		/// </summary>
		public string Name
		{
			get
			{
				return dataObject.readinggroupname;
			}
			set
			{
				dataObject.readinggroupname = value;
			}
		}
		/// <summary>
		/// The name of the reading group.
		/// Provides a hook to the underlying (FIXML) readinggroupname attribute.
		/// </summary>
		public string NameLocalized
		{
			get
			{
				// A translation for the current data source takes precedence; Name is the fallback
				// when no localized entry exists for this group ID.
				LocalizedConfigItem localizedName = LocalizedConfigItem.GetLocalizedName(DataSourceName, ConfigurationItemType.ReadingGroup, this.ID);
				if (localizedName == null)
					return this.Name;
				else
					return localizedName.TranslatedValue;
			}
		}

		/// <summary>
		/// The usage policy displayed to the user when they sign on.
		/// </summary>
		public string UsagePolicy
		{
			get
			{
				// The localized default text wins over the stored usagepolicy. The setter writes
				// only the stored column, so a value just set is not returned while a translation
				// exists.
				LocalizedConfigItem localizedUsagePolicy = LocalizedConfigItem.GetLocalizedDefaultText(DataSourceName, ConfigurationItemType.ReadingGroup, this.ID);
				if (localizedUsagePolicy == null)
					return dataObject.usagepolicy;
				else
					return localizedUsagePolicy.TranslatedValue;
			}
			set
			{
				dataObject.usagepolicy = value;
			}
		}

		/// <summary>
		/// The additional message text displayed to the user when they sign on.
		/// </summary>
		public string BannerText
		{
			get
			{
				return dataObject.bannertext;
			}
			set
			{
				dataObject.bannertext = value;
			}
		}

		/// <summary>
		/// The help text displayed to the user when they sign on.
		/// </summary>
		public string HelpText
		{
			get
			{
				// The localized instructions win over the stored helptext. The setter writes only
				// helptext, so a translation hides it on read.
				LocalizedConfigItem localizedInstructions = LocalizedConfigItem.GetLocalizedInstructions(DataSourceName, ConfigurationItemType.ReadingGroup, this.ID);
				if (localizedInstructions == null)
					return dataObject.helptext;
				else
					return localizedInstructions.TranslatedValue;
			}
			set
			{
				dataObject.helptext = value;
			}
		}

		/// <summary>
		/// Whether document approval is enabled in the reading group
		/// </summary>
		public bool AllowDocumentApproval
		{
			get
			{
				// Only the stored value 1 reads as true; any other number, including 2 or -1,
				// reads as false. The setter writes only 1 or 0.
				return (1 == dataObject.enabledocappr);
			}
			set
			{
				dataObject.enabledocappr = (value ? 1 : 0);
			}
		}

		/// <summary>
		/// Whether review and approval is mandatory in the reading group
		/// </summary>
		public bool RequireDocumentApproval
		{
			get
			{
				return (1 == dataObject.requestdocappr);
			}
			set
			{
				dataObject.requestdocappr = (value ? 1 : 0);
			}
		}

		/// <summary>
		/// Whether earlier revisions of documents in the group are displayed with strikethrough font.
		/// </summary>
		public bool HideOldRevisions
		{
			get
			{
				return (1 == dataObject.hideoldrevisions);
			}
			set
			{
				dataObject.hideoldrevisions = (value ? 1 : 0);
			}
		}

		/// <summary>
		/// Text used for the mouse-over tooltip, when the group requires acknowledgement.
		/// </summary>
		public string AcknowledgementText
		{
			get
			{
				// The localized extra info wins over the stored acknowledgetext. The setter writes
				// only the stored column.
				LocalizedConfigItem localizedExtraInfo = LocalizedConfigItem.GetLocalizedExtraInfo(DataSourceName, ConfigurationItemType.ReadingGroup, this.ID);
				if (localizedExtraInfo == null)
					return dataObject.acknowledgetext;
				else
					return localizedExtraInfo.TranslatedValue;
			}
			set
			{
				dataObject.acknowledgetext = value;
			}
		}

		/// <summary>
		/// Whether users must articulate purpose for viewing
		/// </summary>
		public bool ViewAuthentication
		{
			get
			{
				return 1 == dataObject.viewauth;
			}
			set
			{
				dataObject.viewauth = (value ? 1 : 0);
			}
		}

		/// <summary>
		/// Whether the user must read all pages of a document
		/// </summary>
		public bool ViewAllPages
		{
			get
			{
				return 1 == dataObject.viewallpages;
			}
			set
			{
				dataObject.viewallpages = (value ? 1 : 0);
			}
		}

		/// <summary>
		/// The institution column is not currently implemented.
		/// </summary>
		public long Institution
		{
			get
			{
				return dataObject.institution;
			}
			set
			{
				dataObject.institution = value;
			}
		}

		/// <summary>
		/// Number of days within which the user must donwload and read the documents, if no
		/// other mechanism is configured to set this value.
		/// </summary>
		public long MustReadByDays
		{
			get
			{
				return dataObject.mustreadbydays;
			}
			set
			{
				dataObject.mustreadbydays = value;
			}
		}

		/// <summary>
		/// Whether to send e-mail notifications to users.
		/// The actual setting is stored in a different place in the OB12 schema,
		/// so notifybymail is merged into the 'notifyrejected' column i nthe database
		/// and we need accessor methods to access the high bits of the column.
		/// </summary>
		public bool NotifyByMail
		{
			get
			{
				// Any nonzero value means notification is on. This includes a value whose low 16
				// bits are zero but whose upper bits hold a URL number, such as 65536.
				return ( dataObject.notifybymail != 0 );
			}
		}
		/// <summary>
		/// Which external URL to use in the email notifications, if configured.
		/// Actual setting stored in a different place in the OB12 schema, so read/write
		/// our "notifybymail" value carefully.
		/// </summary>
		public long DocPopURLNum
		{
			get
			{
				// The upper bits above bit 15 hold the URL number. For example, notifybymail =
				// 196609 (3 << 16 | 1) gives 3, and a value below 65536 gives 0.
				return (dataObject.notifybymail >> 16);
			}
		}
		/// <summary>
		/// Whether to notify users if document is rejected.
		/// The actual setting is stored in a different place in the OB12 schema,
		/// so "notifyrejected" is merged into the 'notifyrejected' column in the database
		/// and we need accessor methods to access the high bits of the column.
		/// </summary>
		public bool NotifyIfRejected
		{
			get
			{
				// Both bits of the mask must be set; a single matching bit does not count.
				if ((dataObject.notifyrejected & notifyIfRejectedFlag) == notifyIfRejectedFlag)
				{
					return true;
				}
				else
				{
					return false;
				}
			}
			set
			{
				// Assigning true sets the mask bits and assigning false clears them. Other bits in
				// the column are kept.
				long result = value ? (dataObject.notifyrejected | notifyIfRejectedFlag) : (dataObject.notifyrejected & ~notifyIfRejectedFlag);
				dataObject.notifyrejected = result;
			}
		}
		/// <summary>
		/// Whether to notify users if document is approved.
		/// The actual setting is stored in a different place in the OB12 schema,
		/// so "notifyrejected" is merged into the 'notifyrejected' column in the database
		/// and we need accessor methods to access the high bits of the column.
		/// </summary>
		public bool NotifyIfApproved
		{
			get
			{
				if ((dataObject.notifyrejected & notifyIfApprovedFlag) == notifyIfApprovedFlag)
				{
					return true;
				}
				else
				{
					return false;
				}
			}
			set
			{
				// As with NotifyIfRejected, the bit is set or cleared according to the assigned
				// value, and the rejected bits sharing the column are kept.
				long result = value ? (dataObject.notifyrejected | notifyIfApprovedFlag) : (dataObject.notifyrejected & ~notifyIfApprovedFlag);
				dataObject.notifyrejected = result;
			}
		}

		/// <summary>
		/// Whether a user can reject a document (which requires notifying the reviewer/approver
		/// and perhaps opening a workflow process with assigned roles).
		/// </summary>
		public bool AllowRejection
		{
			get
			{
				return ( dataObject.allowrejection == 1 );
			}
			set
			{
				dataObject.allowrejection = ( value ? 1 : 0 );
			}
		}

		/// <summary>
		/// What type of option form is configured for returning documents to the document reviewer/approver.
		/// There are ways to get around this, if one needed a single-annotation-only form, or even
		/// a no-annotation-form. But generally, when rejections are permitted, a rejection
		/// form indicates the desire for a Document Rejection Workflow.
		/// </summary>
		public long RejectionForm
		{
			get
			{
				return dataObject.rejectionform;
			}
			set
			{
				dataObject.rejectionform = value;
			}
		}

		/// <summary>
		/// Is there a rejection form for documents rejected in this reading group
		/// (which also indicates that a document rejection workflow will be launched).
		/// This is useful to know because you should not send documents to "You are returning this document" if they view
		/// instead returning the document for rework when in fact they they are just going to be
		/// redirected to the rejection form.
		/// </summary>
		public bool RejectionReasonRequired
		{
			get
			{
				// Any positive form number counts as requiring a reason; 0 and negative values
				// count as no form.
				return ( RejectionForm > 0 );
			}
		}



		/// <summary>
		/// Return the Administrator users for this Reading Group
		/// </summary>
		/// <param name="session">User session object</param>
		/// <returns>List of admin users for this group</returns>
		public AdminUserList GetAdminUsers(Session session)
		{
			// Admin users are taken from the data-source-wide list and filtered in memory by
			// ReadingGroupID. The result is a new list, so adding to it does not change the global
			// list.
			AdminUserList generalAdmins = CollaborationGlobals.GetAdminUsers(session.DataSourceName);

			AdminUserList groupAdmins = new AdminUserList();

			for (int i = 0; i < generalAdmins.Count; i++)
			{
				AdminUser admin = generalAdmins[i];
				if (admin.ReadingGroupID == this.ID)
					groupAdmins.Add(admin);
			}

			return groupAdmins;
		}

		/// <summary>
		/// Returns a list of all ApprovalGroups that this reading group contains, whether they're
		/// currently active or not.
		/// </summary>
		/// <param name="session">User session object</param>
		/// <returns>All approval groups for this reading group</returns>
		public ApprovalGroupList GetApprovalGroups(Session session)
		{
			return new DataAccess(session).GetApprovalGroups(ID);
		}

		/// <summary>
		/// Returns the ApprovalGroup in this Reading Group with the given ID.
		/// </summary>
		/// <param name="session">User session object</param>
		/// <param name="approvalGroupID">The approval group ID to find</param>
		/// <returns>The ApprovalGroup with the given ID if present, otherwise null.</returns>
		public ApprovalGroup GetApprovalGroup(Session session, long approvalGroupID)
		{
			// Loads every approval group of this reading group, then searches in memory. Returns
			// null when the ID is not among them.
			return GetApprovalGroups(session).Find(approvalGroupID);
		}

		/// <summary>
		/// Returns whether or not the given document is in the ReadingGroup.
		/// </summary>
		/// <param name="session">User session object</param>
		/// <param name="documentID"></param>
		/// <param name="revisionID"></param>
		/// <returns></returns>
		public bool HasDocument(Session session, Int64 documentID, Int64 revisionID)
		{
			return new DataAccess(session).HasDocument(ID, documentID, revisionID);
		}

		/// <summary>
		/// Returns if the user is assigned to this read group
		/// </summary>
		/// <param name="session"></param>
		/// <param name="userID"></param>
		/// <returns></returns>
		public bool IsUserAssigned(Session session, Int64 userID)
		{
			return new DataAccess(session).CheckGroupHasUser(ID, userID);
		}

		/// <summary>
		/// Returns all document user associations.
		/// </summary>
		/// <param name="session">User session object</param>
		/// <returns>List of all document user associations</returns>
		public DocumentUserAssociationList GetAllDocumentUserAssociations(Session session)
		{
			DataAccess dao = new DataAccess(session);
			return dao.GetDocumentUserAssociations();
		}

		/// <summary>
		/// Retrieves a list of object matching a set of criteria (NONE specified).
		/// 
		/// USE WITH CAUTION - may return a large result set that can have adverse 
		/// performance consequences.
		/// </summary>
		/// <param name="session">User session object</param>
		/// <returns>All documents to be read, valid for any user, in this Reading Group (including Reading Groups outside of
		/// the dates the documents are to be read).</returns>
		public DocumentList GetDocuments(Session session)
		{
			DataAccess dao = new DataAccess(session);
			return dao.GetActiveDocumentsForGroup(ID);
		}

		/// <summary>
		/// Retrieves a list of object matching a set of criteria (NONE specified).
		/// 
		/// USE WITH CAUTION - may return a large result set that can have adverse 
		/// performance consequences.
		/// </summary>
		/// <param name="session">User session object</param>
		/// <returns>All documents to be read, valid for any user, in this Reading Group (including Reading Groups outside of
		/// the dates the documents are to be read).</returns>
		public DocumentList GetAllDocuments(Session session)
		{
			DataAccess dao = new DataAccess(session);
			return dao.GetAllDocumentsForGroup(ID);
		}

		/// <summary>
		/// Returns a list of documents in the reading group that are valid for reading today whether the
		/// approval date or the expiration date has been broken or not.
		/// Some documents for some userts and some might not, depending on the filters for test assignment.
		/// NOTE: Does NOT include documents in OTHER groups.
		/// This version of GetDocumentsForUser does NOT filter what the current user can read, i.e. it is not a
		/// user-specific method, but the results of this method still need to be whittled down but the
		/// AssignDocsToUser method.
		/// </summary>
		/// <param name="session">User session object</param>
		/// <returns></returns>
		public DocumentList GetRawDocuments(Session session)
		{
			DataAccess dao = new DataAccess(session);
			return dao.GetDocumentsToReadForGroupRaw(ID);
		}

		/// <summary>
		/// Returns the all documents in the group active for review and approval today whether the
		/// due date or the expiration date has been broken or not.
		/// </summary>
		/// <param name="session">User session object</param>
		/// <returns></returns>
		public DocumentList GetDocumentsForApproval(Session session)
		{
			DataAccess dao = new DataAccess(session);
			return dao.GetDocumentsForApproval(ID);
		}

		/// <summary>
		/// Returns the Documents awaiting Assessment in this reading group.
		/// This version of GetDocumentsAwaitingTest is not user-specific.
		/// </summary>
		/// <param name="session">User session object</param>
		/// <returns></returns>
		public DocumentList GetDocumentsAwaitingTest(Session session)
		{
			DataAccess dao = new DataAccess(session);
			return dao.GetDocumentsAwaitingTest(ID);
		}

		/// <summary>
		/// Returns the current list of Document objects
		/// in the Reading Group that are eligible for administrative test assignment.
		/// </summary>
		/// <param name="session">User session object</param>
		/// <returns>List of all Readable Documents for this group.</returns>
		public DocumentList GetDocumentsForTestAssignment(Session session)
		{
			DataAccess dao = new DataAccess(session);
			return dao.GetGroupDocumentsForTestAssignment(ID);
		}

		/// <summary>
		/// Returns all of the documents to read for every user in the group. 
		/// Even if a user has downloaded and/or viewed the document, or
		/// even if the user has no membership in any user group relating to this document!
		/// </summary>
		/// <param name="session">User session object</param>
		/// <returns></returns>
		public DocumentList GetDocumentsToRead(Session session)
		{
			DataAccess dao = new DataAccess(session);
			return dao.GetDocumentsToReadForGroup(ID);
		}

		/// <summary>
		/// Returns the combined active Documents for this Reading group for use with Reporting Dashboards.
		/// </summary>
		/// <param name="session"></param>
		/// <returns></returns>
		public DocumentList GetDocumentsToReadForReportingDashboards(Session session)
		{
			DataAccess dao = new DataAccess(session);
			return dao.GetDocumentsToReadForGroupReportingDashboards(ID);
		}

		/// <summary>
		/// This is functionally like GetDocumentsToRead(Session session) except it filters the documents by a given user and the state you are looking for.
		/// </summary>
		/// <param name="session"></param>
		/// <param name="filterFlag"></param>
		/// <param name="userID"></param>
		/// <returns></returns>
		public DocumentList GetDocumentsToRead(Session session, DocumentRetrievalFilterFlags filterFlag, Int64 userID)
		{
			DataAccess dao = new DataAccess(session);
			// Loads the whole group list first and then narrows it to the given user and filter
			// flags, so the database cost matches the unfiltered overload.
			return dao.GetDocumentsToReadForGroup(ID).FilterForUser(userID, filterFlag);
		}

		/// <summary>
		/// Retrieves a list of document user associations which represents the users in the specified user list
		/// who have not downloaded or viewed the documents in the group with the passed in id.
		/// </summary>
		/// <param name="session">User session object</param>
		/// <param name="selectedUsers">List of declared candidates for reading</param>
		/// <param name="selectedDocs">List of documents to be read</param>
		/// <returns>list of User document associations</returns>
		public DocumentUserAssociationList GetDelinquentDocumentsforUsers(Session session, UserList selectedUsers, DocumentList selectedDocs)
		{
			DataAccess dao = new DataAccess(session);
			return dao.GetDelinquentDocuments(ID, selectedUsers, selectedDocs);
		}

		/// <summary>
		/// Returns the all documents in the group active for review and approval today whether the
		/// due date or the expiration date has been broken or not.
		/// </summary>
		/// <param name="session">User session object</param>
		/// <returns></returns>
		public DocumentList GetDocumentsToApprove(Session session)
		{
			DataAccess dao = new DataAccess(session);
			return dao.GetDocumentsToApproveForGroup(ID);
		}

		/// <summary>
		/// Returns whether a version of the given document (obDocID, revision) is present in the
		/// in this reading group.
		/// </summary>
		/// <param name="session">User session object</param>
		/// <param name="obDocID">ID of document to check</param>
		/// <param name="revision">revision of document to validate</param>
		/// <returns>Indicator for document</returns>
		public bool DoesDocumentExist(Session session, long obDocID, long revision)
		{
			ILoggerLegacyExtensions.LogTraceProfile(Meldanix.Logging.Logger.ILogger, LogLevel.Trace, "ReadingGroup.DoesDocumentExist");
			bool foundDocument = false;
			// Scans GetAllDocuments, not GetDocuments, so a match can also come from documents
			// that GetDocuments would leave out. Both ID and exact revision must match. An empty
			// list returns false.
			DocumentList docList = GetAllDocuments(session);
			for (int i = 0; i < docList.Count; i++)
			{
				Document doc = docList[i];
				if ((doc.OnbaseDocumentID == obDocID) && (doc.DocumentRevision == revision))
				{
					foundDocument = true;
					break;
				}
			}
			return foundDocument;
		}

		/// <summary>
		/// Returns whether a version of the given document (obDocID, revision) is present in the
		/// in this reading group.
		/// </summary>
		/// <param name="session">User session object</param>
		/// <param name="obDocID">ID of document to check</param>
		/// <param name="revision">revision of document to validate</param>
		/// <returns>Indicator for document</returns>
		public bool DoesPreviousRevisionExist(Session session, long obDocID, long revision)
		{
			ILoggerLegacyExtensions.LogTraceProfile(Meldanix.Logging.Logger.ILogger, LogLevel.Trace, "ReadingGroup.DoesPreviousRevisionExist");
			bool foundDocument = false;
			// This method uses GetDocuments, unlike DoesDocumentExist. It stops at the first
			// document with the same ID and a strictly lower revision; an equal revision does not
			// count.
			DocumentList docList = GetDocuments(session);
			for (int i = 0; i < docList.Count; i++)
			{
				Document doc = docList[i];
				if ((doc.OnbaseDocumentID == obDocID) && (doc.DocumentRevision < revision))
				{
					foundDocument = true;
					break;
				}
			}
			return foundDocument;
		}

		/// <summary>
		/// Given a specific DocumentID and revision, determine if the same document exists in the
		/// reading group with a later revision.  If so, return the revision and return true.
		/// </summary>
		/// <param name="session">User session object</param>
		/// <param name="obDocID">ID of document</param>
		/// <param name="revision">Revision of Document</param>
		/// <param name="newerRevision">Best matching revision for document</param>
		/// <returns>Whether or not the document exist in thematching reading group.</returns>
		public bool DoesNewerVersionExist(Session session, long obDocID, long revision, ref long newerRevision)
		{
			Document playDoc;

			bool revisionExits = false;

			DataAccess dao = new DataAccess(session);
			DocumentList results = dao.GetOtherRevisionsOfDocument(obDocID, revision, this.ID);

			for (int i = 0; i < results.Count; i++)
			{
				playDoc = results[i];
				// Stops at the first later revision in result order. newerRevision is therefore
				// that entry, not necessarily the highest. newerRevision is left unchanged when
				// false is returned.
				if (playDoc.DocumentRevision > revision)
				{
					revisionExits = true;
					newerRevision = playDoc.DocumentRevision;
					break;
				}
			}
			return revisionExits;
		}

		/// <summary>
		/// Returns the list of DocumentType associated with this ReadingGroup.
		/// </summary>
		public DocumentTypeList GetDocumentTypes(Session session)
		{
			DocumentTypeList allDocTypes = CollaborationGlobals.GetDocumentTypes(session.DataSourceName);

			DocumentTypeList rgDocTypes = new DocumentTypeList();

			for (int i = 0; i < allDocTypes.Count; i++)
			{
				DocumentType dt = allDocTypes[i];
				if (dt.ReadingGroupID == this.ID)
				{
					rgDocTypes.Add(dt);
				}
			}

			return rgDocTypes;
		}
		/// <summary>
		/// Explicit interface implementation. The session must actually be a Session, or the cast
		/// throws InvalidCastException.
		/// </summary>
		Meldanix.ICoreObjectList<Meldanix.Collaboration.KnowledgeTransfer.IDocumentType> Meldanix.Collaboration.KnowledgeTransfer.IReadingGroup.GetDocumentTypes(Meldanix.ISession session)
		{
			var dataObj = this.GetDocumentTypes((Session)session);
			return new Meldanix.Common.Core.CoreObjectListConverter<Meldanix.Collaboration.KnowledgeTransfer.IDocumentType, DocumentType>(o => o, dataObj);
		}
		/// <summary>
		/// Returns the list of users assigned to the ReadingGroup how have read and/or approved the documents.
		/// which does not include users how have not read and/or approved the documents.
		/// </summary>
		/// <param name="session">User session object</param>
		/// <returns>User object associated with tyhis reading group</returns>
		public UserList GetUsers(Session session)
		{
			return GetUsers(session, true);
		}

		/// <summary>
		/// Returns the list of users assigned to the ReadingGroup how have read and/or approved the documents.
		/// which does not include users how have not read and/or approved the documents.
		/// </summary>
		/// <param name="session">User session object</param>
		/// <param name="includeGroupUsers">Include users in the user group</param>
		/// <returns></returns>
		public UserList GetUsers(Session session, bool includeGroupUsers)
		{
			DataAccess dao = new DataAccess(session);
			UserList users = dao.GetUsersForGroup(this.ID);
			// When group users are excluded, only members flagged as manually added are kept. A
			// user who is both manually added and group-inherited stays in the list.
			if (!includeGroupUsers)
			{
				UserList manuallyAddedList = new UserList();
				for (int i = 0; i < users.Count; i++)
				{
					User usr = users[i];
					if (usr.IsManuallyAdded)
					{
						manuallyAddedList.Add(usr);
					}
				}
				users = manuallyAddedList;
			}

			return users;
		}

		/// <summary>
		/// Returns the list of users who have been excluded from direct assignment 
		/// and inheriting their group assignment.
		/// </summary>
		/// <param name="session">User session object</param>
		/// <param name="includeGroupUsers">Include users from the user group</param>
		/// <returns>User object associated with tyhis reading group, where the user has a valid membership in the
		/// group - either directly, or via the inheritance of a membership in a group that is a member of this reading group.</returns>
		public UserList GetExcludedUsers(Session session, bool includeGroupUsers)
		{
			DataAccess dao = new DataAccess(session);
			UserList users = dao.GetExcludedUsersForGroup(this.ID);
			if (!includeGroupUsers)
			{
				UserList manuallyAddedList = new UserList();
				for (int i = 0; i < users.Count; i++)
				{
					User usr = users[i];
					if (usr.IsManuallyAdded)
					{
						manuallyAddedList.Add(usr);
					}
				}
				users = manuallyAddedList;
			}

			return users;
		}

		/// <summary>
		/// Returns the list of users who have been excluded from direct assignment 
		/// and inheriting their group assignment.
		/// </summary>
		/// <param name="session">User session object</param>
		/// <param name="includeGroupUsers">Include users from the user group</param>
		/// <returns>User object associated with tyhis reading group, where the user has a valid membership in the
		/// group - either directly, or via the inheritance of a membership in a group that is a member of this reading group.</returns>
		public UserList GetActiveAndExcludedUsers(Session session, bool includeGroupUsers)
		{
			DataAccess dao = new DataAccess(session);
			UserList users = dao.GetUsersForGroup(this.ID);
			// Active and excluded users are concatenated without removing duplicates. AddUser
			// depends on this combined list so that an excluded user is found rather than inserted
			// a second time.
			users.AddRange(dao.GetExcludedUsersForGroup(this.ID));
			if (!includeGroupUsers)
			{
				UserList manuallyAddedList = new UserList();
				for (int i = 0; i < users.Count; i++)
				{
					User usr = users[i];
					if (usr.IsManuallyAdded)
					{
						manuallyAddedList.Add(usr);
					}
				}
				users = manuallyAddedList;
			}

			return users;
		}
		/// <summary>
		/// Returns the user groups assigned to the ReadingGroup. This version of this method
		/// returns 100% of the UsergroupIDs for this reading group in the order they were assigned
		/// to this group.
		/// This version of the method makes only ONE database call, and then returns you
		/// a view of the data, whether or not you look at the returned DataObjectList.
		/// This function should generally be used when manipulating the user group data
		/// in some way, or in cases where the data is only ever going to be viewed once,
		/// and additional calls to this dataset are unlikely.
		/// NOTE: If you are going to add an active=1 filter, in most cases please use LoadActiveUserGroups()
		/// to minimize the data being sent back and forth from the database.
		/// </summary>
		/// <param name="session">User session object</param>
		/// <returns>List of user groups for this group.</returns>
		public UserGroupList GetUserGroups(Session session)
		{
			DataAccess dao = new DataAccess(session);
			return dao.GetUserGroupsForGroup(this.ID);
		}

		/// <summary>
		/// Assign a known user to a read group, synchronizing information pertaining
		/// to the Read Group membership.
		/// </summary>
		/// <param name="session">User session object</param>
		/// <param name="obusernum"></param>
		/// <returns></returns>
		public User AddUser(Session session, Int64 obusernum)
		{
			UserList users = this.GetActiveAndExcludedUsers(session, true);
			return AddUser(session, obusernum, users, true);
		}

		/// <summary>
		/// This method should only be called for auto-activation previous to acknowledgement.
		/// </summary>
		/// <param name="session">User session object</param>
		/// <param name="obusernum">role in OnBase</param>
		/// <returns></returns>
		public User AddUserViaNTAuthentication(Session session, Int64 obusernum)
		{
			String domain = session.Authentication.Domain;
			// A null or empty domain is rejected before any database work, so no user row is
			// created. The user is then added as a non-manual member, which increments GroupCount.
			if ((domain == null) || domain.Equals(""))
			{
				throw new KTNoPrivilegeException("The user does not have a valid domain and cannot be added to the reading group via NT Authentication.");
			}
			UserList users = this.GetActiveAndExcludedUsers(session, true);
			return AddUser(session, obusernum, users, false);
		}

		/// <summary>
		/// Adds the user group and addes all the current members of the user group into the reading group,
		/// and sets the group count on these users and makes the association to the documents to be read.
		/// </summary>
		/// <param name="session">User session object</param>
		/// <param name="obusergroupnum">ID of the User Group (not reading group) to add</param>
		/// <param name="currentUserGroups">User groups already asscoiated with the reading group.</param>
		/// <param name="currentUsers">users already active in the group.</param>
		/// <param name="allDocUserAssoc">the combined list of all documents in the insitution and the users in the insitution</param>
		/// <param name="groupDocs">documents to read </param>
		/// <returns>the user group (whether newly added or existing)</returns>
		public UserGroup AddUserGroup(Session session, Int64 obusergroupnum, UserGroupList currentUserGroups, UserList currentUsers, DocumentUserAssociationList allDocUserAssoc, DocumentList groupDocs)
		{
			// When the group is already linked to this reading group, it is returned as-is and its
			// members are not re-added. Member sync runs only on first insertion.
			UserGroup userGroupFound = currentUserGroups.Find(obusergroupnum, this.ID);
			UserGroup userGroup;

			// If the the group doesn't exist, add it to part: the RG Group list then
			// add the members of that group to part: the user list
			if (userGroupFound != null)
			{
				// found the group already in the list
				userGroup = userGroupFound;
			}
			else
			{
				// it wasn't in the current list
				userGroup = new UserGroup();
				userGroup.SessionObject = session;
				userGroup.ReadingGroupID = this.ID;
				userGroup.UserGroupID = obusergroupnum;
				userGroup.DateActivated = DataSource.GetDataSourceTime(session.DataSourceName);
				userGroup.DateDeactivated = BelviZaEmptyTime.Value;
				userGroup.Status = UserGroup.UserGroupStatusType.Active;
				// The group row is saved before its memberships are loaded, because
				// GetOBUserGroupMemberships is given this saved group.
				userGroup.Save();

				// We have to get all OB Users for the group.
				UserGroupList ogroups = new UserGroupList();
				ogroups.Add(userGroup);

				// Now that we have added the group to the list
				// people we must add the members of the group to part: 2
				// the members of that group
				DataAccess dao = new DataAccess(session);

				foreach (OBUserGroupMembership group in dao.GetOBUserGroupMemberships(ogroups))
				{
					// Each member is added as a group member (manualAdd false). An existing user
					// has GroupCount incremented, so a user in two added groups ends with a count
					// of 2. currentUsers grows as new users are inserted, so the same user is not
					// inserted twice within this loop.
					this.AddUser(session, group.UserID, currentUsers, false, allDocUserAssoc, groupDocs);
				}
			}
			return userGroup;
		}

		/// <summary>
		/// Adds a user specifically to be excluded from getting this document added to their personal Reading
		/// list.
		/// </summary>
		/// <param name="session">User session object</param>
		/// <param name="obusernum">The value in the "usernum" field in "UserInfo".</param>
		/// <param name="allDocUserAssoc">the combined list of all documents in the insitution and the users in the insitution</param>
		/// <param name="groupDocs">documents to read </param>
		/// <returns>the user (whether newly added or existing)</returns>
		public User ExcludeUser(Session session, Int64 obusernum, DocumentUserAssociationList allDocUserAssoc, DocumentList groupDocs)
		{
			// populate the list of all users associated with the current group.
			UserList allUsers = this.GetUsers(session);

			// GetUsers is called with group users included, so excludeUser can find both manual
			// and group-inherited members.
			return excludeUser(session, obusernum, allUsers, allDocUserAssoc, groupDocs);
		}

		/// <summary>
		/// Adds a user to this group. If <code>manualAdd</code> is true, the user is designated
		/// as manually added to the reading group.  Otherwise, the userGroupCount field is updated.
		/// </summary>
		/// <param name="session">User session object</param>
		/// <param name="obusernum">The value in the "usernum" field in "UserInfo".</param>
		/// <param name="existingUsers">user who alredy exisits in the reading group</param>
		/// <param name="manualAdd">Whether user is being added to group by acitve administrator.</param>
		/// <returns></returns>
		public User AddUser(Session session, Int64 obusernum, UserList existingUsers, bool manualAdd)
		{
			DataAccess dao = new DataAccess(session);
			// Loads all document-user associations and the group's raw document list once per
			// call. Callers that add many users should use the overload that accepts these lists.
			DocumentUserAssociationList allDocUserAssoc = dao.GetDocumentUserAssociations();
			DocumentList groupDocs = dao.GetDocumentsToReadForGroupRaw(this.ID);
			return AddUser(session, obusernum, existingUsers, manualAdd, allDocUserAssoc, groupDocs);
		}

		/// <summary>
		/// Adds a user to this group. If <code>manualAdd</code> is true, the user is designated
		/// as manually added to the reading group.  Otherwise, the userGroupCount field is updated.
		/// </summary>
		/// <param name="session">User session object</param>
		/// <param name="obusernum">The value in the "usernum" field in "UserInfo".</param>
		/// <param name="existingUsers">user who alredy exisits in the reading group</param>
		/// <param name="manualAdd">whether or not the user is being explicitly added by a user manager</param>
		/// <param name="allDocUserAssoc">the combined list of all documents in the insitution and the users in the insitution</param>
		/// <param name="groupDocs">documents to read </param>
		/// <returns>the user (whether newly added or existing)</returns>
		public User AddUser(Session session, Int64 obusernum, UserList existingUsers, bool manualAdd, DocumentUserAssociationList allDocUserAssoc, DocumentList groupDocs)
		{
			// see if the user is already in the rg
			User userFound = existingUsers.FindActiveOrExcluded(obusernum, this.ID);
			User user;

			// If the the group doesn't exist, add it to the RG Group list then
			// add the members of that group to the user list
			if (userFound != null)
			{
				if (manualAdd)
				{
					// A manual add only sets the flag and leaves GroupCount unchanged. A group add
					// only increments GroupCount. Calling it twice for the same group counts
					// twice.
					userFound.Flags |= Convert.ToInt64(User.UserFlagsType.ManuallyAdded);
				}
				else
				{
					userFound.GroupCount++;
				}
				userFound.Save();
				user = userFound;
			}
			else
			{
				// it wasn't in the current list
				user = new User();
				user.SessionObject = session;
				user.ReadingGroupID = this.ID;
				user.UserID = obusernum;
				user.DateActivated = DataSource.GetDataSourceTime(session.DataSourceName);
				user.DateDeactivated = BelviZaEmptyTime.Value;
				user.Status = User.UserStatusType.Active;
				if (manualAdd)
				{
					user.Flags = Convert.ToInt64(User.UserFlagsType.ManuallyAdded);
					// GroupCount counts user-group memberships. A manual-only user starts at 0,
					// and a group-added user starts at 1.
					user.GroupCount = 0;
				}
				else
				{
					user.Flags = Convert.ToInt64(User.UserFlagsType.None);
					user.GroupCount = 1;
				}
				user.Save();
				// The new user is appended to the caller's list, so later calls with the same list
				// find it instead of inserting again.
				existingUsers.Add(user);

				// check whether new user has read/client user license
				DataAccess dao = new DataAccess(session);
				dao.Notify(user.UserID, this);

				// set up user doc status data
				KnowledgeTransfer.CreateDocumentUserAssociations(session, this, user, true, allDocUserAssoc, groupDocs);
			}
			return user;
		}

		/// <summary>
		/// Adds a user specifically to be excluded from getting this document added to their personal Reading
		/// list.
		/// </summary>
		/// <param name="session">User session object</param>
		/// <param name="obusernum">The value in the "usernum" field in "UserInfo".</param>
		/// <param name="existingUsers">Currently assocaited users in the reading group.</param>
		/// <param name="allDocUserAssoc">the combined list of all documents in the insitution and the users in the insitution</param>
		/// <param name="groupDocs">documents to read </param>
		/// <returns>the user (whether newly added or existing)</returns>
		private User excludeUser(Session session, Int64 obusernum, UserList existingUsers, DocumentUserAssociationList allDocUserAssoc, DocumentList groupDocs)
		{
			// Find is used here, not FindActiveOrExcluded. An already excluded user may not be
			// found, in which case the add-and-recurse path is taken.
			User userFound = existingUsers.Find(obusernum, this.ID);

			if (userFound != null)
			{
				userFound.Status = User.UserStatusType.Excluded;
				userFound.Save();
			}
			else
			{
				// make sure this is actually a user first
				if (UserInfoList.GetCachedUserInfo(session.DataSourceName).Find(obusernum) != null)
				{
					// need to add user to this group
					User usr = AddUser(session, obusernum, existingUsers, true, allDocUserAssoc, groupDocs);
					// Clears the ManuallyAdded flag set by AddUser, so the user exists only as an
					// exclusion. GroupCount stays 0.
					usr.Flags = 0;
					usr.Save();
					// now exclude user
					userFound = excludeUser(session, obusernum, existingUsers, allDocUserAssoc, groupDocs);
				}
			}
			// Returns null when obusernum is not a known user.
			return userFound;
		}

		/// <summary>
		/// If the user is only manually added, this deactivates the user (removing the exclusion).
		/// If the user is _not_ manually added, the status field is changed to active, but group-added
		/// users remain associated with the group.
		/// </summary>
		/// <param name="session">User session object</param>
		/// <param name="obusernum">The value in the "usernum" field in "UserInfo".</param>
		/// <param name="allDocUserAssoc">the combined list of all documents in the insitution and the users in the insitution</param>
		/// <param name="groupDocs">documents to read </param>
		/// <returns>the user (whether acitvated or deactivated</returns>
		public User RemoveExclusion(Session session, Int64 obusernum, DocumentUserAssociationList allDocUserAssoc, DocumentList groupDocs)
		{
			UserList excludedUsers = GetExcludedUsers(session, true);
			// If no excluded user matches, the result is the last excluded user in the list, or a
			// new empty User when that list is empty, rather than null.
			User removedUser = new User();

			for (int i = 0; i < excludedUsers.Count; i++)
			{
				removedUser = excludedUsers[i];
				if (obusernum == removedUser.UserID)
				{
					// A GroupCount of 0 means no user-group membership. Such a user is deactivated
					// unless manually added; otherwise the user is reactivated and document
					// associations are rebuilt.
					if (removedUser.GroupCount == 0)
					{
						// this user is neither manually added nor in a user group, so it's ok to deactivate them
						if (!removedUser.IsManuallyAdded)
						{
							removedUser.Status = User.UserStatusType.Active;
							removedUser.Deactivate(false);
						}
						else
						{
							// this is what ib5 did for the else case
							removedUser.Status = User.UserStatusType.Active;
							removedUser.Save();
							// set up user doc status data
							KnowledgeTransfer.CreateDocumentUserAssociations(session, this, removedUser, true, allDocUserAssoc, groupDocs);
						}
					}
					else
					{
						removedUser.Status = User.UserStatusType.Active;
						removedUser.Save();
						// set up user doc status data
						KnowledgeTransfer.CreateDocumentUserAssociations(session, this, removedUser, true, allDocUserAssoc, groupDocs);
					}
					break;
				}
			}
			return removedUser;
		}

		/// <summary>
		/// Creates a new ApprovalGroup for this Reading Group.
		/// Note: The new ApprovalGroup has not been persisted to the database.
		/// </summary>
		/// <param name="session">User session object</param>
		/// <returns>A new ApprovalGroup.</returns>
		public ApprovalGroup NewApprovalGroup(Session session)
		{
			if (!VerifyApprovalAdminPrivileges(session))
				throw new KTNoPrivilegeException("The logged in user does not have approval group management rights.");

			ApprovalGroup ag = new ApprovalGroup();
			ag.SessionObject = session;
			// ID 0 marks the group as not yet persisted; nothing is saved here.
			ag.ID = 0;
			ag.DateCreated = DataSource.GetDataSourceTime(session.DataSourceName);
			ag.ReadingGroupID = this.ID;
			return ag;
		}

		/// <summary>
		/// Deletes the ApprovalGroup with the given ID (provided it is assigned to this ReadingGroup).
		/// This method does a complete delete, getting rid of the approval group info for
		/// history.
		/// </summary>
		/// <param name="session">User session object</param>
		/// <param name="approvalGroupID">ID of the Approval group to be removed</param>
		public void DeleteApprovalGroup(Session session, long approvalGroupID)
		{
			if (!VerifyApprovalAdminPrivileges(session))
				throw new KTNoPrivilegeException("The logged in user does not have approval group management rights.");

			ApprovalGroup approvalGroup = GetApprovalGroup(session, approvalGroupID);
			if (null == approvalGroup)
				throw new KTNoApprovalGroupException("Specified approval group does not exist");

			// get the group users for the ID; this always returns a valid list.
			foreach (ApprovalGroupUser agu in approvalGroup.GetGroupUsers())
			{
				agu.Deactivate(); // there isn't a "delete" method
			}

			new DataAccess(session).Delete<ApprovalGroup>(approvalGroup);
		}

		/// <summary>
		/// Checks whether the logged in user has Document Management privileges on the
		/// read group.  Requires that the user is an Administrator for this read group
		/// and has document management privileges for the group.
		/// </summary>
		/// <returns><c>true</c> if user can manage the document for this group; else <c>false</c></returns>
		public bool VerifyDocumentAdminPrivileges(Session session)
		{
			// Each Verify method requires an admin row for this exact user and group; a global
			// admin entry for another group does not count.
			AdminUser admin = GetAdminUsers(session).Find(session.User.ID, this.ID);
			if (admin == null)
				return false;

			if (!admin.DocumentMgmtPrivilege)
				return false;

			return true;
		}

		/// <summary>
		/// Checks whether the logged in user has User Management privileges on the
		/// read group. Requires that the user is an Administrator for this read group
		/// and has User management privileges for the group.
		/// </summary>
		/// <returns><c>true</c> if user can manage the group members; else <c>false</c></returns>
		public bool VerifyMemberAdminPrivileges(Session session)
		{
			AdminUser admin = GetAdminUsers(session).Find(session.User.ID, this.ID);
			if (admin == null)
				return false;

			if (!admin.MemberMgmtPrivilege)
				return false;

			return true;
		}

		/// <summary>
		/// Checks whether the logged in user has Approval Management privileges on the
		/// read group. Requires that the user is an Administrator for this read group
		/// and has Approval management privileges for the group.
		/// </summary>
		/// <returns><c>true</c> if user can manage the approval groups; else <c>false</c></returns>
		public bool VerifyApprovalAdminPrivileges(Session session)
		{
			AdminUser admin = GetAdminUsers(session).Find(session.User.ID, this.ID);
			if (admin == null)
				return false;

			if (!admin.ApprovalMgmtPrivilege)
				return false;

			return true;
		}

		/// <summary>
		/// Checks whether the logged in user has Policy Management privileges on the
		/// read group. Requires that the user is an Administrator for this read group
		/// and has Policy management privileges for the group.
		/// </summary>
		/// <returns><c>true</c> if user can manage the group policy; else <c>false</c></returns>
		public bool VerifyComplianceAdminPrivileges(Session session)
		{
			AdminUser admin = GetAdminUsers(session).Find(session.User.ID, this.ID);
			if (admin == null)
				return false;

			if (!admin.ComplianceMgmtPrivilege)
				return false;

			return true;
		}

		/// <summary>
		/// Returns the string version of a DKT pop-up URL <code>urlString</code> for the given document ID <code>docID</code>.
		/// </summary>
		/// <param name="session">User session object</param>
		/// <param name="urlNum">The url id number in the URLs table to look up</param>
		/// <param name="docID">The ID of the document</param>
		/// <param name="dktDocID">The OnBase document ID of the document from OnBase</param>
		/// <returns>DKT Url with replaced address variables or the urlstring unchanged if no replacement values given.</returns>
		public string GetDKTPopUrlString(Session session, Int64 urlNum, Int64 docID, Int64 dktDocID)
		{
			// Placeholders: %# becomes docID, %R becomes dktDocID and %G becomes this group's ID.
			// For example, "view?d=%#&g=%G" with docID 42 and group 7 becomes "view?d=42&g=7".
			// Replacement is literal, so every occurrence is replaced.
			DataAccess dao = new DataAccess(session);
			//					(%# = DKT Document ID, %R = OnBase Document ID, %G = Group ID)
			return dao.GetDKTPopUrl(urlNum).UrlString.Replace("%#", docID.ToString()).Replace("%R", dktDocID.ToString()).Replace("%G", this.ID.ToString());

		}

		#endregion

	}
}
