/*
 * Thin wrapper that forwards credential creation, token expansion in XML values and invoker
 * construction to the WCF and web service helper classes. Every argument is routed through
 * DoNotVerify rather than checked.
 */
using Meldanix.Server.Workflow.CallWCFServiceHelpers;
using Meldanix.Server.Workflow.CallWebServiceHelpers;
using Meldanix.Workflow.Internal.CallWCFService;
using Meldanix.Workflow.Providers;
using Meldanix.Workflow.Shared;
using System;
using System.Net;
using System.Reflection;
using System.ServiceModel.Description;
using System.Xml;

namespace Meldanix.Workflow.Core.Providers
{
  [DependencyInjected(Microsoft.Extensions.DependencyInjection.ServiceLifetime.Singleton, typeof(IWCFServiceInvokerProvider))]
  internal class WCFServiceInvokerProvider : IWCFServiceInvokerProvider
  {
    public NetworkCredential CreateNetworkCredential(
      string authUserName,
      string authPassword)
    {
      Guard.DoNotVerify(authUserName);
      Guard.DoNotVerify(authPassword);
      return WCFServiceHelper.CreateNetworkCredential(authUserName, authPassword);
    }

    public void HandleParseTokensAndIsArrayAttribute(
      XmlNode xmlValue,
      Func<string, string> tokenExpander)
    {
      Guard.DoNotVerify(xmlValue);
      Guard.DoNotVerify(tokenExpander);
      // The caller's Func is wrapped in a lambda because C# does not convert one delegate type to
      // another, and the helper expects a TextTokenExpander.
      CallWebServiceCfgHelper.TextTokenExpander tokenExpander1 = (CallWebServiceCfgHelper.TextTokenExpander) (val => tokenExpander(val));
      CallWebServiceCfgHelper.HandleParseTokensAndIsArrayAttribute(xmlValue, tokenExpander1);
    }

    public IWCFServiceInvoker CreateWCFServiceInvoker(
      Meldanix.ISession session,
      Assembly assembly,
      string serviceClientTypeName,
      ServiceEndpoint endPoint)
    {
      Guard.DoNotVerify(session);
      Guard.DoNotVerify(assembly);
      Guard.DoNotVerify(serviceClientTypeName);
      Guard.DoNotVerify(endPoint);
      // Each call builds a new WCFServiceInvoker for the given assembly, client type name and
      // endpoint.
      return (IWCFServiceInvoker) new WCFServiceInvoker(session, assembly, serviceClientTypeName, endPoint);
    }
  }
}
