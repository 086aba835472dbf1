/*
 * Declares folder operations: creating, deleting and querying folders, adding and removing
 * documents by folder ID and document ID, listing child folders and file cabinets, and checking
 * folder-type privileges.
 */
namespace Meldanix.Unity.Services
{
    internal interface IFolderServiceAccess
    {
        void AddDocument(long folderID, long documentID);
        Folder ApplyKeywordChanges(long folderID, KeywordModificationPackage package);

        /// <summary>
        /// Checks one FolderTypePrivileges value against a folder type and returns a bool.
        /// </summary>
        bool CanI(long folderTypeID, FolderTypePrivileges privilege);

        Folder CreateFolder(long folderTypeID, long parentFolderID);
        Folder CreateFolder(NewFolderProperties newFolderProperties);
        void DeleteFolder(long folderID);
        FolderList ExecuteFolderQuery(FolderQuery qry, long maxFolders, bool retrieveKeywords);
        /// <summary>
        /// This overload takes a single folder ID and returns one Folder instead of a FolderList,
        /// with no maxFolders limit.
        /// </summary>
        Folder ExecuteFolderQuery(
            long folderID,
            bool retrieveKeywords);

        FolderList GetChildFolders(long folderID);
        DocumentList GetDocuments(long folderID);
        FolderList GetFileCabinets();
        FolderList GetFoldersForDocument(long documentID);
        FolderTypeList GetFolderTypesByIdsOrNames(
            System.Collections.Generic.ICollection<long> ids,
            System.Collections.Generic.ICollection<string> names);
        FolderTypeList GetFolderTypes();
        void RemoveDocument(long folderID, long documentID);
    }
}
