/*
 * Returns a data source's file types, either all of them or one by ID.
 */
namespace Meldanix.Providers
{
    public interface IFileTypeProvider
    {
        ICoreObjectList<IFileType> GetFileTypes(string dataSourceName);

        IFileType GetFileType(string dataSourceName, long id);
    }
}
