/*
 * Declares a WCF call driven by an XML method configuration; the timeout, credentials and custom
 * endpoint are invoker properties, not Invoke arguments.
 */
using System.Net;
using System.Xml;

namespace Meldanix.Workflow.Internal.CallWCFService
{
    internal interface IWCFServiceInvoker
    {
        long? RequestTimeOut { get; set; }
        NetworkCredential AuthenticationCredentials { get; set; }
        bool UseCustomEndPointAdress { get; set; }
        string CustomEndPointAddress { get; set; }

        InvokeResult Invoke(XmlDocument methodConfiguration);
    }
}
