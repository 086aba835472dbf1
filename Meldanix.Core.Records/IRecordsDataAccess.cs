using System;
using FenteLor;

namespace Meldanix.Core.Records
{
    /// <summary>
    ///     Defines a data access class for records management disposition specific to the RIM Record Lifecycle processor.
    /// </summary>
    public interface IRecordsDataAccess
    {
        /// <summary>
        ///     Inserts a FolderEvent entry in the database.
        /// </summary>
        /// <param name="folderEvent">The instance of the FolderEvent object to be inserted.</param>
        void InsertFolderEvent(FolderEvent folderEvent);

        /// <summary>
        ///     Gets all sets of events
        /// </summary>
        /// <returns>All sets of events</returns>
        RimEventSetList GetEventSets();

        /// <summary>
        ///     Gets all events
        /// </summary>
        /// <returns>All events</returns>
        RimEventList GetEvents();

        /// <summary>
        ///     Deletes pending event entries for a Folder
        /// </summary>
        /// <param name="folder">The Folder that we're adding the Pending Event for</param>
        /// <returns>Whether or not the event was deleted</returns>
        bool DeletePendingEventsForFolder(Folder folder);

        /// <summary>
        ///     Deletes rim entries for a Folder
        /// </summary>
        /// <param name="folder">The Folder that we're removing the RIM entry</param>
        /// <returns>Whether or not the entry was deleted</returns>
        bool DeleteRIMEntriesForFolder(Folder folder);

        /// <summary>
        ///     Gets the user who completed the Disposition Approval events
        /// </summary>
        /// <param name="folder">The Folder with Disposition Approval FolderEvent</param>
        /// <returns>Returns the ID of the user who completed the Disposition Approval event</returns>
        long GetIDForUserWhoApprovedDisposition(Folder folder);

        /// <summary>
        ///     Gets the date and time the Folder entered the Awaiting Disposition Approval state
        /// </summary>
        /// <param name="folder">The Folder that entered the Awaiting Approval state</param>
        /// <returns>Returns a datetime object for when the folder became eligible for disposition approval</returns>
        DateTime? GetDateFolderEnteredAwaitingApproval(Folder folder);

        /// <summary>
        ///     Gets all RetentionPlans in the database
        /// </summary>
        /// <returns>All RetentionPlans in the database</returns>
        RetentionPlanList GetAllRetentionPlans();

        /// <summary>
        ///     Gets rim retention plan set plans in the database
        /// </summary>
        /// <returns>All rim retention plan set plans in the database</returns>
        RIMRetentionPlanSetPlanList GetAllRIMRetentionPlanSetPlans();

        /// <summary>
        ///     Gets the Retention Status for the specified folder id.
        /// </summary>
        /// <param name="folderID">The folder id to get the status for</param>
        /// <returns>The Retention Status for the specified folder id</returns>
        RetentionStatus GetStatusByFolderID(long folderID);

        /// <summary>
        ///     Inserts a RetentionStatus entry in the database.
        /// </summary>
        /// <param name="retStatus">The instance of the RetentionStatus object to be inserted.</param>
        void InsertRetentionStatus(RetentionStatus retStatus);

        /// <summary>
        ///     Updates a RetentionStatus entry in the database.
        /// </summary>
        /// <param name="retStatus">The instance of the RetentionStatus object to be updated.</param>
        void UpdateRetentionStatus(RetentionStatus retStatus);

        /// <summary>
        ///     Retrieves the fiscal year.
        /// </summary>
        /// <returns>
        ///     The fiscal year.
        /// </returns>
        DateTime GetFiscalYear();

        /// <summary>
        ///     Add document locks for all documents in a folder
        /// </summary>
        /// <param name="folder">The folder</param>
        /// <param name="usernum">The user</param>
        void AddDocumentLocksForFolder(Folder folder, long usernum);

        /// <summary>
        ///     Add document locks for a document in a folder
        /// </summary>
        /// <param name="doc">The document</param>
        /// <param name="folder">The folder</param>
        /// <param name="usernum">The user</param>
        void AddDocumentLockForFolder(Document doc, Folder folder, long usernum);

        /// <summary>
        ///     Remove document lock for a document in a folder
        /// </summary>
        /// <param name="doc">The document</param>
        /// <param name="folder">The folder</param>
        /// <param name="usernum">The user</param>
        void RemoveDocumentLockForFolder(Document doc, Folder folder, long usernum);

        /// <summary>
        /// Bypass remove document locks from Archival Disposition
        /// </summary>
        /// <param name="lOBFolderNum">The folder</param>
        void DropDocumentLocksForFolder(long lOBFolderNum);
    }
}
