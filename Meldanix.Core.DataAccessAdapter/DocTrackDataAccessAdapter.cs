/*
 * Maps DocTrack data between the legacy record types returned by an injected context and the core
 * checklist, message, exception, status, override, detail and notification objects. Reads call the
 * context, convert each record or list with ConvertTo or As, passing the adapter's data source
 * name, and return null for single lookups the context does not find. Saves check IsNew and
 * IsDirty to choose between an insert and an update. Deletes pass their keys straight to the
 * context. Session-based overloads reduce the session to a user ID, a service-account flag and an
 * institution, then delegate to overloads that take those values directly.
 */
using Meldanix.Common.Core.Keywords;
using Meldanix.Core.Infrastructure;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using FenteLor;
using Meldanix.Core.Data;
using Meldanix.Common.Core;
using Meldanix.Core.Notifications;
using Meldanix.Core.Workflow;
using Meldanix.Data.Legacy.Extensions;

namespace Meldanix.Core.DataAccessAdapter
{
	/// <summary>
	/// Holds no state beyond its three constructor arguments. Every result therefore depends only
	/// on the context's answers, the keyword cache and the data source name given at construction.
	/// </summary>
	public class DocTrackDataAccessAdapter : IDocTrackDataAccess
	{
		/// <summary>
		/// Passed to every ConvertTo call and copied onto exception objects, so returned objects
		/// are tied to the data source this adapter was built for.
		/// </summary>
		private string _dataSourceName;
		private IDocTrackContext _context;
		/// <summary>
		/// Resolves keyword type IDs into KeywordType objects. Its FromID is virtual and forwards
		/// to KeywordType.FromID, so a substitute can be supplied in place of the real lookup.
		/// </summary>
		private KeywordTypeCache _keywordTypeCache;

		public DocTrackDataAccessAdapter(string dataSource, IDocTrackContext context, KeywordTypeCache keywordTypeCache)
		{
			this._dataSourceName = dataSource;
			this._context = context;
			this._keywordTypeCache = keywordTypeCache;
		}
		public DocTrackChecklistList GetAllDocTrackChecklistsOfType(long type)
		{
			DocTrackChecklistList result = _context.GetAllDocTrackChecklistsOfType(type).ConvertTo<doctracfoldertypes, DocTrackChecklistList>(_dataSourceName);

			// DataSourceName is set again on each converted checklist after conversion; the other
			// checklist lookups return ConvertTo's output without this extra step.
			foreach (var checkList in result)
			{
				checkList.DataSourceName = _dataSourceName;
			}

			return result;
		}

		public DocTrackChecklist GetDocTrackChecklist(FolderType ft)
		{
			// Looks up by the folder type's ID, and a missing record yields null rather than an
			// empty checklist.
			var checklist = _context.GetDocTrackChecklist(ft.ID);
			return checklist != null ? checklist.ConvertTo<doctracfoldertypes, DocTrackChecklist>(_dataSourceName) : null;
		}

		public DocTrackChecklistItemList GetChecklistItemsForInstitution(DocTrackChecklist list, long institution)
		{
			return _context.GetChecklistItemsForInstitution(list.FolderTypeID, institution).ConvertTo<doctracdocs, DocTrackChecklistItemList>(_dataSourceName);
		}

		/// <summary>
		/// Differs from GetChecklistItemsForInstitution only in which context query it calls with
		/// the same FolderTypeID and institution; which items qualify is decided by the context,
		/// not here.
		/// </summary>
		public DocTrackChecklistItemList GetChecklistItemsDefaultOrInstitution(DocTrackChecklist list, long institution)
		{
			return _context.GetChecklistItemsDefaultOrInstitution(list.FolderTypeID, institution).ConvertTo<doctracdocs, DocTrackChecklistItemList>(_dataSourceName);
		}

		public DocTrackChecklistItemList GetSortedChecklistItems(DocTrackChecklist list, long institution)
		{
			// No sorting happens in this method, so any ordering of the items comes from the
			// context query.
			return _context.GetSortedChecklistItems(list.FolderTypeID, institution).ConvertTo<doctracdocs, DocTrackChecklistItemList>(_dataSourceName);
		}

		public DocTrackChecklistItem GetSpecificChecklistItem(long folderTypeID, long docTypeID, long institution)
		{
			// Keyed by folder type, document type and institution together, and returns null when
			// the context finds no match.
			var item = _context.GetSpecificChecklistItem(folderTypeID, docTypeID, institution);

			return item != null ? item.ConvertTo<doctracdocs, DocTrackChecklistItem>(_dataSourceName) : null;
		}

