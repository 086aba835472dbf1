/*
 * Declares data-source-scoped reads of document folder document types: all of them, or those for
 * one folder ID.
 */
namespace Meldanix.WorkView.Providers
{
    public interface IDocFolderDocTypeProvider : IProviderBase
    {
        ICoreObjectList<IDocFolderDocType> GetDocFolderDocTypes(string dataSourceName);
        ICoreObjectList<IDocFolderDocType> GetDocFolderDocTypesForFolder(string dataSourceName, long docFolderId);
    }
}
