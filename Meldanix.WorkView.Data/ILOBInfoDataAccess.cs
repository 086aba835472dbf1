/*
 * Declares LOB info reads: one by config id, one by object type and object id, or the full list.
 */
namespace Meldanix.WorkView.Data
{
    public interface ILobInfoDataAccess
    {
        ILobInfo GetLOBInfo(string dataSourceName, long lobConfigID);
        ILobInfo GetLOBInfo(string dataSourceName, long objectType, long objectID);
        ICoreObjectList<ILobInfo> GetLOBInfos(string dataSourceName);
    }
}
