/*
 * Wraps a WCF client endpoint from application configuration whose contract is one of two relay
 * service interfaces. The constructor reads the endpoint's contract name and creates a channel
 * factory for that contract only. Afterwards exactly one of Is15Contract and Is17Contract is true,
 * and the Create method for the other contract throws. Callers create a channel per call and close
 * it with CloseChannel. Disposing the helper disposes the factory.
 */
using System;
using System.ServiceModel;
using System.ServiceModel.Configuration;
using System.Configuration;

namespace Meldanix.Integrations.LOBBroker
{
    class ChannelContractHelper : IDisposable
    {
        /// <summary>
        /// These must equal the endpoint's configured contract name exactly, because the switch
        /// compares full strings.
        /// </summary>
        const string v15ContractName = "Meldanix.Integrations.LOBBroker.ILOBBrokerRelayService_v15";
        const string v17ContractName = "Meldanix.Integrations.LOBBroker.ILOBBrokerRelayService_v17";
        string _contractName = string.Empty;
        ChannelFactory<ILOBBrokerRelayService_v15> _15ChannelFactory;
        ChannelFactory<ILOBBrokerRelayService_v17> _17ChannelFactory;

        public ChannelContractHelper(string endpointName)
        {
            _contractName = GetEndpointContract(endpointName);
            // An empty name means the endpoint was not found or has no contract, so construction
            // fails with ERRC_BASE_BAD_PARAM.
            if (string.IsNullOrWhiteSpace(_contractName))
                throw new LOBBrokerException("Invalid WCF endpoint name or no contract on endpoint, " + endpointName, ErrorCode.ERRC_BASE_BAD_PARAM);

            switch(_contractName)
            {
                case v15ContractName:
                    _15ChannelFactory = new ChannelFactory<ILOBBrokerRelayService_v15>(endpointName);
                    break;
                case v17ContractName:
                    _17ChannelFactory = new ChannelFactory<ILOBBrokerRelayService_v17>(endpointName);
                    break;
                default:
                    throw new LOBBrokerException("Unknown WCF endpoint contract, " + _contractName, ErrorCode.ERRC_BASE_BAD_PARAM);
            }
        }

        // helper type members
        public bool Is15Contract
        {
            get
            {
                return null != _15ChannelFactory;
            }
        }

        public bool Is17Contract
        {
            get
            {
                return null != _17ChannelFactory;
            }
        }

        // return the contract name for requested endpoint
        static string GetEndpointContract(string endpointName)
        {
            // Endpoint names are compared case-sensitively with the invariant culture, and the
            // first match wins. A missing client section or no match returns an empty string.
            ClientSection clientSection = ConfigurationManager.GetSection("system.serviceModel/client") as ClientSection;
            if (null != clientSection)
            {
                foreach (ChannelEndpointElement element in clientSection.Endpoints)
                {
                    if (element.Name.Equals(endpointName, System.StringComparison.InvariantCulture))
                    {
                        return element.Contract;
                    }
                }
            }

            return string.Empty;
        }
        
        // open/close channels
        public ILOBBrokerRelayService_v17 Create17Channel()
        {
            if (!Is17Contract)
                throw new LOBBrokerException("Invalid contract requested: ILOBBrokerRelayService_v17", ErrorCode.ERRC_BASE_BAD_PARAM);

            return _17ChannelFactory.CreateChannel();
        }

        public ILOBBrokerRelayService_v15 Create15Channel()
        {
            if (!Is15Contract)
                throw new LOBBrokerException("Invalid contract requested: ILOBBrokerRelayService_v15", ErrorCode.ERRC_BASE_BAD_PARAM);

            return _15ChannelFactory.CreateChannel();
        }

        /// <summary>
        /// Channels created by ChannelFactory implement IClientChannel, which is why this cast
        /// reaches Close.
        /// </summary>
        public void CloseChannel(ILOBBrokerRelayService_v17 channel)
        {
            ((IClientChannel)channel).Close();
        }

        public void CloseChannel(ILOBBrokerRelayService_v15 channel)
        {
            ((IClientChannel)channel).Close();
        }

        /// <summary>
        /// Only one factory is ever created, so at most one branch has anything to dispose.
        /// </summary>
        public void Dispose()
        {
            if (Is17Contract)
            {
                ((IDisposable)_17ChannelFactory).Dispose();
            }
            else if (Is15Contract)
            {
                ((IDisposable)_15ChannelFactory).Dispose();
            }
        }
    }
}
