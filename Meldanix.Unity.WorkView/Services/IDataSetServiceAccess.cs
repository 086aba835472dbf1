/*
 * Declares one lookup that returns a data set's values by its long identifier.
 */
namespace Meldanix.Unity.WorkView.Services
{
    internal interface IDataSetServiceAccess
    {
        Meldanix.Unity.WorkView.DatasetValueList GetDataSetValues(long dataSetID);
    }
}
