using System;
using System.ServiceModel.Channels;
using System.ServiceModel.Configuration;
using System.ServiceModel.Description;
using System.ServiceModel.Dispatcher;

namespace Meldanix.Integrations.LOBBroker.Common
{
    /// <summary>
    /// A behavior extension for inserting our dynamic soap action inspector.
    /// </summary>
    public class SoapActionBehaviorExtension : BehaviorExtensionElement, IEndpointBehavior
    {
        public void ApplyClientBehavior(ServiceEndpoint endpoint, ClientRuntime clientRuntime)
        {
            // Each client runtime gets its own inspector, and that inspector reads the app setting
            // on every request rather than once here.
            clientRuntime.ClientMessageInspectors.Add(new ClientMessageInspector());
        }

        public override Type BehaviorType
        {
            // WCF requires this type to implement IEndpointBehavior. Here it is this class,
            // because the element doubles as the behavior.
            get { return typeof(SoapActionBehaviorExtension); }
        }

        protected override object CreateBehavior()
        {
            // The configuration element itself is returned as the endpoint behavior, so any state
            // on this element is shared by every endpoint built from it.
            return this;
        }

        /// <summary>
        /// Not used.
        /// </summary>
        /// <param name="endpoint"></param>
        public void Validate(ServiceEndpoint endpoint)
        {
        }

        /// <summary>
        /// Not used.
        /// </summary>
        /// <param name="endpoint"></param>
        /// <param name="bindingParameters"></param>
        public void AddBindingParameters(ServiceEndpoint endpoint, BindingParameterCollection bindingParameters)
        {
        }

        /// <summary>
        /// Not used.
        /// </summary>
        /// <param name="endpoint"></param>
        /// <param name="endpointDispatcher"></param>
        public void ApplyDispatchBehavior(ServiceEndpoint endpoint, EndpointDispatcher endpointDispatcher)
        {
        }
    }
}
