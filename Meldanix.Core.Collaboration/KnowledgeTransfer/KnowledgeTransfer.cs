/*
 * Serves knowledge-transfer operations for one session: reading and approval group lookups,
 * per-user document lists, CSV admin reports, placing documents into reading groups, and reacting
 * to outside changes to users and user groups. Most methods build a fresh DataAccess over the
 * shared _session. Group, admin and document-type lists come from CollaborationGlobals, keyed by
 * the session's data source name. Document placement goes through a temporary AdminUser that
 * carries the current user's ID and document management privilege. Static helpers build
 * DocumentUserAssociation records and gather the new ones for a single bulk insert. Session must
 * be set before use; Dispose disconnects it, and methods that call checkNotDisposed then throw
 * ObjectDisposedException.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Microsoft.Extensions.Logging;
using Meldanix;
using Meldanix.Core;
using Meldanix.Common;
using static Meldanix.Common.TempFileStorage;
using Meldanix.Services;
using Meldanix.Core.Collaboration;
using Meldanix.Logging;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using FenteLor;
using Meldanix.Types;

namespace Meldanix.Core.Collaboration.KnowledgeTransfer
{
	public class KnowledgeTransfer : IDisposable
	{
		#region Class Variables

		/// <summary>
		/// Shared by every instance method. DataAccess objects, CollaborationGlobals lookups and
		/// security overrides all run through it, and Dispose disconnects it and sets it to null.
		/// </summary>
		Session _session;
		/// <summary>
		/// Only written here, by the Module setter, and cleared on Dispose; nothing in this class
		/// reads it.
		/// </summary>
		Module _module;
		/// <summary>
		/// Set once by Dispose(bool) and never reset; checkNotDisposed reads it to refuse further
		/// work.
		/// </summary>
		bool _disposed = false;
		public enum ReportType { DocumentAdminReport, UserAdminReport };

		#endregion Class Variables

		#region Constructors

		public KnowledgeTransfer() {}

		#endregion Constructors

		#region Properties

		public Session Session
		{
			get
			{
				return _session;
			}
			set
			{
				_session = value;
			}
		}

		internal Module Module
		{
			set
			{
				_module = value;
			}
		}
		
		/// <summary>
		/// Fetched again from CollaborationGlobals on every read, so callers that loop over it more
		/// than once may get separate list instances.
		/// </summary>
		public ReadingGroupList ReadingGroups
		{
			get
			{
				checkNotDisposed();

				return CollaborationGlobals.GetReadingGroups(_session.DataSourceName);
			}
		}

		public AdminUserList AdminUsers
		{
			get
			{
				checkNotDisposed();

				return CollaborationGlobals.GetAdminUsers(_session.DataSourceName);
			}
		}

		public DocumentTypeList DocumentTypes
		{
			get
			{
				checkNotDisposed();

				return CollaborationGlobals.GetDocumentTypes(_session.DataSourceName);
			}
		}

		#endregion Properties

		#region Public Methods

		/// <summary>
		/// Matches the Comparison&lt;Document&gt; delegate, so List.Sort can take it as a method
		/// group. String.Compare is culture-sensitive, and a null NameLocalized sorts before any
		/// non-null name.
		/// </summary>
		public static int DocumentComparer(Document docA, Document docB)
		{
			return String.Compare(docA.NameLocalized, docB.NameLocalized);
		}

		/// <summary>
		/// Orders users by login name; the user admin report uses it when the UserName option is
		/// true.
		/// </summary>
		public static int UserCompareByUserName(Meldanix.Core.User userA, Meldanix.Core.User userB)
		{
			return String.Compare(userA.Name, userB.Name);
		}

		/// <summary>
		/// Orders users by real name; the user admin report uses it by default, when the UserName
		/// option is false.
		/// </summary>
		public static int UserCompareByRealName(Meldanix.Core.User userA, Meldanix.Core.User userB)
		{
			return String.Compare(userA.RealName, userB.RealName);
		}

		/// <summary>
		/// Returns every placement of one document revision, which may span several reading groups.
		/// </summary>
		public DocumentList GetOBDocuments(long obDocID, long revisionID)
		{
			DataAccess dao = new DataAccess(_session);
			return dao.GetDocumentsByOBinfo(obDocID, revisionID);
		}

		/// <summary>
		/// The documents the user approves in every approval group.
		/// </summary>
		public DocumentList GetDocumentsToApproveForOBUser(long obusernum)
		{
			// An approval group ID of -1 passes through to GetApprovalUsersForOBUser unchanged.
			return GetDocumentsToApproveForOBUser(obusernum, -1);
		}

		public DocumentList GetDocumentsToApproveForOBUser(long obusernum, long approvalGroupID)
		{
			// Public callers always pass overrideSecurity as true; the internal overload takes it
			// but does not read it.
			return GetDocumentsToApproveForOBUser(obusernum, approvalGroupID, true);
		}

		internal DocumentList GetDocumentsToApproveForOBUser(long obusernum, long approvalGroupID, bool overrideSecurity)
		{
			// Walks from the user's approval-group memberships to each group's document approvals,
			// keeping documents where this user's own decision is still open.
			checkNotDisposed();

			DocumentList docReadList = new DocumentList();
			DataAccess dao = new DataAccess(_session);

			ApprovalGroupUserList appUserList = dao.GetApprovalUsersForOBUser(obusernum, approvalGroupID);

			for (int i = 0; i < appUserList.Count; i++)
			{
				DocumentApprovalList appList = appUserList[i].GetApprovalGroup().GetDocumentApprovals();
				
				for (int j = 0; j < appList.Count; j++)
				{
					DocumentApproval document = appList[j];

					// An approval group holds decisions from all of its members, so only rows for
					// this user are considered.
					if (document.UserID == obusernum)
					{
						if (document.Status == DocumentApproval.DecisionStatusType.Pending ||
							document.Status == DocumentApproval.DecisionStatusType.InProgress)
						{
							Document doc = document.GetDocument();
							if (doc != null)
							{
								// A document qualifies if its status is Normal, or if its TestID
								// is -1 whatever its status.
								if (doc.DocumentStatus == Document.DocumentStatusType.Normal || doc.TestID == -1)
								{
									// Both the user's row and the document must still be open. For
									// example, a Pending row on a document whose DecisionStatus is
									// already final is skipped.
									if (doc.DecisionStatus == Document.DecisionStatusType.ApprovalPending ||
										doc.DecisionStatus == Document.DecisionStatusType.ApprovingInProgress)
									{
										docReadList.Add(doc);
									}
								}
							}
						}
					}
				}
			}

			return docReadList;
		}

		public DocumentList GetAllApprovalDocumentsForOBUser(long obusernum, long approvalGroupID)
		{
			// Stays false unless the caller is an admin of the approval group's reading group and
			// holds ApprovalMgmtPrivilege; an approvalGroupID of zero or less returns an empty
			// list.
			bool authorized = false;

			checkNotDisposed();

			DocumentList docList = new DocumentList();

			if (approvalGroupID > 0)
			{
				ApprovalGroup appGroup = GetApprovalGroupByID(approvalGroupID);

				if (appGroup != null)
				{
					ReadingGroup readingGroup = GetReadingGroupByID(appGroup.ReadingGroupID);

					if (readingGroup != null)
					{
						// Only the first admin row matching the user decides; the loop breaks on
						// it whether or not the privilege is set.
						foreach (AdminUser admin in readingGroup.GetAdminUsers(_session))
						{
							if (admin.UserID == obusernum)
							{
								authorized = admin.ApprovalMgmtPrivilege;
								break;
							}
						}

						if (authorized)
						{
							// Returns the whole reading group's approval documents, not just those
							// tied to approvalGroupID.
							DocumentList documents = readingGroup.GetDocumentsForApproval(_session);

							foreach (Document doc in documents)
							{
								// Each returned document gets a ModifyDocumentProperties override
								// key, which is recorded in the session's security map so later
								// property edits on it pass privilege checks.
								var key = this.Session.Security.OverrideDocumentPrivilegeChecks(
                                    doc.OnbaseDocumentID,
                                    DocumentPrivilege.ModifyDocumentProperties);
								this.Session.Security.AddKeyToSecurityMapList(key);
								
								docList.Add(doc);
							}
						}
					}
				}
			}

			return docList;
		}

		public bool HasUserAcknowledgedDocument(long docid, long revisionnum, long obusernum)
		{
			DataAccess dao = new DataAccess(_session);
			DocumentUserAssociation association = dao.GetAcknowledgedDocument(docid, revisionnum, obusernum);
			// False when no association row exists or when it exists but Viewed is not set.
			return (association != null && association.Viewed ? true : false);
		}

		/// <summary>
		/// The documents the user reads in every reading group.
		/// </summary>
		public DocumentList GetDocumentsToViewForOBUser(long obusernum)
		{
			// A reading group ID of -1 falls through to the branch that gathers all of the user's
			// reading groups.
			return GetDocumentsToViewForOBUser(obusernum, -1);
		}

		public DocumentList GetDocumentsToViewForOBUser(long obusernum, long readingGroupID)
		{
			return GetDocumentsToViewForOBUser(obusernum, readingGroupID, DocumentRetrievalFilterFlags.None);
		}

		public DocumentList GetDocumentsToViewForOBUser(long obusernum, long readingGroupID, 
														DocumentRetrievalFilterFlags filterFlags)
		{
			// Membership is not enforced, so an explicit reading group ID is used even if the user
			// is not a member of it.
			return this.GetDocumentsToViewForOBUser(obusernum, readingGroupID, filterFlags, false);
		}

		public DocumentList GetDistinctDocumentsToViewForOBUser(long obusernum, long readingGroupID,
																DocumentRetrievalFilterFlags filterFlags,
																long maxDocCount = -1)
		{
			// The list may hold the same document revision more than once, for example when it is
			// placed in two reading groups the user belongs to.
			DocumentList duplicateDocList = this.GetDocumentsToViewForOBUser(obusernum, readingGroupID, filterFlags, false, maxDocCount);
			DocumentList filteredDocList = new DocumentList();
		    Document docListDup = null;
			foreach(var dup in duplicateDocList)
			{
                // Every document, kept or merged, gets the ModifyDocumentProperties override key
                // recorded in the session.
                var key = this.Session.Security.OverrideDocumentPrivilegeChecks(
                    dup.OnbaseDocumentID, 
                    DocumentPrivilege.ModifyDocumentProperties);
                this.Session.Security.AddKeyToSecurityMapList(key);

				// Entries are matched on OnbaseDocumentID and DocumentRevision. A match absorbs
				// the duplicate if MergeDocument returns true; otherwise the duplicate is kept as
				// its own entry.
				docListDup = filteredDocList.Find(dup.OnbaseDocumentID, dup.DocumentRevision);
                if (docListDup == null || !docListDup.MergeDocument(dup)) {
                    filteredDocList.Add(dup);
                }
			}
			return filteredDocList;
		}

		public DocumentList GetDocumentsToViewForOBUser(long obusernum, long readingGroupID,
														DocumentRetrievalFilterFlags filterFlags,
														bool enforceRGMembership,
														long maxDocCount = -1)
		{
			checkNotDisposed();

			DocumentList docReadList = null;

			DataAccess dao = new DataAccess(_session);
			ReadingGroupList readingGroupList = new ReadingGroupList();

			// A positive ID picks one reading group; zero or a negative ID (such as the -1 passed
			// by the shorter overloads) uses every group the user belongs to.
			if (readingGroupID > 0)
			{
				if (enforceRGMembership)
				{
					// With enforcement on, the group must be among the user's own reading groups,
					// otherwise KTNotRGMemberException is thrown before any documents are read.
					ReadingGroupList groups = GetReadingGroupsForOBUser(obusernum);
					ReadingGroup group = null;

					group = groups.Find(readingGroupID);

					if (group != null)
						readingGroupList.Add(group);
					else
						throw new KTNotRGMemberException("STR_RC_NO_RIGHTS_TO_VIEW_READING_GROUP");
				}
				else
					readingGroupList.Add(GetReadingGroupByID(readingGroupID));
			}
			else
				readingGroupList = GetReadingGroupsForOBUser(obusernum);

			// maxDocCount defaults to -1 and is passed to the data layer unchanged.
			docReadList = dao.GetDocumentsForReadingGroupList(readingGroupList, obusernum, maxDocCount);

			// With no filter flags the raw per-group list is returned as is.
			if (filterFlags != DocumentRetrievalFilterFlags.None)
				docReadList = docReadList.FilterForUser(obusernum, filterFlags);

			return docReadList;
		}

		public ApprovalGroupList GetApprovalGroupAdminMembers(long obusernum, bool mustBeApprovalGroupUser = true)
		{
			checkNotDisposed();

			ApprovalGroupList approvalGroupList = new ApprovalGroupList();

			DataAccess dao = new DataAccess(_session);

			// A reading group counts only when the first admin row for this user has
			// ApprovalMgmtPrivilege.
			foreach (ReadingGroup readingGroup in ReadingGroups)
			{
				bool authorized = false;
				foreach (AdminUser admin in readingGroup.GetAdminUsers(_session))
				{
					if (admin.UserID == obusernum)
					{
						authorized = admin.ApprovalMgmtPrivilege;
						break;
					}
				}

				if (authorized)
				{
                    ApprovalGroupList approvalGroups = readingGroup.GetApprovalGroups(_session);
					// When true, each approval group is kept only if the user is also one of its
					// members; the inner break stops one group from being added twice.
					if (mustBeApprovalGroupUser)
					{
						foreach (ApprovalGroup approvalGroup in approvalGroups)
						{
							foreach (ApprovalGroupUser appuser in approvalGroup.GetGroupUsers())
							{
								if (appuser.UserID == obusernum)
								{
								    approvalGroupList.Add(approvalGroup);
									break;
								}
							}
						}
					}
					else
					{
    					// When false, every approval group of an authorized reading group is
    					// included.
    					approvalGroupList.AddRange(approvalGroups);
					}
				}
			}

			return approvalGroupList;
		}

		/// <summary>
		/// Same authorization as GetApprovalGroupAdminMembers with mustBeApprovalGroupUser false.
		/// </summary>
		public ApprovalGroupList GetAllApprovalGroupsWithAdminRights(long obusernum)
		{
			checkNotDisposed();

			ApprovalGroupList approvalGroupList = new ApprovalGroupList();

			DataAccess dao = new DataAccess(_session);

			foreach (ReadingGroup readingGroup in ReadingGroups)
			{
				bool authorized = false;
				foreach (AdminUser admin in readingGroup.GetAdminUsers(_session))
				{
					if (admin.UserID == obusernum)
					{
						authorized = admin.ApprovalMgmtPrivilege;
						break;
					}
				}

				if (authorized)
				{
					ApprovalGroupList approvalGroups = readingGroup.GetApprovalGroups(_session);
					approvalGroupList.AddRange(approvalGroups);
				}
			}

			return approvalGroupList;
		}

		public ApprovalGroupList GetApprovalGroupsForOBUser(long obusernum)
		{
			checkNotDisposed();

			ApprovalGroupList approvalGroupList = new ApprovalGroupList();

			try
			{
				DataAccess dao = new DataAccess(_session);
				// Passes 0 as the approval group ID, where the public approval overload passes -1.
				ApprovalGroupUserList appUserList = dao.GetApprovalUsersForOBUser(obusernum, 0);

				for (int i = 0; i < appUserList.Count; i++)
				{
					ApprovalGroupUser appUser = appUserList[i];
					approvalGroupList.Add(appUser.GetApprovalGroup());
				}
			}
			catch (Exception ex)
			{
				ErrorViewerWriter.Write(ex, null, LogLevel.Error);
			}

			return approvalGroupList;
		}

		public ReadingGroupList GetReadingGroupsForDocAdminMembers(long obusernum)
		{
			checkNotDisposed();

			ReadingGroupList readingGroupList = new ReadingGroupList();

			// For each reading group, only the first admin row for this user is looked at; the
			// group is added only if that row has DocumentMgmtPrivilege.
			foreach (ReadingGroup readingGroup in ReadingGroups)
			{
				foreach (AdminUser admin in readingGroup.GetAdminUsers(_session))
				{
					if (admin.UserID == obusernum)
					{
						if (!admin.DocumentMgmtPrivilege)
							break;

						readingGroupList.Add(readingGroup);
						break;
					}
				}
			}

			return readingGroupList;
		}

		public ReadingGroupList GetReadingGroupsForUserAdminMembers(long obusernum)
		{
			checkNotDisposed();

			ReadingGroupList readingGroupList = new ReadingGroupList();

			foreach (ReadingGroup readingGroup in ReadingGroups)
			{
				foreach (AdminUser admin in readingGroup.GetAdminUsers(_session))
				{
					if (admin.UserID == obusernum)
					{
						// Either compliance or member management privilege is enough for the user
						// admin report.
						if (!admin.ComplianceMgmtPrivilege && !admin.MemberMgmtPrivilege)
							break;

						readingGroupList.Add(readingGroup);
						break;
					}
				}
			}

			return readingGroupList;
		}

		public ReadingGroupList GetReadingGroupsForComplianceAdminMembers(long obusernum)
		{
			checkNotDisposed();

			ReadingGroupList readingGroupList = new ReadingGroupList();

			foreach (ReadingGroup readingGroup in ReadingGroups)
			{
				foreach (AdminUser admin in readingGroup.GetAdminUsers(_session))
				{
					if (admin.UserID == obusernum)
					{
						// Narrower than the user admin check: only ComplianceMgmtPrivilege counts.
						if (!admin.ComplianceMgmtPrivilege)
							break;

						readingGroupList.Add(readingGroup);
						break;
					}
				}
			}

			return readingGroupList;
		}

		/// <summary>
		/// Collects reading groups from the user's direct member records, then from user groups
		/// unless the user is on that reading group's excluded list. A group reached both ways
		/// appears twice. Errors are logged and the partial list is returned.
		/// </summary>
		public ReadingGroupList GetReadingGroupsForOBUser(long obusernum)
		{
			checkNotDisposed();

			ReadingGroupList readingGroupList = new ReadingGroupList();

			try
			{
				DataAccess dao = new DataAccess(_session);
				UserList userList = dao.GetUsersForOBUser(obusernum);

				for (int i = 0; i < userList.Count; i++)
				{
					ReadingGroup rg = userList[i].GetReadingGroup();
					// Member records whose reading group cannot be resolved are skipped.
					if (rg != null)
						readingGroupList.Add(rg);
				}

				UserGroupList userGroupList = dao.GetUserGroupsForOBUser(obusernum);
				foreach (UserGroup userGroup in userGroupList)
				{
					UserList excludedUserList = userGroup.GetReadingGroup().GetExcludedUsers(_session, true);
					
					// Starts true and turns false when the user is found among the excluded users;
					// the group is added only while it stays true.
					bool isExcludedLocallyOrGloballyInReadingGroup = true;
					for (int j = 0; j < excludedUserList.Count; j++)
					{
						User excludedUser = excludedUserList[j];

						if (obusernum == excludedUser.UserID)
						{
							isExcludedLocallyOrGloballyInReadingGroup = false;
							break;
						}
					}

					if (isExcludedLocallyOrGloballyInReadingGroup)
						readingGroupList.Add(userGroup.GetReadingGroup());
				}
			}
			catch (Exception ex)
			{
				ErrorViewerWriter.Write(ex, null, LogLevel.Error);
			}

			return readingGroupList;
		}

		public ApprovalGroupList GetApprovalGroupsForReportingDashboards()
		{
			checkNotDisposed();

			DataAccess dao = new DataAccess(_session);
			ApprovalGroupList approvalGrouplist = dao.GetApprovalGroupsForReportingDashboards();

			return approvalGrouplist;
		}

		public ApprovalGroup GetApprovalGroupByID(long approvalGroupID)
		{
			checkNotDisposed();

			DataAccess dao = new DataAccess(_session);
			ApprovalGroup approvalGroup = dao.GetApprovalGroupByID(approvalGroupID);

			return approvalGroup;
		}

		/// <summary>
		/// Searches the freshly loaded ReadingGroups list, so it returns null for an unknown ID
		/// instead of throwing.
		/// </summary>
		public ReadingGroup GetReadingGroupByID(long readingGroupID)
		{
			checkNotDisposed();

			return ReadingGroups.Find(readingGroupID);
		}

		public Document GetDocumentByID(long documentID)
		{
			checkNotDisposed();

			DataAccess dao = new DataAccess(_session);
			Document document = dao.GetDocumentByID(documentID);

			return document;
		}

		public string GenerateCSVDocAdminReport(string title, long readingGroupID, string[] docIDs, Element optionsElement)
		{
			// Stays empty when no reading group passes the checks, so callers get an empty string
			// and no file is created.
			string streamedFileId = String.Empty;

			ReadingGroupList readingGroupList = new ReadingGroupList();

			// Zero means every reading group where the session user has document management
			// privilege; any other ID must resolve and pass VerifyDocumentAdminPrivileges, or the
			// report is empty.
			if (readingGroupID == 0)
			{
				readingGroupList = GetReadingGroupsForDocAdminMembers(this.Session.User.ID);
			}
			else
			{
				ReadingGroup readingGroup = GetReadingGroupByID(readingGroupID);

				if (readingGroup != null &&
					readingGroup.VerifyDocumentAdminPrivileges(this.Session))
				{
					readingGroupList.Add(readingGroup);
				}
			}

			if (readingGroupList.Count > 0)
			{
				TempFile tempFile = CoreUtility.GetTempFileStorage(this.Session).CreateNewTempFile();

				// The writer is disposed inside this block, which flushes it before the temp file
				// is reopened below to be streamed.
				using (Stream stream = tempFile.GetStream(false))
				{
					using (StreamWriter writer = new StreamWriter(stream, Encoding.UTF8))
					{
						writer.WriteLine(AdminReportGenerator.GetDocAdminReportHeader(this.Session, title));

						foreach (ReadingGroup rg in readingGroupList)
						{
							writer.WriteLine();
							writer.WriteLine(AdminReportGenerator.GetReadingGroupHeader(this.Session, rg));

							// The group's members are looked up once per group and used to keep
							// only member rows in each document's user section.
							UserList members = rg.GetUsers(this.Session, true);

							DocumentList srcDocs = rg.GetDocuments(this.Session);
							DocumentList docs = new DocumentList();

							// Entries that are not numbers are skipped. For example {"abc","12"}
							// adds document 12 only if the group holds its exact OnbaseDocumentID
							// and revision. "0" adds every group document and ends the scan.
							foreach (string docID in docIDs)
							{
								long id = 0;

								if (long.TryParse(docID, out id))
								{
									if (id == 0)
									{
										docs.AddRange(srcDocs);
										break;
									}
									else
									{
										Document doc = GetDocumentByID(id);

										if (doc != null)
										{
											// The group's own copy is used, since GetDocumentByID
											// may return a placement from another reading group.
											Document rgDoc = srcDocs.Find(doc.OnbaseDocumentID, doc.DocumentRevision);
											if (rgDoc != null)
												docs.Add(rgDoc);
										}
									}
								}
							}

							docs.Sort(DocumentComparer);

							foreach (Document doc in docs)
							{
								Meldanix.Core.User submittingUser = Meldanix.Core.User.FromID(this.Session.DataSourceName, doc.SubmitUserID);
								string docRow = AdminReportGenerator.GetDocAdminDocumentRow(doc, submittingUser, optionsElement);

								// The document header and row are written only when the row is
								// non-empty, but the user header that follows is always written.
								if (Meldanix.StringUtils.IsNotNullOrEmpty(docRow))
								{
									writer.WriteLine();
									writer.WriteLine(AdminReportGenerator.GetDocAdminDocumentHeader(optionsElement));
									writer.WriteLine(docRow);
								}

								writer.WriteLine();
								writer.WriteLine(AdminReportGenerator.GetDocAdminUserHeader(optionsElement));

								DocumentUserAssociationList assocs = doc.GetUserAssociations();

								List<string> userRows = new List<string>();
								foreach (DocumentUserAssociation association in assocs)
								{
									// Associations for users who are not members of this reading
									// group are left out, even if they hold the document.
									if (members.Find(association.UserID, rg.ID) != null)
									{
										Meldanix.Core.User currentUser = Meldanix.Core.User.FromID(this.Session.DataSourceName, association.UserID);

										if (currentUser != null)
										{
											string userRow = AdminReportGenerator.GetDocAdminUserRow(doc, currentUser, optionsElement);
											if (userRow.Length > 0)
												userRows.Add(userRow);
										}
									}
								}

								// User rows are sorted as plain strings, so their order follows
								// the row text as built by GetDocAdminUserRow.
								userRows.Sort();
								foreach (string userRow in userRows)
									writer.WriteLine(userRow);
							}

							writer.WriteLine();
						}
					}
				}

				// Builds the stream to hand out from the finished temp file, adds it to the stream
				// pool, and returns its Id as the handle callers use to fetch the CSV.
				Meldanix.Types.StreamedFile streamedFile = new Meldanix.Types.StreamedFile(tempFile.GetStream(false));
				StreamService.AddStreamedFileToPool(streamedFile);

				streamedFileId = streamedFile.Id.ToString();
			}
			return streamedFileId;
		}

		public string GenerateCSVUserAdminReport(string title, long readingGroupID, string[] userIDs, Element optionsElement)
		{
			string streamedFileId = String.Empty;

			ReadingGroupList readingGroupList = new ReadingGroupList();

			// Zero means every group where the user has compliance or member management privilege;
			// a specific group needs either check to pass.
			if (readingGroupID == 0)
			{
				readingGroupList = GetReadingGroupsForUserAdminMembers(this.Session.User.ID);
			}
			else
			{
				ReadingGroup readingGroup = GetReadingGroupByID(readingGroupID);

				if (readingGroup != null)
				{
					if (readingGroup.VerifyComplianceAdminPrivileges(this.Session) ||
						readingGroup.VerifyMemberAdminPrivileges(this.Session))
					{
						readingGroupList.Add(readingGroup);
					}
				}
			}

			if (readingGroupList.Count > 0)
			{
				TempFile tempFile = CoreUtility.GetTempFileStorage(this.Session).CreateNewTempFile();

				using (Stream stream = tempFile.GetStream(false))
				{
					using (StreamWriter writer = new StreamWriter(stream, Encoding.UTF8))
					{
						writer.WriteLine(AdminReportGenerator.GetUserAdminReportHeader(this.Session, title));

						foreach (ReadingGroup rg in readingGroupList)
						{
							writer.WriteLine();
							writer.WriteLine(AdminReportGenerator.GetReadingGroupHeader(this.Session, rg));

							UserList members = rg.GetUsers(this.Session, true);

							List<long> userIDList = new List<long>();

							// Every group document is listed under each user, sorted by localized
							// name once per group.
							DocumentList docs = rg.GetDocuments(this.Session);
							docs.Sort(DocumentComparer);

							foreach (string userID in userIDs)
							{
								long id = 0;

								if (long.TryParse(userID, out id))
								{
									// "0" collects every member's ID and stops; other IDs are kept
									// only if they are members of this group, and unparseable
									// entries are skipped.
									if (id == 0)
									{
										foreach (User member in members)
											userIDList.Add(member.UserID);
										break;
									}
									else
									{
										User user = members.Find(id, rg.ID);
										if (user != null)
											userIDList.Add(id);
									}
								}
							}

							List<Meldanix.Core.User> userList = new List<Meldanix.Core.User>();

							foreach (long userID in userIDList)
							{
								Meldanix.Core.User user = Meldanix.Core.User.FromID(this.Session.DataSourceName, userID);
								// Disabled users and service accounts are left out of the report
								// even when asked for by ID.
								if (user != null && !user.IsDisabled && !user.IsServiceAccount)
									userList.Add(user);
							}

							// Sort the users by user name or real name.
							if (!Convert.ToBoolean(optionsElement["UserName"]))
							{
								userList.Sort(UserCompareByRealName);
							}
							else
							{
								userList.Sort(UserCompareByUserName);
							}

							foreach (Meldanix.Core.User user in userList)
							{
								string userRow = AdminReportGenerator.GetUserAdminUserRow(user, optionsElement);

								// As in the document report, the user header and row are written
								// only for a non-empty row, while the document header is always
								// written.
								if (Meldanix.StringUtils.IsNotNullOrEmpty(userRow))
								{
									writer.WriteLine();
									writer.WriteLine(AdminReportGenerator.GetUserAdminUserHeader(optionsElement));
									writer.WriteLine(userRow);
								}

								writer.WriteLine();
								writer.WriteLine(AdminReportGenerator.GetUserAdminDocumentHeader(optionsElement));

								foreach (Document doc in docs)
								{
									// Rows are built from the user's ID, and only non-empty rows
									// are written.
									string docRow = AdminReportGenerator.GetUserAdminDocumentRow(doc, user.ID, optionsElement);
									if (docRow.Length > 0)
										writer.WriteLine(docRow);
								}
							}

							writer.WriteLine();
						}
					}
				}

				Meldanix.Types.StreamedFile streamedFile = new Meldanix.Types.StreamedFile(tempFile.GetStream(false));
				StreamService.AddStreamedFileToPool(streamedFile);

				streamedFileId = streamedFile.Id.ToString();
			}

			return streamedFileId;
		}

		public void AddDocument(long docID, long revID, long rgID, bool isAutoSubmit, bool isReference, DateTime availableDate, DateTime deadline, long[] approvalGroupIDs)
		{
			checkNotDisposed();

			Meldanix.Logging.Logger.ILogger.LogTraceProfile(LogLevel.Trace,"KnowledgeTransfer.AddDocument");

			// The reading group and every approval group are checked before anything is written,
			// so an unknown ID throws KTUnknownException and adds nothing.
			ReadingGroup readingGroup = GetReadingGroupByID(rgID);

			if (readingGroup == null)
				throw new KTUnknownException("ReadingGroup# " + rgID.ToString() + " : Unknown Reading Group. Cannot add document.");

			DataAccess dao = new DataAccess(this.Session);

			ApprovalGroupList allApprovalGroupsInGroup = dao.GetApprovalGroups(rgID);
			ApprovalGroupList approvalGroupList = new ApprovalGroupList();

			for (int i = 0; i < approvalGroupIDs.Length; i++)
			{
				long approvalGroupID = approvalGroupIDs[i];
				// Approval groups are looked up only within this reading group, so an ID belonging
				// to another reading group counts as unknown.
				ApprovalGroup approvalGroup = allApprovalGroupsInGroup.Find(approvalGroupID);

				if (approvalGroup == null)
					throw new KTUnknownException("ApprovalGroup# " + approvalGroupID.ToString() + " : Unknown Approval Group. Cannot add document.");

				approvalGroupList.Add(approvalGroup);
			}

			// A temporary admin record for the current user, granted document management, through
			// which the placement is made; it is not saved here.
			AdminUser admin = new AdminUser();
			admin.UserID = this.Session.User.ID;
			admin.ReadingGroupID = rgID;
			admin.SetDocumentMgmtPrivilege(true);
			admin.AddDocument(_session, docID, revID, isAutoSubmit, false, isReference, false, availableDate, deadline, null, approvalGroupList, true);
		}

		public void RemoveDocumentFromRG(long docID, long revID, long rgID, bool allRevisions)
		{
			checkNotDisposed();

			Meldanix.Logging.Logger.ILogger.LogTraceProfile(LogLevel.Trace,"KnowledgeTransfer.AddDocument");

			// An rgID of 0 skips the reading group check and goes straight to removal.
			if (rgID != 0)
			{
				ReadingGroup readingGroup = GetReadingGroupByID(rgID);
				if (readingGroup == null)
					throw new KTUnknownException("ReadingGroup# " + rgID.ToString() + " : Unknown Reading Group. Cannot add document.");
			}

			AdminUser admin = new AdminUser();
			admin.UserID = this.Session.User.ID;
			admin.ReadingGroupID = rgID;
			admin.SetDocumentMgmtPrivilege(true);
			// allRevisions removes every revision of docID from the group; otherwise only revID is
			// removed.
			if (allRevisions)
			{
				admin.RemoveAllDocumentRevisions(_session, docID, rgID);
			}
			else
			{
				admin.RemoveDocumentRevision(_session, docID, revID, rgID);
			}
		}

		public void AutoAddDocument(long docID, long revision, long docTypeID)
		{
			checkNotDisposed();

			Meldanix.Logging.Logger.ILogger.LogTraceProfile(LogLevel.Trace,"KnowledgeTransfer.AutoAddDocument");

			AdminUser admin = new AdminUser();
			admin.UserID = this.Session.User.ID;
			admin.SetDocumentMgmtPrivilege(true);

			DocumentTypeList doctypeList = this.DocumentTypes;
			DocumentType doctype;
			ReadingGroup readingGroup;
			ApprovalGroupList approvalGroupList;
			ApprovalGroup primary;
			ApprovalGroup secondary;
			DateTime availableDate;

			// Every document type whose OnbaseDocumentTypeID matches is handled, so one call can
			// place the document in several reading groups.
			for (int i = 0; i < doctypeList.Count; i++)
			{
				doctype = doctypeList[i];
				if (doctype.OnbaseDocumentTypeID == docTypeID)
				{
					readingGroup = doctype.GetReadingGroup(this._session);

					if (readingGroup == null)
						throw new KTUnknownException("DocumentType# " + docTypeID.ToString() + " : Unknown Reading Group. Cannot add document.");

					approvalGroupList = new ApprovalGroupList();

					primary = doctype.GetPrimaryApprovalGroup(this._session);
					secondary = doctype.GetSecondaryApprovalGroup(this._session);

					// Both approval groups are optional, but when both are set they must differ;
					// the check throws before anything is added.
					if (primary != null && secondary != null)
					{
						if (primary.ID == secondary.ID)
							throw new KTUnknownException("The primary and the secondary approval group cannot be the same.");
					}

					if (primary != null)
						approvalGroupList.Add(primary);

					if (secondary != null)
						approvalGroupList.Add(secondary);

					// A negative MustReadByDays uses the empty time value. Otherwise, with
					// MustReadByDays of 7, the date is the data source's current time plus 7 days.
					if (readingGroup.MustReadByDays < 0)
						availableDate = BelviZaEmptyTime.Value;
					else
						availableDate = DataSource.GetDataSourceTime(this.Session.DataSourceName).AddDays(readingGroup.MustReadByDays);

					// The same admin object is reused for each match, with only its ReadingGroupID
					// changed.
					admin.ReadingGroupID = readingGroup.ID;
					try
					{
						admin.AddDocument(_session, docID, revision, true, false, availableDate, null, approvalGroupList, true);
					}
					catch (KTDocumentExistsException)
					{
						Meldanix.Logging.Logger.ILogger.LogTraceProfile(LogLevel.Trace,"Document# " + docID.ToString() + " is already present in reading group# " + readingGroup.ID.ToString() + ". The document has not been added again.");
					}
				}
			}
		}

		public void InheritFromPreviousRevision(long obDocId, long revision)
		{
			checkNotDisposed();

			Meldanix.Logging.Logger.ILogger.LogTraceProfile(LogLevel.Trace,"KnowledgeTransfer.InheritFromPreviousRevision");

			DataAccess dao = new DataAccess(this.Session);

			// Placements of the previous revision are read, so for revision 5 the placements of
			// revision 4 are copied.
			DocumentList docList = dao.GetDocumentsByOBinfo(obDocId, revision - 1);

			for (int i = 0; i < docList.Count; i++)
			{
				Document document = docList[i];
				// Each previous placement is repeated in its own reading group, with its reference
				// flag and approval groups, and the available date is worked out again from that
				// group's MustReadByDays.
				ReadingGroup readingGroup = document.GetReadingGroup();

				AdminUser admin = new AdminUser();
				admin.UserID = this.Session.User.ID;
				admin.ReadingGroupID = readingGroup.ID;
				admin.SetDocumentMgmtPrivilege(true);

				DateTime availableDate;

				if (readingGroup.MustReadByDays < 0)
					availableDate = BelviZaEmptyTime.Value;
				else
					availableDate = DataSource.GetDataSourceTime(this.Session.DataSourceName).AddDays(readingGroup.MustReadByDays);

				admin.AddDocument(_session, obDocId, revision, false, document.Reference, availableDate, null, document.GetApprovalGroups());
			}
		}

		public bool DoesPreviousRevisionExist(long obDocID, long revision)
		{
			checkNotDisposed();

			Meldanix.Logging.Logger.ILogger.LogTraceProfile(LogLevel.Trace,"KnowledgeTransfer.DoesPreviousRevisionExist");

			DataAccess dao = new DataAccess(_session);
			// Reports whether revision - 1 has any placement; revision 1 checks revision 0.
			DocumentList docList = dao.GetDocumentsByOBinfo(obDocID, revision - 1);

			return (docList.Count > 0);
		}

		public DocumentUserAssociationList GetAllDocumentUserAssociations()
		{
			DataAccess dao = new DataAccess(_session);
			DocumentUserAssociationList docUserAssoc = dao.GetDocumentUserAssociations();

			return docUserAssoc;
		}

		public void DoOnOBUserAddedToUserGroup(long obUserID, long obUserGroupID)
		{
			DataAccess dao = new DataAccess(_session);
			UserGroupList userGroups = dao.GetUserGroupsForOBUserGroup(obUserGroupID);
			// Loaded once and extended as rows are inserted, so a document reached through several
			// reading groups in this call is assigned only once.
			DocumentUserAssociationList allDocUser = dao.GetAssociationsFromUser(obUserID);
			DateTime dataSourceTime = DataSource.GetDataSourceTime(_session.DataSourceName);
			foreach (UserGroup userGroup in userGroups)
			{
				long readingGroupID = userGroup.ReadingGroupID;
				ReadingGroup readingGroup = this.ReadingGroups.Find(readingGroupID);
				UserList allUser = readingGroup.GetActiveAndExcludedUsers(_session, true);
				// Excluded and active records are both found, so a user who is excluded but
				// already has a record only gets its count raised.
				User user = allUser.FindActiveOrExcluded(obUserID, readingGroupID);

				// Increment group count (if necessary)
				if (user != null)
				{
					// GroupCount counts the user groups through which the user belongs; an
					// existing member is not notified and gets no new documents.
					user.GroupCount++;
					user.Save();
				}
				else
				{
					// A new member starts with GroupCount 1, is added to the local list and
					// notified, and then gets an association for each document returned by
					// GetDKTDocumentsToBeAssigned that they do not hold yet.
					user = CreateAndSaveUser(_session, readingGroupID, obUserID, dataSourceTime);
					allUser.Add(user);

					dao.Notify(obUserID, readingGroup);

					DKTDocumentList docList = dao.GetDKTDocumentsToBeAssigned(readingGroupID);
					long docCount = docList.Count;
					for (int i = 0; i < docCount; i++)
					{
						DKTDocument document = docList[i];

						if (allDocUser.Find(document.OnbaseDocumentID, document.DocumentRevision, obUserID) == null)
						{
							DocumentUserAssociation docUserAssoc = createDocUserAssoc(_session, document, readingGroup, obUserID, dataSourceTime);
							dao.Insert(docUserAssoc);
							allDocUser.Add(docUserAssoc);
						}
					}
				}
			}
		}

		/// <summary>
		/// Deactivates every reading group member record and approval group membership for the
		/// user, then deletes each of the user's admin records.
		/// </summary>
		public void DoOnOBUserDeleted(long obUserID)
		{
			DataAccess dao = new DataAccess(_session);

			UserList userList = dao.GetUsersForOBUser(obUserID);
			foreach (User user in userList)
			{
				user.DeactivateExternally();
			}

			ApprovalGroupUserList appGrpUserList = dao.GetApprovalUsersForOBUser(obUserID, 0);
			foreach (ApprovalGroupUser appGrpUser in appGrpUserList)
			{
				appGrpUser.Deactivate(true);
			}

			AdminUserList adminUserList = AdminUsers.Find(obUserID);
			foreach (AdminUser adminUser in adminUserList)
			{
				dao.Delete(adminUser);
			}
		}

		public void DoOnOBUserRemovedFromUserGroup(long obUserID, long obUserGroupID)
		{
			DataAccess dao = new DataAccess(_session);
			UserList userList = dao.GetUsersForOBUser(obUserID);
			UserGroupList userGroups = dao.GetUserGroupsForOBUserGroup(obUserGroupID);
			foreach (UserGroup userGroup in userGroups)
			{
				// Only a direct member record in the reading group tied to each user group is
				// deactivated.
				User user = userList.Find(obUserID, userGroup.ReadingGroupID);
				if (user != null)
				{
					user.Deactivate(false, true);
				}
			}
		}

		/// <summary>
		/// Gives one user an association for each group document they lack. All new rows are
		/// written by a single bulk insert, and the shared list is updated so a repeated document
		/// revision is not added twice.
		/// </summary>
		internal static void CreateDocumentUserAssociations(Session session, ReadingGroup readingGroup, User user, bool IsNewMember, DocumentUserAssociationList allDocUserAssoc, DocumentList groupDocs)
		{
			List<rgdocumentxuser> insertBulk = new List<rgdocumentxuser>();
			DateTime dataSourceTime = DataSource.GetDataSourceTime(session.DataSourceName);

			for (int i = 0; i < groupDocs.Count; i++)
			{
				Document document = groupDocs[i];
				// Each document is tied to the session before it is used to build the association.
				document.SessionObject = session;

				if (allDocUserAssoc.Find(document.OnbaseDocumentID, document.DocumentRevision, user.UserID) == null)				{
					// This user doesn't have this document yet. Add it...
					DocumentUserAssociation docUserAssoc = createDocUserAssoc(session, document, readingGroup, user.UserID, dataSourceTime);
					allDocUserAssoc.Add(docUserAssoc);
					insertBulk.Add(docUserAssoc.DocumentXUserObject);
				}
			}

			if (insertBulk.Count > 0)
			{
				new DatabaseContext(session.DataSourceName).BulkInsert(insertBulk, false);
			}
		}

		/// <summary>
		/// Crosses the group's raw document list with the user group's memberships and queues an
		/// association for each pair that the full association list does not already hold.
		/// </summary>
		internal static void CreateDocumentUserAssociations(Session session, UserGroup userGroup)
		{
			DataAccess dao = new DataAccess(session);

			DocumentUserAssociationList docUserAssocList = dao.GetDocumentUserAssociations();
			List<rgdocumentxuser> insertBulk = new List<rgdocumentxuser>();

			ReadingGroup readingGroup = userGroup.GetReadingGroup();

			DocumentList docList = dao.GetDocumentsToReadForGroupRaw(readingGroup.ID);
			UserGroupList UGList = new UserGroupList();
			UGList.Add(userGroup);
			OBUserGroupMembershipList membershipList = dao.GetOBUserGroupMemberships(UGList);

			DateTime dateAdded = DataSource.GetDataSourceTime(session.DataSourceName);
			foreach (Document document in docList)
			{
				foreach (OBUserGroupMembership membership in membershipList)
				{
					if (docUserAssocList.Find(document.OnbaseDocumentID, document.DocumentRevision, membership.UserID) == null)
					{
						// This user doesn't have this document yet. Add it...
						DocumentUserAssociation docUserAssoc = createDocUserAssoc(session, document, readingGroup, membership.UserID, dateAdded);
						insertBulk.Add(docUserAssoc.DocumentXUserObject);
					}
				}
			}

			if (insertBulk.Count > 0)
			{
				new DatabaseContext(session.DataSourceName).BulkInsert(insertBulk, false);
			}
		}

		/// <summary>
		/// Brings one document to every member of the reading group, covering direct members first
		/// and then user group members who are not excluded.
		/// </summary>
		internal static void CreateDocumentUserAssociations(Session session, Document document, ReadingGroup readingGroup)
		{
			DataAccess dao = new DataAccess(session);

			// Create document user associations for explicit (user) reading group members
			DocumentUserAssociationList docUserAssocList = dao.GetAssociationsFromDocument(document);
			List<rgdocumentxuser> insertBulk = new List<rgdocumentxuser>();

			DateTime dataSourceTime = DataSource.GetDataSourceTime(session.DataSourceName);

			UserList readingGroupUsers = readingGroup.GetUsers(session);
			for (int i = 0; i < readingGroupUsers.Count; i++)
			{
				User user = readingGroupUsers[i];

				DocumentUserAssociation docUserAssoc = docUserAssocList.Find(document.OnbaseDocumentID, document.DocumentRevision, user.UserID);
				if (docUserAssoc == null)
				{
					// This user doesn't have this document yet. Add it...
					docUserAssoc = createDocUserAssoc(session, document, readingGroup, user.UserID, dataSourceTime);
					docUserAssocList.Add(docUserAssoc);
					insertBulk.Add(docUserAssoc.DocumentXUserObject);
				}
				else
				{
					// Update the document settings, in case the reading group settings changed
					docUserAssoc.Important = docUserAssoc.Important || document.Reference;
					docUserAssoc.ViewAllPages = docUserAssoc.ViewAllPages || readingGroup.ViewAllPages;
					docUserAssoc.ViewAuthentication = docUserAssoc.ViewAuthentication || readingGroup.ViewAuthentication;
					docUserAssoc.AllowRejection = docUserAssoc.AllowRejection || readingGroup.AllowRejection;
					// Only records that do not report IsNew are saved one by one; rows queued in
					// insertBulk are written by the bulk insert at the end.
					if (!docUserAssoc.DocumentXUserObject.IsNew)
					{
						docUserAssoc.Save();
					}
				}
			}

			// Create document user associations for implicit (usergroup) reading group members
			OBUserGroupMembershipList membershipList = dao.GetOBUserGroupMemberships(readingGroup.GetUserGroups(session));

			UserList excludedUsers = readingGroup.GetExcludedUsers(session, true);

			for (int i = 0; i < membershipList.Count; i++)
			{
				OBUserGroupMembership membership = membershipList[i];
				// Members of a linked user group are skipped when they appear on the reading
				// group's excluded list.
				if (excludedUsers.FindExcluded(membership.UserID, readingGroup.ID) == null)
				{
					DocumentUserAssociation docUserAssoc = docUserAssocList.Find(document.OnbaseDocumentID, document.DocumentRevision, membership.UserID);
					if (docUserAssoc == null)
					{
						// This user doesn't have this document yet. Add it...
						docUserAssoc = createDocUserAssoc(session, document, readingGroup, membership.UserID, dataSourceTime);
						docUserAssocList.Add(docUserAssoc);
						insertBulk.Add(docUserAssoc.DocumentXUserObject);
					}
					else
					{
						// Update the document settings, in case the reading group settings changed
						docUserAssoc.Important = docUserAssoc.Important || document.Reference;
						docUserAssoc.ViewAllPages = docUserAssoc.ViewAllPages || readingGroup.ViewAllPages;
						docUserAssoc.ViewAuthentication = docUserAssoc.ViewAuthentication || readingGroup.ViewAuthentication;
						docUserAssoc.AllowRejection = docUserAssoc.AllowRejection || readingGroup.AllowRejection;
						if (!docUserAssoc.DocumentXUserObject.IsNew)
						{
							docUserAssoc.Save();
						}
					}
				}
			}

			if (insertBulk.Count > 0)
			{
				new DatabaseContext(session.DataSourceName).BulkInsert(insertBulk, false);
			}
		}

		/// <summary>
		/// Copies an association's dates, flags and keys into a new history record and stamps
		/// DateReAdded with the data source's current time; the record is not saved here.
		/// </summary>
		internal static DocumentUserHistory CreateDocumentUserHistory(DocumentUserAssociation docAss)
		{
			DocumentUserHistory history = new DocumentUserHistory();
			history.SessionObject = docAss.SessionObject;

			history.DateReAdded = DataSource.GetDataSourceTime(docAss.Session.DataSourceName);
			history.DateAdded = docAss.DateAdded;
			history.DateViewed = docAss.DateViewed;
			history.DocumentRevision = docAss.DocumentRevision;
			history.OnbaseDocumentID = docAss.OnbaseDocumentID;
			history.UserID = docAss.UserID;
			history.AllowRejection = docAss.AllowRejection;
			history.Important = docAss.Important;
			history.PartiallyViewed = docAss.PartiallyViewed;
			history.Rejected = docAss.Rejected;
			history.ViewAllPages = docAss.ViewAllPages;
			history.ViewAuthentication = docAss.ViewAuthentication;
			history.Viewed = docAss.Viewed;

			return history;
		}

		#endregion Public Methods

		#region Private Methods

		/// <summary>
		/// Creates and saves an active member with no flags, no deactivation time and GroupCount 1.
		/// </summary>
		User CreateAndSaveUser(Session session, long readingGroupID, long obUserID, DateTime dateAdded)
		{
			User user = new User();
			user.SessionObject = session;
			user.ReadingGroupID = readingGroupID;
			user.UserID = obUserID;
			user.DateActivated = dateAdded;
			user.DateDeactivated = BelviZaEmptyTime.Value;
			user.Status = User.UserStatusType.Active;
			user.Flags = Convert.ToInt64(User.UserFlagsType.None);
			user.GroupCount = 1;
			user.Save();

			return user;
		}

		private static DocumentUserAssociation createAndSaveDocUserAssoc(Session session, Document document, ReadingGroup readingGroup, long userID, bool IsNewMember)
		{
			DocumentUserAssociation docUser = new DocumentUserAssociation();

			docUser.SessionObject = session;
			docUser.OnbaseDocumentID = document.OnbaseDocumentID;
			docUser.DocumentRevision = document.DocumentRevision;
			docUser.UserID = userID;
			docUser.DateAdded = DataSource.GetDataSourceTime(session.DataSourceName);
			docUser.DateViewed = BelviZaEmptyTime.Value;
			docUser.Important = document.Reference;
			docUser.ViewAuthentication = readingGroup.ViewAuthentication;
			docUser.ViewAllPages = readingGroup.ViewAllPages;
			docUser.AllowRejection = readingGroup.AllowRejection;
			docUser.Save(document, IsNewMember);

			return docUser;
		}

		/// <summary>
		/// Builds an unsaved association: DateViewed is the empty time value, Important comes from
		/// the document's Reference flag, and the view and rejection settings come from the reading
		/// group.
		/// </summary>
		private static DocumentUserAssociation createDocUserAssoc(Session session, Document document, ReadingGroup readingGroup, long userID, DateTime dateAdded)
		{
			DocumentUserAssociation docUser = new DocumentUserAssociation();

			docUser.SessionObject = session;
			docUser.OnbaseDocumentID = document.OnbaseDocumentID;
			docUser.DocumentRevision = document.DocumentRevision;
			docUser.UserID = userID;
			docUser.DateAdded = dateAdded;
			docUser.DateViewed = BelviZaEmptyTime.Value;
			docUser.Important = document.Reference;
			docUser.ViewAuthentication = readingGroup.ViewAuthentication;
			docUser.ViewAllPages = readingGroup.ViewAllPages;
			docUser.AllowRejection = readingGroup.AllowRejection;

			return docUser;
		}

		/// <summary>
		/// Same fields as the Document overload, but read from a DKTDocument.
		/// </summary>
		private static DocumentUserAssociation createDocUserAssoc(Session session, DKTDocument document, ReadingGroup readingGroup, long userID, DateTime dateAdded)
		{
			DocumentUserAssociation docUser = new DocumentUserAssociation();

			docUser.SessionObject = session;
			docUser.OnbaseDocumentID = document.OnbaseDocumentID;
			docUser.DocumentRevision = document.DocumentRevision;
			docUser.UserID = userID;
			docUser.DateAdded = dateAdded;
			docUser.DateViewed = BelviZaEmptyTime.Value;
			docUser.Important = document.Reference;
			docUser.ViewAuthentication = readingGroup.ViewAuthentication;
			docUser.ViewAllPages = readingGroup.ViewAllPages;
			docUser.AllowRejection = readingGroup.AllowRejection;

			return docUser;
		}

		#endregion Private Methods

		#region Dispose

		public void Dispose()
		{
			// Disposes managed state and stops the finalizer, since there is nothing left to
			// release.
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		protected virtual void Dispose(bool disposing)
		{
			// The lock and the _disposed check make a second Dispose do nothing.
			lock (this)
			{
				// The destructor or someone else may have disposed of this object
				// if disposed is already true, it so the work has already been done
				if (!_disposed)
				{
					// First check if this is disposing from a Dispose call or a destructor
					if (disposing)
					{
						_module = null;

						if (_session != null)
						{
							_session.Disconnect();
							_session = null;
						}
					}

					_disposed = true;
				}
			}
		}

		/// <summary>
		/// Called at the start of most public operations so that work after Dispose fails with
		/// ObjectDisposedException.
		/// </summary>
		private void checkNotDisposed()
		{
			if (_disposed)
			{
				throw new ObjectDisposedException("KnowledgeTransfer");
			}
		}

		#endregion
	}
}
