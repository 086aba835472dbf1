using System.Collections.Generic;
using System.ServiceModel;
using Microsoft.Extensions.Logging.Abstractions;

namespace Meldanix.Integrations.LOBBroker
{
    /// <summary>
    /// This is what describes the Relay Service Contract
    /// When we update the interface, we will create a new service (versioning support)
    /// </summary>
    [ServiceContract]
    public interface ILOBBrokerRelayService_v15
    {
        /// <summary>
        /// The _v15 contract stays as it is; changes go into a new derived interface, as _v17 does,
        /// so older relay clients keep working.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(LOBBrokerRelayWebException_v15))]
        IEnumerable<LOBBrokerRelayWebOperation_v15> GetOperations();

        /// <summary>
        /// The checksum goes in as lastChecksum and the new one comes back through the out
        /// parameter, so the caller must keep it for the next call.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(LOBBrokerRelayWebException_v15))]
        string ExecuteOperation(string opName, string requestMessage, string lastChecksum, out string newChecksum);
    }

    /// <summary>
    /// Minor extension of the interface for streaming support
    /// </summary>
    [ServiceContract]
    public interface ILOBBrokerRelayService_v17 : ILOBBrokerRelayService_v15
    {
        /// <summary>
        /// Streaming lives only in _v17, so a client bound to _v15 cannot call it, but a _v17
        /// client still gets both _v15 operations.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(LOBBrokerRelayWebException_v15))]
        MessageInfo ExecuteStreamedOperation(OperationRequest request);
    }
}
