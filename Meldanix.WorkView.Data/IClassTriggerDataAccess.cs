/*
 * Declares one read returning the class triggers of a data source.
 */
namespace Meldanix.WorkView.Data
{
    internal interface IClassTriggerDataAccess
    {
        ICoreObjectList<IClassTrigger> GetClassTriggers(string dataSourceName);
    }
}
