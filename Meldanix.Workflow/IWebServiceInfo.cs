using Meldanix.Data;
using System.Net;
using System.Reflection;
using System.Web.Services.Configuration;

namespace Meldanix.Workflow {
  /// <summary>
  /// Interface corresponding to WebServiceInfo represents a WFWebSericeInfo object.
  /// </summary>
  public interface IWebServiceInfo : ICoreObjectIndexed {
    /// <summary>
    /// The URL to access the WSDL file for this WebService
    /// </summary>
    string WsdlLocation { get; }

    /// <summary>
    /// Retrieves the Assembly for the webservice, accounting for Proxy connectivity
    /// and multiple URLs.
    /// </summary>
    /// <param name="session">The Session.</param>
    /// <param name="protocol">The protocol to use, such as SOAP or HTTP.</param>
    /// <param name="proxyServer">The proxy server URL</param>
    /// <param name="proxyCredentials">The network credentials required to connect to the proxy server.</param>
    /// <param name="credentials">The credentials to utilize for the web service, if the webservice requires authentication.</param>
    /// <returns>The <see cref="Assembly" /> of the service.</returns>
    Assembly GetProxyAssembly(ISession session, WebServiceProtocols protocol, string proxyServer, ICredentials proxyCredentials, ICredentials credentials);
  }
}
