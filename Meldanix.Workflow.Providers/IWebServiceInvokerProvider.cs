/*
 * Supplies what a web service call needs: credentials with a domain, token expansion inside XML
 * values, and an invoker that uses a cookie container the caller passes in.
 */
using System;
using System.Net;
using System.Xml;

namespace Meldanix.Workflow.Providers {
    internal interface IWebServiceInvokerProvider {
        ICredentials CreateNetworkCredential(string authUserName, string authPassword, string domain);
        void HandleParseTokensAndIsArrayAttribute(XmlNode xmlValue, Func<string, string> tokenExpander);
        Internal.CallWebService.IWebServiceInvoker CreateWebServiceInvoker(ISession session, CookieContainer cookieContainer);
    }
}
