/*
 * Declares class reads for a data source: the full list, or one by id.
 */
namespace Meldanix.WorkView.Data
{
    internal interface IClassDataAccess
    {
        ICoreObjectList<IClass> GetClasses(string dataSourceName);
        IClass GetClassByID(string dataSourceName, long classID);
    }
}
