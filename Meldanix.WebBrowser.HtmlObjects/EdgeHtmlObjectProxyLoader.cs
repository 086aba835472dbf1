/*
 * Returns, as an awaitable string, the text of a JavaScript resource embedded in this assembly,
 * looked up by its full manifest resource name.
 */
using System;
using System.Threading.Tasks;
using System.Reflection;

namespace Meldanix.WebBrowser.HtmlObjects
{
    public class EdgeHtmlObjectProxyLoader
    {
        private static String HtmlObjectProxyResourceName = "Meldanix.WebBrowser.HtmlObjects.Edge.EdgeHtmlObjectProxy.js";

        public static Task<String> GetHtmlObjectProxyJavascriptTextAsync()
        {
            return WebBrowserUtils.ReadTextFromEmbeddedResourceAsync(
                Assembly.GetExecutingAssembly(), HtmlObjectProxyResourceName);
        }
    }
}
