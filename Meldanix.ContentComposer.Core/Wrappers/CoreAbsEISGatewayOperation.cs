/*
 * Exposes an EISGatewayOperation's ObjectType enum as a long to callers of
 * ICoreAbsEISGatewayOperation, such as CoreAbsEISSerializationRule.
 */
using Meldanix.Integrations.Server;

namespace Meldanix.ContentComposer.Core.Wrappers
{
	public class CoreAbsEISGatewayOperation : ICoreAbsEISGatewayOperation
	{
		private readonly EISGatewayOperation _operation;

		public CoreAbsEISGatewayOperation( EISGatewayOperation operation )
		{
			_operation = operation;
		}

		public long ObjectType => (long) _operation.ObjectType;
	}
}
