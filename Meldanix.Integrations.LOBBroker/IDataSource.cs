/*
 * Base for data sources that list and run operations. Name reads Definition.Name, so Definition
 * must be assigned before Name is read. Lock gives each instance its own object to lock on.
 */
using System.Collections.Concurrent;

namespace Meldanix.Integrations.LOBBroker
{
	public abstract class IDataSource
	{
		public abstract LOBBrokerOperationDictionary GetOperations();

		public abstract object ExecuteOperation(LOBBrokerOperation opInfo, object requestMessage);

		public ILOBBroker LOBBroker { get; set; }
		public DataSourceDefinition Definition { get; set; }
		public string Name { get { return Definition.Name; } }

		public object Lock { get { return _lockObject; }}
		private object _lockObject = new object();
	}
}
