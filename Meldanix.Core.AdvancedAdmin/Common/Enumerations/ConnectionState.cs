/*
 * Whether a connection is absent, direct, or routed through an application server; NotConnected is
 * 0 and the default.
 */
namespace Meldanix.Core.AdvancedAdmin.Common.Enumerations
{
    public enum ConnectionState
    {
        NotConnected,
        ConnectedDirect,
        ConnectedViaAppServer
    }
}
