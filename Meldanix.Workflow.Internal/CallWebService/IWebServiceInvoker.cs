/*
 * Declares a disposable invoker that calls a web service through a proxy assembly, driven by an
 * XML method configuration, returning XML.
 */
using System;
using System.Reflection;
using System.Web.Services;
using System.Xml;
using Meldanix.IO;
using Meldanix.Workflow.Services;

namespace Meldanix.Workflow.Internal.CallWebService
{
    internal interface IWebServiceInvoker : IDisposable
    {
        XmlDocument Invoke(Assembly assembly, XmlDocument methodConfiguration, string nameSpace = null);
    }
}
