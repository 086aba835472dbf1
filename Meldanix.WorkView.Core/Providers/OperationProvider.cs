/*
 * Thin read-only wrapper over IOperationDataAccess. It fetches operations by ID, by parent, or by
 * object type and key, and returns the first operation that matches a fixed type and property
 * value.
 */
using System.Linq;
using Meldanix.Common;
using Meldanix.Data;
using Meldanix.WorkView.Data;
using Meldanix.WorkView.Fake;
using Meldanix.WorkView.Providers;

namespace Meldanix.WorkView.Core.Providers
{
	internal class OperationProvider : IOperationProvider
	{
		private readonly IOperationDataAccess _operationDataAccess;

		public OperationProvider(IOperationDataAccess operationDataAccess)
		{
			_operationDataAccess = operationDataAccess;
		}

		public IOperation FromID(string dataSourceName, long operationId)
		{
			return _operationDataAccess.GetOperationById(dataSourceName, operationId);
		}

		public ICoreObjectList<IOperation> GetOperationsByParentId(string dataSourceName, long parentOperationId)
		{
			return _operationDataAccess.GetOperationsByParentId(dataSourceName, parentOperationId);
		}

		public ICoreObjectList<IOperation> GetOperationsByTypeAndKey(string dataSourceName, ObjectType objectType, long objectKey)
		{
			// The ObjectType enum value is passed to the data access layer as its long code.
			return _operationDataAccess.GetOperationsByTypeAndKey(dataSourceName, (long)objectType, objectKey);
		}

		public IOperation GetDatasetOperationFromAttributeId(string dataSourceName, string attributeId)
		{
			// The operation type and property are passed as fixed numeric codes, and the attribute
			// ID is compared as the property value.
			var operations = _operationDataAccess.GetOperationsByTypePropertyAndValue(dataSourceName, 6L, 3L, attributeId);

			// Returns null when the data access layer returns null or no matches, and otherwise
			// the first match.
			return operations != null && operations.Any() ? operations.First() : null;
		}
	}
}
