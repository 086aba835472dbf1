using Meldanix.Core.ShareBase;
using Meldanix.ShareBaseClient.ShareBaseClasses;
using System;
using System.Collections.Generic;

namespace Meldanix.Applications.ShareBase
{
    // The Core profile (a data object of the sharebaseprofile table), not the ShareBase client's.
    using ShareBaseProfile = Meldanix.Core.ShareBase.ShareBaseProfile;

    /// <summary>
    /// Represents the ShareBase Repository
    /// </summary>
    public interface IShareBaseModuleRepository
    {
        /// <summary>
        /// Retrieves an instance of the <see cref="Scope"/> object, for database transaction use
        /// </summary>
        /// <returns>Returns an instance of Scope</returns>
        Scope GetScope();

        /// <summary>
        /// Gets a ShareBase Profile By its ID
        /// </summary>
        /// <param name="id">The Profile ID</param>
        /// <returns>Returns a ShareBase Profile</returns>
        ShareBaseProfile GetShareBaseProfileByID(long id);

        /// <summary>
        /// Gets ShareBase Profile by its Folder ID
        /// </summary>
        /// <param name="folderId">The ShareBase Folder ID</param>
        /// <returns>Returns a ShareBase Profile</returns>
        ShareBaseProfile GetShareBaseProfileByFolder(long folderId);

        /// <summary>
        /// Deletes a ShareBase profile by ID
        /// </summary>
        /// <param name="id">The Profile ID to delete</param>
        /// <returns>bool if successful</returns>
        bool DeleteShareBaseProfileByID(long id);

        /// <summary>
        /// Deletes ShareBase Monitored Folders by Profile ID
        /// </summary>
        /// <param name="profileID">The Profile ID</param>
        /// <returns>bool if successful</returns>
        long DeleteMonitoredFoldersByProfileID(long profileID);

        /// <summary>
        /// Creates a new ShareBase monitored folder
        /// </summary>
        /// <param name="profileID">The Profile ID</param>
        /// <param name="folderID">The ShareBase Folder ID</param>
        /// <param name="deleteAfterImport">Determines if the file should be deleted after import</param>
        /// <returns>Returns a Monitored Folder</returns>
        ShareBaseMonitoredFolder CreateMonitoredFolder(long profileID, long folderID, bool deleteAfterImport);

        /// <summary>
        /// Creates a new ShareBase import context
        /// </summary>
        /// <param name="monitorID">The Monitor ID</param>
        /// <param name="indexingInformation">The ShareBase Index Information</param>
        /// <returns>Returns a ShareBase Import Context</returns>
        ShareBaseImportContext CreateImportContext(long monitorID, ShareBaseIndexingInformation indexingInformation);

        /// <summary>
        /// Inserts a ShareBase Index Keyword
        /// </summary>
        /// <param name="monitorID">The Monitor ID</param>
        /// <param name="keywords">Collection of ShareBase Import Keywords</param>
        void InsertIndexingKeywords(long monitorID, IEnumerable<ShareBaseImportKeyword> keywords);

        /// <summary>
        /// Deletes ShareBase Monitored Folders by ID
        /// </summary>
        /// <param name="monitorID">The Monitor ID</param>
        void DeleteMonitoredFolderByID(long monitorID);

        /// <summary>
        /// Deletes ShareBase Import Context by Monitor ID
        /// </summary>
        /// <param name="monitorID">The Monitor ID</param>
        void DeleteImportContextByMonitorID(long monitorID);

        /// <summary>
        /// Deletes ShareBase Import Keyword by Monitor ID
        /// </summary>
        /// <param name="monitorID">The Monitor ID</param>
        void DeleteImportKeywordsByMonitorID(long monitorID);

        /// <summary>
        /// Gets ShareBase Monitored Folders
        /// </summary>
        /// <returns>Collection of ShareBase Monitored Folders</returns>
        IEnumerable<ShareBaseMonitoredFolder> GetMonitoredFolders();

        /// <summary>
        /// Gets all ShareBase monitored profiles.
        /// </summary>
        /// <returns>Collection of ShareBase Profiles</returns>
        IEnumerable<ShareBaseProfile> GetShareBaseMonitoredProfiles();

        /// <summary>
        /// Get ShareBase Monitored Folders by Profile
        /// </summary>
        /// <param name="profileId">The Profile ID</param>
        /// <returns>Collection of ShareBase Monitored Folders</returns>
        IEnumerable<ShareBaseMonitoredFolder> GetMonitoredFoldersByProfileId(long profileId);

        /// <summary>
        /// Sets the ShareBase Profile upgrade status to completed
        /// </summary>
        /// <param name="profileId">The Profile ID</param>
        /// <returns>bool if successful</returns>
        bool SetMonitoredProfileUpgradeStatusAsCompleted(long profileId);

        /// <summary>
        /// Gets the ShareBase Monitored Folder by ID
        /// </summary>
        /// <param name="folderID">The Monitor ID</param>
        /// <returns>ShareBase Monitored Folder</returns>
        ShareBaseMonitoredFolder GetMonitoredFolderByFolderID(long folderID);

        /// <summary>
        /// Gets ShareBase Import Context by Monitor
        /// </summary>
        /// <param name="monitorID">The Monitor ID</param>
        /// <returns>ShareBase Import Context</returns>
        ShareBaseImportContext GetImportContextByMonitorID(long monitorID);

        /// <summary>
        /// Gets ShareBase Index Keyword By Monitor ID
        /// </summary>
        /// <param name="monitorID">The Monitor ID</param>
        /// <returns>ShareBase Import Keyword List</returns>
        ShareBaseImportKeywordList GetIndexKeywordByMonitorID(long monitorID);

        /// <summary>
        /// Gets ShareBase Profile By Name
        /// </summary>
        /// <param name="name">The Profile Name</param>
        /// <returns>ShareBase Profile</returns>
        ShareBaseProfile GetProfileByName(string name);

        /// <summary>
        /// Gets Monitor ID
        /// </summary>
        /// <param name="shareBaseProfileID">The ShareBase Profile ID</param>
        /// <param name="folderID">The Folder ID</param>
        /// <returns>Returns Profile ID on success, otherwise return -1</returns>
        long GetMonitorID(long shareBaseProfileID, long folderID);

        (long min, long max) GetMinMaxMonitorID();

        /// <summary>
        /// Gets the monitored folders within range
        /// </summary>
        /// <param name="minNumber">The min monitor ID</param>
        /// <param name="maxNumber">The max monitor ID</param>
        IEnumerable<(FenteLor.sbmonitorfolder monitorFolder, ShareBaseProfile profile)> GetMonitoredFoldersWithProfilesWithinRange(long minNumber, long maxNumber);
    }
}