		public DocTrackChecklistList GetChildChecklists(DocTrackChecklist list)
		{
			// Children are looked up by the parent checklist's FolderTypeID.
			return _context.GetChildChecklists(list.FolderTypeID).ConvertTo<doctracfoldertypes, DocTrackChecklistList>(_dataSourceName);
		}

		public DocTrackMessageList GetMessageList(long type, Session session, Folder folder)
		{
			// The institution comes from getInstitution. It is 0 when the system institution level
			// is below Level2, the folder's institution for institutional super users, and the
			// user's own institution otherwise.
			return GetMessageList(type, session.User.IsServiceAccount, session.User.ID, getInstitution(session, folder));
		}

		public DocTrackMessageList GetMessageList(long type, bool isServiceAccount, long userID, long institution)
		{
			// Service accounts get every message of the type with no user or institution filter.
			// Other users go through the query keyed by user ID, type and institution, so the
			// institution value only matters for them.
			if (isServiceAccount)
			{
				return _context.GetMessageList(type).ConvertTo<doctracmessages, DocTrackMessageList>(_dataSourceName);
			}

			return _context.GetMessageList(userID, type, institution).ConvertTo<doctracmessages, DocTrackMessageList>(_dataSourceName);
		}

		public DocTrackMessage GetMessage(long messageID, Session session)
		{
			return GetMessage(messageID, session.User.IsServiceAccount, session.User.ID);
		}

		public DocTrackMessage GetMessage(long messageID, bool isServiceAccount, long userID)
		{
			// As with message lists, a service account reads a message by ID alone, while other
			// users read it through their user ID. Either branch returns null when nothing is
			// found.
			if (isServiceAccount)
			{
				var message = _context.GetMessage(messageID);
				return message != null ? message.ConvertTo<doctracmessages, DocTrackMessage>(_dataSourceName) : null;
			}

			var userMessage = _context.GetMessage(userID, messageID);

			return userMessage != null ? userMessage.ConvertTo<doctracmessages, DocTrackMessage>(_dataSourceName) : null;
		}

		public DocTrackKeyType GetKeyTypeForKeyConcept(long concept)
		{
			var keyType = _context.GetKeyTypeForKeyConcept(concept);

			return keyType != null ? keyType.ConvertTo<doctrackeytypes, DocTrackKeyType>(_dataSourceName) : null;
		}

		public DocTrackDocExceptionList GetExceptions(long docID, long folderID)
		{
			var exceptions = _context.GetExceptions(docID, folderID);
			var detailsExceptionList = new DocTrackDocExceptionList();
			// Each exception record carries a joined message record. The title and severity are
			// copied from it, with the stored severity number cast straight to MessageSeverity.
			detailsExceptionList.AddRange(exceptions.As<doctracdocexception, DocTrackDocException>(
					(rec, obj) =>
					{
						obj.MessageTitle = rec.GetDataObject<doctracmessages>().doctracmessagetitle;
						obj.Severity = (MessageSeverity)rec.GetDataObject<doctracmessages>().severity;
						obj.DataSourceName = _dataSourceName;
					}
				)
			);
			return detailsExceptionList;
		}

		public DocTrackDocExceptionList GetExceptionsOfSeverity(long docID, long folderID, MessageSeverity severityLevel)
		{
			var exceptions = _context.GetExceptionsOfSeverity(docID, folderID, (long)severityLevel);
			var detailsExceptionList = new DocTrackDocExceptionList();
			detailsExceptionList.AddRange(exceptions.As<doctracdocexception, DocTrackDocException>(
					(rec, obj) =>
					{
						obj.MessageTitle = rec.GetDataObject<doctracmessages>().doctracmessagetitle;
						// Severity here is taken from the requested level, the same value handed
						// to the context query, instead of being read from the joined message
						// record.
						obj.Severity = severityLevel;
						obj.DataSourceName = _dataSourceName;
					}
				)
			);
			return detailsExceptionList;
		}

