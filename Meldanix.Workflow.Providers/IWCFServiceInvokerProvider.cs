/*
 * Supplies what a WCF service call needs: network credentials, token expansion inside XML request
 * values, and an invoker built from an assembly's client type name and a service endpoint.
 */
using System;
using System.Net;
using System.Reflection;
using System.ServiceModel.Description;
using System.Xml;

namespace Meldanix.Workflow.Providers {
    internal interface IWCFServiceInvokerProvider {
        NetworkCredential CreateNetworkCredential(string authUserName, string authPassword);
        void HandleParseTokensAndIsArrayAttribute(XmlNode xmlValue, Func<string, string> tokenExpander);
        Internal.CallWCFService.IWCFServiceInvoker CreateWCFServiceInvoker(
            ISession session,
            Assembly assembly,
            string serviceClientTypeName,
            ServiceEndpoint endPoint);
    }
}
