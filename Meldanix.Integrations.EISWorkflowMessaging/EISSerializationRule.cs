/*
 * Represents serialization rules per data source, each with a target namespace, message format,
 * flags and the id of its gateway operation; a list type holds them. GetEISSerializationRules
 * passes a static loader and the EISSerializationRule cache key to
 * CoreUtility.GetDatasourceCollection. The loader reaches loadSerializationRules, which reads the
 * rules through EISMessageItemDataAccess. Operation is not read from the record: it stays null
 * until SetOperation is called from within the assembly. OperationID, by contrast, is always
 * available from the stored data.
 */
using System;

using Meldanix;
using Meldanix.Core;
using Meldanix.Core.Data;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using FenteLor;
using Meldanix.Integrations.Server;
using Meldanix.Configuration;
using Meldanix.Configuration.Repository;

namespace Meldanix.Integrations.EISWorkflowMessaging
{
	public class EISSerializationRule : CoreDataObjectContainerDataSourceBased<eisserializationrule>, IDataIndexedById, IMessageGeneratorType
	{
		private static DatasourceLoader<EISSerializationRuleList> serializationRuleLoader = new DatasourceLoader<EISSerializationRuleList>(loadSerializationRules);

		private EISGatewayOperation _operation;

		public long ID { get { return dataObject.eisserliznrulenum; } }

		public string TargetNamespace { get { return dataObject.eisgwnamespace; } }

		public EISGatewayOperation Operation
		{
			get { return _operation; }
		}

		public MessageFormat Format { get { return (MessageFormat)dataObject.formattype; } }
		public long Flags { get { return dataObject.flags; } }

		/// <summary>
		/// Stores the object as given; keeping it consistent with OperationID is up to the caller.
		/// </summary>
		internal void SetOperation(EISGatewayOperation operation)
		{
			_operation = operation;
		}

		public long OperationID { get { return dataObject.eisgwoperationnum; } }

		public static EISSerializationRuleList GetEISSerializationRules(string dataSourceName)
		{
			return (EISSerializationRuleList)(CoreUtility.GetDatasourceCollection(
					dataSourceName, serializationRuleLoader, CacheKey.EISSerializationRule));
		}

		#region Private load methods

		private static EISSerializationRuleList loadSerializationRules(string dataSourceName)
		{
			EISMessageItemDataAccess da = new EISMessageItemDataAccess(dataSourceName);
			return da.GetSerializationRules();
		}

		#endregion
	}


	public class EISSerializationRuleList : DataObjectList<EISSerializationRule>
	{
		public EISSerializationRuleList() : base() { }
	}
}
