/*
 * Internal cache contract for one data source, exposing its class-folder links without any name
 * argument.
 */
namespace Meldanix.WorkView.InterfaceServices.Interfaces
{
    internal interface IDataSourceCache
    {
        Meldanix.ICoreObjectList<IClassXFolder> GetClassXFolders();
    }
}
