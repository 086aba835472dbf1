using System;
using System.Net;
using Meldanix.Workflow.Services;
using System.Reflection;
using System.Web.Services.Configuration;

namespace Meldanix.Workflow.Internal.CallWebService
{
    public interface IWebServiceClientProxyCache
    {
        /// <summary>
        /// Get the proxy assembly from WSDL location
        /// </summary>
        /// <param name="session">Session information</param>
        /// <param name="protocol">Web services protocol</param>
        /// <param name="wsdlUri">Web service identifier URI object</param>
        /// <param name="proxyServer">Proxy server</param>
        /// <param name="proxyCredentials">Credentials for proxy server</param>
        /// <param name="credentials">Credentials for accessing the web service</param>
        /// <returns></returns>
        Assembly GetProxyAssembly(
            ISession session,
            WebServiceProtocols protocol,
            Uri wsdlUri,
            string proxyServer,
            ICredentials proxyCredentials,
            ICredentials credentials);

        /// <summary>
        /// Get the proxy assembly from wsdl content
        /// </summary>
        /// <param name="session">Session information</param>
        /// <param name="protocol">Web services protocol</param>
        /// <param name="wsdlContent">WSDL template</param>
        /// <returns></returns>
        Assembly GetProxyAssembly(
            ISession session,
            WebServiceProtocols protocol,
            string wsdlContent);
    }
}
