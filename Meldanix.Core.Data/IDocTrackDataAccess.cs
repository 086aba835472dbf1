/*
 * Declares data access for document tracking, keyed mostly by long folder, document type and
 * institution IDs. It covers checklists per folder type and institution, messages, exceptions and
 * exclusions, display keyword types, notifications, per-folder detail, and status and override
 * records. Reads return typed list objects. The bool members answer whether any document in a
 * folder meets a condition. The void members save or delete single records or whole groups of
 * them.
 */
using Meldanix.Common.Core;
using Meldanix.Common.Core.Keywords;

namespace Meldanix.Core.Data {
    public interface IDocTrackDataAccess {

        DocTrackChecklistList GetAllDocTrackChecklistsOfType(long type);

        DocTrackChecklist GetDocTrackChecklist(FolderType ft);

        /// <summary>
        /// GetChecklistItemsForInstitution, GetChecklistItemsDefaultOrInstitution and
        /// GetSortedChecklistItems take the same checklist and institution arguments, so the
        /// compiler will not flag a call to the wrong one.
        /// </summary>
        DocTrackChecklistItemList GetChecklistItemsForInstitution(DocTrackChecklist list, long institution);

        DocTrackChecklistItemList GetChecklistItemsDefaultOrInstitution(DocTrackChecklist list, long institution);

        DocTrackChecklistItemList GetSortedChecklistItems(DocTrackChecklist list, long institution);

        /// <summary>
        /// Unlike the item lookups above, this one is addressed by raw folder type and document
        /// type IDs rather than by a checklist object.
        /// </summary>
        DocTrackChecklistItem GetSpecificChecklistItem(long folderTypeID, long docTypeID, long institution);

        DocTrackChecklistList GetChildChecklists(DocTrackChecklist list);

        DocTrackMessageList GetMessageList(long type, Session session, Folder folder);

        DocTrackMessage GetMessage(long messageID, Session session);

        DocTrackKeyType GetKeyTypeForKeyConcept(long concept);

        DocTrackDocExceptionList GetExceptions(long docID, long folderID);

        DocTrackDocExceptionList GetExceptionsOfSeverity(long docID, long folderID, Meldanix.Common.Core.MessageSeverity severityLevel);

        DocTrackDocExceptionList GetExceptionsForInstitution(long institution);

        DocTrackDocExceptionList GetExclusions(Document document);

        KeywordTypeList GetDisplayKeywordTypesForFolderType(FolderType ft);

        KeywordTypeList GetAllDisplayKeywordTypes();

        /// <summary>
        /// Removes one exception identified by document, folder and exception code, whereas
        /// AddException takes a whole DocTrackDocException.
        /// </summary>
        void DeleteException(long docID, long folderID, long exceptionCode);

        void AddException(DocTrackDocException dtde);

        void SaveDocTrackDetail(DocTrackDetail docTrackDetail);

        DocTrackDetail GetDocTrackDetail(Folder folder);

        FolderList GetNoncompliantFolders(Session session, long institution);

        DocTrackNotification GetDocTrackNotification(FolderType ft, long type, long institution);

        Meldanix.Core.Notifications.NotificationList GetNotificationsFromDocTrackNotification(DocTrackNotification dtn);

        DocTrackNotificationList GetAllDocTrackNotifications();

        DocTrackNotificationList GetFragmentNotifications(FolderType ft, long institution);

        /// <summary>
        /// Status lookups come in three scopes: a folder and document type pair, a whole folder, or
        /// a Folder object filtered by DocTrackItemStatus.
        /// </summary>
        DocTrackStatusInfoList GetDocTrackStatuses(long folderID, long documentTypeID);

        DocTrackStatusInfoList GetDocTrackStatusesForFolder(long folderID);

        DocTrackStatusInfoList GetDocTrackStatusesForFolderAndStatus(Folder folder, DocTrackItemStatus docStatus);

        bool AnyDocumentsNonCompliant(long folderID);

        bool AnyDocumentsWithStatus(long folderID, DocTrackItemStatus docStatus);

        bool AnyDocumentsImported(long folderID, long documentTypeID);

        System.Collections.Generic.List<long> GetDocTrackStatusInstitutions();

        System.Collections.Generic.List<DocTrackItemStatus> GetDocTrackStatusStatuses(long folderID, long documentTypeID);

        void SaveDocTrackStatus(DocTrackStatusInfo docTrackStatus);

        /// <summary>
        /// The delete scopes mirror those lookups: every status for a folder and document type, one
        /// DocTrackStatusInfo, or every status in a folder.
        /// </summary>
        void DeleteDocTrackStatuses(long folderID, long documentTypeID);

        void DeleteDocTrackStatus(DocTrackStatusInfo docTrackStatus);

        void DeleteDocTrackStatusForFolder(long folderID);

        DocTrackOverride GetDocTrackOverride(long folderID, long documentTypeID);

        DocTrackOverrideList GetDocTrackOverridesForFolder(long folderID);

        void SaveDocTrackOverride(DocTrackOverride docTrackOverride);

        void DeleteDocTrackOverride(DocTrackOverride docTrackOverride);

    }
}