		public DocTrackDocExceptionList GetExceptionsForInstitution(long institution)
		{
			// Both sets are fetched up front. Global exceptions are added before folder-level
			// ones, so callers see every global entry first, and no duplicates are removed between
			// the two sets.
			var globalDetailsExceptions = _context.GetExceptionsGlobalForInstitution(institution);
			var folderDetailsExceptions = _context.GetExceptionsFolderForInstitution(institution);
			var detailsExceptionList = new DocTrackDocExceptionList();
			detailsExceptionList.AddRange(globalDetailsExceptions.As<doctracdocexception, DocTrackDocException>(
					(rec, obj) =>
					{
						obj.MessageTitle = rec.GetDataObject<doctracmessages>().doctracmessagetitle;
						obj.Severity = (MessageSeverity)rec.GetDataObject<doctracmessages>().severity;
						obj.DataSourceName = _dataSourceName;
					}
				)
			);
			detailsExceptionList.AddRange(folderDetailsExceptions.As<doctracdocexception, DocTrackDocException>(
					(rec, obj) =>
					{
						obj.MessageTitle = rec.GetDataObject<doctracmessages>().doctracmessagetitle;
						obj.Severity = (MessageSeverity)rec.GetDataObject<doctracmessages>().severity;
						obj.DataSourceName = _dataSourceName;
					}
				)
			);
			return detailsExceptionList;
		}

		public DocTrackDocExceptionList GetExclusions(Document document)
		{
			// Delegates using the document's ID only.
			return GetExclusions(document.ID);
		}

		public DocTrackDocExceptionList GetExclusions(long id)
		{
			return _context.GetExclusions(id).ConvertTo<doctracdocexception, DocTrackDocExceptionList>(_dataSourceName);
		}

		public KeywordTypeList GetDisplayKeywordTypesForFolderType(FolderType ft)
		{
			var displayKeywordTypeIDList = _context.GetDisplayKeywordTypesForFolderType(ft.ID);

			var output = new KeywordTypeList();
			foreach (var item in displayKeywordTypeIDList)
			{
				// Keyword types are resolved against the folder type's own DataSourceName, whereas
				// GetAllDisplayKeywordTypes uses the adapter's name. One cache lookup is made per
				// returned row, and repeated IDs stay in the list.
				output.Add(_keywordTypeCache.FromID(ft.DataSourceName, item.keytypenum));
			}
			return output;
		}

		public KeywordTypeList GetAllDisplayKeywordTypes()
		{
			var displayKeywordTypeIDList = _context.GetAllDisplayKeywordTypes();

			var output = new KeywordTypeList();
			foreach (var item in displayKeywordTypeIDList)
			{
				output.Add(_keywordTypeCache.FromID(_dataSourceName, item.keytypenum));
			}
			return output;
		}

		public void DeleteException(long docID, long folderID, long exceptionCode)
		{
			_context.DeleteException(docID, folderID, exceptionCode);
		}

		public void AddException(DocTrackDocException dtde)
		{
			// Only new exceptions are written; an exception that already exists is left untouched,
			// since there is no update path.
			if (dtde.IsNew)
			{
				var additionalFieldsRecord = dtde.As<DocTrackDocException, doctracdocexception>();
				_context.AddException(additionalFieldsRecord);
			}
		}

		public void SaveDocTrackDetail(DocTrackDetail docTrackDetail)
		{
			// New details are inserted and existing dirty ones updated; a detail that is neither
			// is not written at all.
			if (docTrackDetail.IsNew)
			{
				_context.InsertDocTrackDetail(docTrackDetail.As<DocTrackDetail, doctrackdetails>());
			}
			else if (docTrackDetail.IsDirty)
			{
				_context.UpdateDocTrackDetail(docTrackDetail.As<DocTrackDetail, doctrackdetails>());
			}
		}

		public DocTrackDetail GetDocTrackDetail(Folder f)
		{
			var detail = _context.GetDocTrackDetail(f.ID);

			return detail != null ? detail.ConvertTo<doctrackdetails, DocTrackDetail>(_dataSourceName) : null;
		}

		public FolderList GetNoncompliantFolders(Session session, long institution)
		{
			var l = new FolderList();
			// The context is called with fixed numeric arguments alongside the institution, and
			// callers cannot vary them through this method.
			var x = _context.GetNoncompliantFolders(1, institution, 4, 3);

			foreach (var item in x)
			{
				// Each returned record becomes a Folder bound to the caller's session.
				l.Add(new Folder(session, item));
			}

			return l;
		}

		public DocTrackNotification GetDocTrackNotification(FolderType folderType, long type, long institution)
		{
			var note = _context.GetDocTrackNotification(folderType.ID, type, institution);

			return note != null ? note.ConvertTo<doctracknotification, DocTrackNotification>(_dataSourceName) : null;
		}

		public NotificationList GetNotificationsFromDocTrackNotification(DocTrackNotification dtn)
		{
			return GetNotificationsFromDocTrackNotification(dtn.NotificationID, dtn.FragmentNotifications);
		}

