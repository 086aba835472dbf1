/*
 * Picks how a client talks to a server; Remoting is 0, so it is the value of any field never set.
 */
namespace Meldanix.Core.AdvancedAdmin.Common.Enumerations
{
    public enum CommunicationsBinding
    {
        Remoting = 0,
        SOAP = 1
    }
}
