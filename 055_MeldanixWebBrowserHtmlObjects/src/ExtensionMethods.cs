using System;
using System.Threading.Tasks;

namespace Meldanix.WebBrowser.HtmlObjects
{
    public static class ExtensionMethods
    {
        /// <summary>
        /// Wrapping the proxy text in an immediately invoked function keeps its top-level
        /// declarations out of the page's global scope.
        /// </summary>
        public static Task<Object> RunScriptWrappedInFunctionAsync(this IScriptableWebBrowser browser, string proxyText, TimeSpan? timeSpan = null)
        {
            return browser.RunScriptAsync("(function () {" + proxyText + "})();", timeSpan);
        }
    }
}
