/*
 * Declares data-source-scoped LOB info reads: by ID, all of them, or by an ObjectType and object
 * ID pair.
 */
namespace Meldanix.WorkView.Providers
{
    public interface ILobInfoProvider
    {
        ILobInfo FromID(string dataSourceName, long id);
        ICoreObjectList<ILobInfo> GetLobInfos(string dataSourceName);
        ILobInfo FromObjectTypeAndObjectID(string datasourceName, ObjectType objectType, long objectID);
    }
}
