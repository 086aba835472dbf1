/*
 * Loads class-folder links by data source name alone, without the class ID argument the provider
 * takes.
 */
namespace Meldanix.WorkView.InterfaceServices.Interfaces
{
    internal interface IClassXFolderDataAccess
    {
        Meldanix.ICoreObjectList<IClassXFolder> GetClassXFolders(string dataSourceName);
    }
}
