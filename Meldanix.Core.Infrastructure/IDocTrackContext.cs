/*
 * Declares data access for document tracking. Checklists are doctracfoldertypes records, and their
 * items are doctracdocs records. The interface also covers messages, key types, exceptions and
 * exclusions, display keyword types, per-folder details, notifications, statuses and overrides.
 * Reads are keyed by folder type, folder, document type, document and institution numbers. Each
 * kind of record has its own insert, update and delete methods. Inserts return a bool; updates,
 * deletes and the count-style queries return a long.
 */
using Meldanix.Data.StaticQuery;
using FenteLor;
using System.Collections.Generic;

namespace Meldanix.Core.Infrastructure
{
    public interface IDocTrackContext
    {
        /// <summary>
        /// The type argument is a long code, not an enum.
        /// </summary>
        IEnumerable<doctracfoldertypes> GetAllDocTrackChecklistsOfType(long type);
        doctracfoldertypes GetDocTrackChecklist(long folderTypeNum);
        /// <summary>
        /// There are three readers of checklist items for a folder type and institution:
        /// institution-only, default-or-institution and sorted. They share the same two-argument
        /// signature.
        /// </summary>
        IEnumerable<doctracdocs> GetChecklistItemsForInstitution(long folderTypeNum, long institution);
        IEnumerable<doctracdocs> GetChecklistItemsDefaultOrInstitution(long folderTypeNum, long institution);
        IEnumerable<doctracdocs> GetSortedChecklistItems(long folderTypeNum, long institution);
        doctracdocs GetSpecificChecklistItem(long folderTypeID, long docTypeID, long institution);
        /// <summary>
        /// Returns the checklists below a given folder type number.
        /// </summary>
        IEnumerable<doctracfoldertypes> GetChildChecklists(long folderTypeNum);
        IEnumerable<doctracmessages> GetMessageList(long type);
        /// <summary>
        /// GetMessageList and GetMessage each have two overloads. One adds a user ID, and the list
        /// form also adds an institution.
        /// </summary>
        IEnumerable<doctracmessages> GetMessageList(long userID, long type, long institution);
        doctracmessages GetMessage(long messageID);
        doctracmessages GetMessage(long userID, long messageID);
        doctrackeytypes GetKeyTypeForKeyConcept(long concept);
        /// <summary>
        /// Exception reads return AggregateDataObject rows rather than doctracdocexception records.
        /// GetExclusions below is the one that returns the record type.
        /// </summary>
        IEnumerable<AggregateDataObject> GetExceptions(long docID, long folderID);
        IEnumerable<AggregateDataObject> GetExceptionsOfSeverity(long docID, long folderID, long severityLevel);
        IEnumerable<AggregateDataObject> GetExceptionsGlobalForInstitution(long institution);
        IEnumerable<AggregateDataObject> GetExceptionsFolderForInstitution(long institution);
        /// <summary>
        /// Keyed by a document ID alone, while the exception reads above take a document and a
        /// folder ID.
        /// </summary>
        IEnumerable<doctracdocexception> GetExclusions(long documentID);
        IEnumerable<doctracdisplaykeys> GetDisplayKeywordTypesForFolderType(long folderTypeID);
        IEnumerable<doctracdisplaykeys> GetAllDisplayKeywordTypes();
        /// <summary>
        /// DeleteException takes the three key numbers, while AddException takes a whole
        /// doctracdocexception record.
        /// </summary>
        long DeleteException(long docID, long folderID, long exceptionCode);
        bool AddException(doctracdocexception docTrackDocException);
        bool InsertDocTrackDetail(doctrackdetails docTrackDetail);
        long UpdateDocTrackDetail(doctrackdetails docTrackDetail);
        doctrackdetails GetDocTrackDetail(long folderID);
        /// <summary>
        /// Every argument is a long code passed in by the caller, including active, warning and
        /// nonCompliant.
        /// </summary>
        IEnumerable<folder> GetNoncompliantFolders(long active, long institution, long warning, long nonCompliant);
        doctracknotification GetDocTrackNotification(long folderID, long type, long institution);
        /// <summary>
        /// Takes a notification ID and returns a single notificationlist.
        /// </summary>
        notificationlist GetNotificationsFromDocTrackNotification(long notificationID);
        IEnumerable<doctracknotification> GetAllDocTrackNotifications();
        IEnumerable<doctracknotification> GetFragmentNotifications(long folderID, long institution);
        /// <summary>
        /// There are three status reads for a folder: by document type, unfiltered, and by status
        /// value.
        /// </summary>
        IEnumerable<doctrackstatus> GetDocTrackStatusesForFolderAndDocumentType(long folderID, long documentTypeID);
        IEnumerable<doctrackstatus> GetDocTrackStatusesForFolder(long folderID);
        IEnumerable<doctrackstatus> GetDocTrackStatusesForFolderAndStatus(long folderID, long docStatus);
        /// <summary>
        /// Both of these return a long, not a bool. AnyDocumentsNonCompliant takes three status
        /// codes to test against in one call.
        /// </summary>
        long AnyDocumentsNonCompliant(long folderID, long expired, long late, long nonCompliantException);
        long AnyDocumentsWithStatus(long folderID, long docStatus);
        long GetDocumentsImported(long folderID, long documentTypeID);
        /// <summary>
        /// Takes no arguments, unlike the other status reads.
        /// </summary>
        IEnumerable<doctrackstatus> GetDocTrackStatusInstitutions();
        IEnumerable<doctrackstatus> GetDocTrackStatusStatuses(long folderID, long documentTypeID);
        bool InsertDocTrackStatus(doctrackstatus docTrackStatus);
        long UpdateDocTrackStatus(doctrackstatus docTrackStatus);
        /// <summary>
        /// Deletes come at three levels of scope: folder and document type, one document, or the
        /// whole folder.
        /// </summary>
        long DeleteDocTrackStatuses(long folderID, long documentTypeID);
        long DeleteDocTrackStatus(long folderID, long documentTypeID, long documentID);
        long DeleteDocTrackStatusForFolder(long folderID);
        /// <summary>
        /// An override is addressed by folder and document type; the folder-wide read returns every
        /// one for a folder.
        /// </summary>
        doctrackoverride GetDocTrackOverride(long folderID, long documentTypeID);
        IEnumerable<doctrackoverride> GetDocTrackOverridesForFolder(long folderID);
        bool InsertDocTrackOverride(doctrackoverride docTrackOverride);
        long UpdateDocTrackOverride(doctrackoverride docTrackOverride);
        long DeleteDocTrackOverride(long folderID, long documentTypeID);
    }
}
