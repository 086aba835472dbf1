/*
 * Declares data-source-scoped document folder lookups: by ID, all of them, or per class.
 */
namespace Meldanix.WorkView.Providers
{
    public interface IDocFolderProvider
    {
        IDocFolder FromID(string dataSourceName, long docFolderID);
        ICoreObjectList<IDocFolder> GetDocFolders(string dataSourceName);
        ICoreObjectList<IDocFolder> GetDocFoldersForClass(string dataSourceName, long classId);
        /// <summary>
        /// Besides the class ID, needs the extended class ID and ClassFlags.
        /// </summary>
        ICoreObjectList<IDocFolder> GetDocFoldersForClassAndInheritedClasses(string dataSourceName, long classId, long extendsClassID, ClassFlags flags);
    }
}
