using System;
using Meldanix.WebBrowser.HtmlObjects;
using CefSharp;
using CefSharp.Internals;

namespace Meldanix.WebBrowser.Common
{
    /// <summary>Base class describing what a Meldanix web browser object can do.</summary>
    public abstract partial class WebBrowserBase<TChromiumWebBrowser> where TChromiumWebBrowser : IWebBrowserInternal, CefSharp.IWebBrowser, IDisposable
    {
        /// <summary>
        /// Protected, so only subclasses can create instances. It does no set-up of its own.
        /// </summary>
        protected WebBrowserBase()
        { 
        }
    }
}
