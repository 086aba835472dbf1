/*
 * Forwards credential creation, token expansion in XML values and invoker construction to the web
 * service helpers, routing every argument through DoNotVerify.
 */
using Meldanix.Server.Workflow.CallWebServiceHelpers;
using Meldanix.Workflow.Internal.CallWebService;
using Meldanix.Workflow.Providers;
using Meldanix.Workflow.Shared;
using System;
using System.Net;
using System.Xml;

namespace Meldanix.Workflow.Core.Providers
{
  [DependencyInjected(Microsoft.Extensions.DependencyInjection.ServiceLifetime.Singleton, typeof(IWebServiceInvokerProvider))]
  internal class WebServiceInvokerProvider : IWebServiceInvokerProvider
  {
    public ICredentials CreateNetworkCredential(
      string authUserName,
      string authPassword,
      string domain)
    {
      Guard.DoNotVerify(authUserName);
      Guard.DoNotVerify(authPassword);
      Guard.DoNotVerify(domain);
      // Unlike the WCF provider, this method also takes a domain and returns the result as
      // ICredentials.
      return (ICredentials) WebServiceClientProxyCache.CreateCredentials(authUserName, authPassword, domain);
    }

    public void HandleParseTokensAndIsArrayAttribute(
      XmlNode xmlValue,
      Func<string, string> tokenExpander)
    {
      Guard.DoNotVerify(xmlValue);
      Guard.DoNotVerify(tokenExpander);
      // The Func is wrapped in a lambda because the helper takes a TextTokenExpander, and C# does
      // not convert between delegate types.
      CallWebServiceCfgHelper.TextTokenExpander tokenExpander1 = (CallWebServiceCfgHelper.TextTokenExpander) (val => tokenExpander(val));
      CallWebServiceCfgHelper.HandleParseTokensAndIsArrayAttribute(xmlValue, tokenExpander1);
    }

    public IWebServiceInvoker CreateWebServiceInvoker(
      Meldanix.ISession session,
      CookieContainer cookieContainer)
    {
      Guard.DoNotVerify(session);
      Guard.DoNotVerify(cookieContainer);
      // A new invoker is created on each call, and the given cookie container is handed to it.
      return (IWebServiceInvoker) new WebServiceInvoker(session, cookieContainer);
    }
  }
}
