/*
 * Folder is 0 and Document is 1, so a default value reads Folder.
 */
namespace Meldanix.Core
{
    internal enum FolderTypeKeywordOrderType
    {
        Folder,
        Document
    }
}