		public NotificationList GetNotificationsFromDocTrackNotification(long notificationID, System.Collections.Generic.IEnumerable<DocTrackNotification> fragmentNotifications)
		{
			var output = new NotificationList();
			var notificationInfo = _context.GetNotificationsFromDocTrackNotification(notificationID);
			// The main notification is added even when its lookup returns null, so the first
			// element can be null. Fragment lookups that return null are skipped instead.
			output.Add(notificationInfo != null ? notificationInfo.ConvertTo<notificationlist, Meldanix.Core.Notifications.Notification>(_dataSourceName) : null);


			// One context query is made per fragment, and results are appended in the order the
			// fragments are enumerated.
			foreach (var frag in fragmentNotifications)
			{
				var frnotificationInfo = _context.GetNotificationsFromDocTrackNotification(frag.NotificationID);
				var noti = frnotificationInfo != null ? frnotificationInfo.ConvertTo<notificationlist, Notification>(_dataSourceName) : null;
				if (noti != null)
					output.Add(noti);
			}

			return output;
		}

		public DocTrackNotificationList GetAllDocTrackNotifications()
		{
			return _context.GetAllDocTrackNotifications().ConvertTo<doctracknotification, DocTrackNotificationList>(_dataSourceName);
		}

		public DocTrackNotificationList GetFragmentNotifications(FolderType folderType, long institution)
		{
			return _context.GetFragmentNotifications(folderType.ID, institution).ConvertTo<doctracknotification, DocTrackNotificationList>(_dataSourceName);
		}

		public DocTrackStatusInfoList GetDocTrackStatuses(long folderID, long documentTypeID)
		{
			return _context.GetDocTrackStatusesForFolderAndDocumentType(folderID, documentTypeID).ConvertTo<doctrackstatus, DocTrackStatusInfoList>(_dataSourceName);
		}

		public DocTrackStatusInfoList GetDocTrackStatusesForFolder(long folderID)
		{
			return _context.GetDocTrackStatusesForFolder(folderID).ConvertTo<doctrackstatus, DocTrackStatusInfoList>(_dataSourceName);
		}

		public DocTrackStatusInfoList GetDocTrackStatusesForFolderAndStatus(Folder folder, DocTrackItemStatus docStatus)
		{
			var childFolderList = new FolderList();

			// Fills childFolderList through the folder itself. The parent's own statuses are
			// queried separately by the overload, which then walks this list.
			folder.GetAllChildFoldersForFolder(childFolderList, folder.ID, true);
			return GetDocTrackStatusesForFolderAndStatus(childFolderList, folder.ID, docStatus);
		}

		public DocTrackStatusInfoList GetDocTrackStatusesForFolderAndStatus(FolderList childFolderList, long FolderID, DocTrackItemStatus docStatus)
		{
			// The parent folder's statuses come first, and each child's are appended in list order
			// at the cost of one context query per child. An empty child list returns just the
			// parent's statuses.
			var docTrackStatuses = _context.GetDocTrackStatusesForFolderAndStatus(FolderID, (long)docStatus).ConvertTo<doctrackstatus, DocTrackStatusInfoList>(_dataSourceName);

			//Do for each child folder.
			foreach (var childFolder in childFolderList)
			{
				var docTrackStatusesChild = _context.GetDocTrackStatusesForFolderAndStatus(childFolder.ID, (long)docStatus);
				docTrackStatuses.AddRange(docTrackStatusesChild.ConvertTo<doctrackstatus, DocTrackStatusInfoList>(_dataSourceName));
			}

			return docTrackStatuses;
		}

		public bool AnyDocumentsNonCompliant(long folderID)
		{
			// True only when the count returned by the context is above zero; the fixed numeric
			// arguments are passed as they stand.
			return _context.AnyDocumentsNonCompliant(folderID, 9, 3, 10) > 0;
		}

		public bool AnyDocumentsWithStatus(long folderID, DocTrackItemStatus docStatus)
		{
			return _context.AnyDocumentsWithStatus(folderID, (long)docStatus) > 0;
		}

		public bool AnyDocumentsImported(long folderID, long documentTypeID)
		{
			return _context.GetDocumentsImported(folderID, documentTypeID) > 0;
		}

