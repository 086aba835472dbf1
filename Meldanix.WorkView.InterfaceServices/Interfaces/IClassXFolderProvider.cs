/*
 * Looks up class-folder links by data source name and class ID.
 */
namespace Meldanix.WorkView.InterfaceServices.Interfaces
{
    public interface IClassXFolderProvider
    {
        Meldanix.ICoreObjectList<IClassXFolder> GetClassXFolders(string dataSourceName, long classId);
    }
}
