/*
 * Supplies diagnostic values for a WCF request from its Message, falling back to the OnBaseContext
 * base values when no message was given. The URL comes from the message's Via address. The host
 * name and the IP address both come from the same remote endpoint property, so the two report the
 * identical address string.
 */
using System.Security.Principal;
using System.ServiceModel.Channels;
using Meldanix.Logging;

namespace Meldanix.Server.Diagnostics
{
    public sealed class MobileBrokerContext : OnBaseContext
    {
        private readonly Message _message;

        /// <summary>
        /// Builds a GenericPrincipal with no roles from the user name for the base class and keeps
        /// the message for later lookups.
        /// </summary>
        public MobileBrokerContext(Message message, string username, string dataSourceName, string sessionGuid, long sessionID)
            : base(new GenericPrincipal(new GenericIdentity(username), null), dataSourceName, sessionGuid, sessionID) =>
            _message = message;

        private Message Message
        {
            get
            {
                if (_message != null)
                {
                    return _message;
                }

                return null;
            }
        }

        public override string URL
        {
            get
            {
                var message = Message;
                if (message != null)
                {
                    return message.Properties.Via.AbsoluteUri;
                }

                return base.URL;
            }
        }

        public override string UserHostName
        {
            get
            {
                var message = Message;
                if (message != null)
                {
                    RemoteEndpointMessageProperty property = null;
                    // The as cast gives null when the stored entry is not a
                    // RemoteEndpointMessageProperty, which sends the getter to the base value.
                    property = message.Properties[RemoteEndpointMessageProperty.Name] as RemoteEndpointMessageProperty;

                    if (property != null)
                    {
                        return property.Address;
                    }
                }

                return base.UserHostName;
            }
        }

        public override string UserIPAddress
        {
            get
            {
                var message = Message;
                if (message != null)
                {
                    RemoteEndpointMessageProperty property = null;
                    property = message.Properties[RemoteEndpointMessageProperty.Name] as RemoteEndpointMessageProperty;

                    if (property != null)
                    {
                        // This is the same lookup as UserHostName, and no name resolution is done,
                        // so both properties return the address.
                        return property.Address;
                    }
                }

                return base.UserIPAddress;
            }
        }
    }
}
