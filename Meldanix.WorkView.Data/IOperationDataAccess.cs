/*
 * Declares operation reads: one by id, children by parent id, those matching a type, property and
 * string value, or those matching an object type and key.
 */
namespace Meldanix.WorkView.Data
{
    public interface IOperationDataAccess
    {
        IOperation GetOperationById(string dataSourceName, long operationId);
        ICoreObjectList<IOperation> GetOperationsByParentId(string dataSourceName, long operationId);
        ICoreObjectList<IOperation> GetOperationsByTypePropertyAndValue(string dataSourceName, long operationType, long operationProperty, string value);
        ICoreObjectList<IOperation> GetOperationsByTypeAndKey(string dataSourceName, long rmobjecttype, long rmobjectkey);
    }
}
