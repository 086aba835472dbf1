/*
 * Strings for the Folder class, whose prefix is the plural "Folders\"; every value except CanI is
 * that prefix plus the field name. ApplyKeywordChanges here and Document.ApplyKeywordChanges are
 * different strings.
 */
namespace Meldanix.Unity.Services.MeldanixServices
{
    internal static partial class ServiceMethods
    {
        internal static class Folder
        {
            public const string AddDocument = "Folders\\AddDocument";
            public const string ApplyKeywordChanges = "Folders\\ApplyKeywordChanges";
            /// <summary>
            /// CanI resolves to "Folders\CheckFolderTypePermission", whereas Notes.CanI keeps its
            /// name as "Notes\CanI", so the two CanI members do not follow one rule.
            /// </summary>
            public const string CanI = "Folders\\CheckFolderTypePermission";
            public const string CreateFolder = "Folders\\CreateFolder";
            public const string DeleteFolder = "Folders\\DeleteFolder";
            public const string ExecuteFolderQuery = "Folders\\ExecuteFolderQuery";
            public const string GetChildFolders = "Folders\\GetChildFolders";
            public const string GetDocuments = "Folders\\GetDocuments";
            public const string GetFileCabinets = "Folders\\GetFileCabinets";
            public const string GetFoldersForDocument = "Folders\\GetFoldersForDocument";
            public const string GetFolderTypesByIdsOrNames = "Folders\\GetFolderTypesByIdsOrNames";
            public const string GetFolderTypes = "Folders\\GetFolderTypes";
            public const string RemoveDocument = "Folders\\RemoveDocument";
        }
    }
}
