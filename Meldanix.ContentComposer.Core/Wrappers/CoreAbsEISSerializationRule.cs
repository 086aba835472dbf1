/*
 * Wraps an EISSerializationRule, exposing its operation id, its format as a number, and its
 * operation wrapped as a CoreAbsEISGatewayOperation.
 */
using Meldanix.Integrations.EISWorkflowMessaging;

namespace Meldanix.ContentComposer.Core.Wrappers
{
	public class CoreAbsEISSerializationRule : ICoreAbsEISSerializationRule
	{
		private readonly EISSerializationRule _serializationRule;
		private readonly ICoreAbsEISGatewayOperation _operation;


		public CoreAbsEISSerializationRule( EISSerializationRule serializationRule )
		{
			_serializationRule = serializationRule;
			// The operation wrapper is built once here, so every read of Operation returns the
			// same wrapper.
			_operation = new CoreAbsEISGatewayOperation( serializationRule.Operation );
		}

		public long OperationID => _serializationRule.OperationID;

		public ICoreAbsEISGatewayOperation Operation => _operation;

		public long Format => (int) _serializationRule.Format;

		/// <summary>
		/// Lets CoreAbsIOnBaseObject and CoreAbsIOnBaseObjectFactory pass the underlying rule to
		/// the core API after casting the interface back to this class.
		/// </summary>
		public EISSerializationRule WrappedObject => _serializationRule;
	}
}