		public System.Collections.Generic.List<long> GetDocTrackStatusInstitutions()
		{
			var output = new System.Collections.Generic.List<long>();
			var details = _context.GetDocTrackStatusInstitutions();

			foreach (var item in details)
			{
				// One entry is added per returned record, in the context's order, and no
				// deduplication is done here.
				output.Add(item.institution);
			}

			return output;
		}

		public System.Collections.Generic.List<DocTrackItemStatus> GetDocTrackStatusStatuses(long folderID, long documentTypeID)
		{
			var output = new System.Collections.Generic.List<DocTrackItemStatus>();
			var statuses = _context.GetDocTrackStatusStatuses(folderID, documentTypeID);

			foreach (var item in statuses)
			{
				// The stored number is cast straight to DocTrackItemStatus. C# allows values with
				// no named member, so such values pass through unchanged.
				output.Add((DocTrackItemStatus)item.documentstatus);
			}

			return output;
		}

		public void SaveDocTrackStatus(DocTrackStatusInfo docTrackStatus)
		{
			// The record is built before the state check, so a status that is neither new nor
			// dirty is converted but never written.
			var doctrackstatus = docTrackStatus.As<DocTrackStatusInfo, doctrackstatus>();

			if (docTrackStatus.IsNew)
				_context.InsertDocTrackStatus(doctrackstatus);
			else if (docTrackStatus.IsDirty)
				_context.UpdateDocTrackStatus(doctrackstatus);
		}

		public void DeleteDocTrackStatuses(long folderID, long documentTypeID)
		{
			_context.DeleteDocTrackStatuses(folderID, documentTypeID);
		}

		public void DeleteDocTrackStatus(DocTrackStatusInfo docTrackStatus)
		{
			// Removes a single row identified by folder, document type and document ID, unlike
			// DeleteDocTrackStatuses, which takes only folder and document type.
			_context.DeleteDocTrackStatus(docTrackStatus.FolderID, docTrackStatus.DocumentTypeID, docTrackStatus.DocumentID);
		}

		public void DeleteDocTrackStatusForFolder(long folderID)
		{
			_context.DeleteDocTrackStatusForFolder(folderID);
		}

		public DocTrackOverride GetDocTrackOverride(long folderID, long documentTypeID)
		{
			var doctrackOverride = _context.GetDocTrackOverride(folderID, documentTypeID);
			return doctrackOverride != null ? doctrackOverride.ConvertTo<doctrackoverride, DocTrackOverride>(_dataSourceName) : null;
		}

		public DocTrackOverrideList GetDocTrackOverridesForFolder(long folderID)
		{
			var x = _context.GetDocTrackOverridesForFolder(folderID);
			return x.ConvertTo<doctrackoverride, DocTrackOverrideList>(_dataSourceName);
		}

		public void SaveDocTrackOverride(DocTrackOverride docTrackOverride)
		{
			// Same save rule as statuses: insert when new, update when dirty, otherwise nothing is
			// written.
			var doctrackOverride = docTrackOverride.As<DocTrackOverride, doctrackoverride>();
			if (docTrackOverride.IsNew)
				_context.InsertDocTrackOverride(doctrackOverride);
			else if (docTrackOverride.IsDirty)
				_context.UpdateDocTrackOverride(doctrackOverride);
		}

		public void DeleteDocTrackOverride(DocTrackOverride docTrackOverride)
		{
			// Overrides are keyed by folder and document type only, so this removes the override
			// for that pair.
			_context.DeleteDocTrackOverride(docTrackOverride.FolderID, docTrackOverride.DocumentTypeID);
		}

		// Returns the institution ID for the given folder that is either the user's or the folders depending
		// on such things as security levels.
		private long getInstitution(Session session, Folder folder)
		{
			// Properties are read for the session's data source, not the adapter's own data source
			// name.
			SystemProperties properties = SystemProperties.GetSystemProperties(session.DataSourceName);
			// Stays 0 when the institution level is below Level2, and that 0 is what the message
			// query then receives.
			long institution = 0;
			if (properties.InstitutionLevel >= Meldanix.InstitutionLevel.Level2)
			{
				// Checks to see if the user has super user permissions for institutions. As a note:
				// I have a feeling this is not correct. I think it should be based on security levels,
				// here we are saying whether or not they have super user permissions for institutions
				// but this is for a specific folder. I found out too late that this is how ARCHIVE does this
				// as well, so i'm going to keep it, but we should go back and check what it's actually doing.
				if (session.User.Settings.InstitutionalSuperUser == true)
				{
					institution = folder.Institution;
				}
				else
				{
					institution = session.User.InstitutionID;
				}
			}
			return institution;
		}
	}
}
