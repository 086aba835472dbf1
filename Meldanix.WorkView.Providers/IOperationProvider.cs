/*
 * Declares data-source-scoped operation lookups: by ID, by parent operation ID, or by an
 * ObjectType and key pair.
 */
namespace Meldanix.WorkView.Providers
{
    public interface IOperationProvider
    {
        IOperation FromID(string dataSourceName, long operationId);
        ICoreObjectList<IOperation> GetOperationsByParentId(string dataSourceName, long parentOperationId);
        ICoreObjectList<IOperation> GetOperationsByTypeAndKey(string dataSourceName, ObjectType objectType, long objectKey);
        /// <summary>
        /// Takes the attribute ID as a string, unlike the long IDs that the other members use.
        /// </summary>
        IOperation GetDatasetOperationFromAttributeId(string dataSourceName, string attributeId);
    }
}
