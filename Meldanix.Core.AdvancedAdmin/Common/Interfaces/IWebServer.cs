/*
 * A web server's URL and binding; the binding is nullable, so null means none was given, not
 * Remoting, which is 0.
 */
using Meldanix.Core.AdvancedAdmin.Common.Enumerations;

namespace Meldanix.Core.AdvancedAdmin.Common.Interfaces
{
    public interface IWebServer
    {
        string WebServerURL { get; }
        CommunicationsBinding? CommunicationsBinding { get; }
    }
}
