using Meldanix.Authentication.Configuration;
using System.Net;
using System.ServiceModel;
using System.ServiceModel.Channels;

namespace Meldanix.Authentication.ADFS
{
    /// <summary>
    /// Defines and configures a WS-Trust service channel.
    /// </summary>
    internal class CustomWindowsWSTrustBinding : WSHttpBinding
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CustomWindowsWSTrustBinding"/> class.
        /// </summary>
        public CustomWindowsWSTrustBinding()
            : this(SecurityMode.Message)
        { }

        /// <summary>
        /// Initializes a new instance of the <see cref="CustomWindowsWSTrustBinding"/> class.
        /// </summary>
        /// <param name="securityMode">The security mode.</param>
        public CustomWindowsWSTrustBinding(SecurityMode securityMode)
            : base(securityMode)
        { }

        /// <summary>
        /// Returns a <see cref="TransportBindingElement"/> object object for the binding.
        /// </summary>
        /// <returns>
        /// A <see cref="TransportBindingElement"/> object object with an initialized
        /// <see cref="HttpTransportBindingElement.AuthenticationScheme"/> property.
        /// </returns>
        protected override TransportBindingElement GetTransport()
        {
            // The HTTPS transport element derives from the HTTP one, so both receive the
            // authentication scheme.
            var transport = base.GetTransport() as HttpTransportBindingElement;
            if (transport != null)
            {
                // Read from configuration on every call. ForceNTLM selects NTLM alone; otherwise
                // Negotiate lets Windows pick Kerberos and fall back to NTLM.
                if (AuthenticationConfigurationSection.Current.AdfsConfig.ForceNTLM)
                {
                    transport.AuthenticationScheme = AuthenticationSchemes.Ntlm;
                }
                else
                {
                    transport.AuthenticationScheme = AuthenticationSchemes.Negotiate;
                }
            }
            return transport;
        }
    }
}
