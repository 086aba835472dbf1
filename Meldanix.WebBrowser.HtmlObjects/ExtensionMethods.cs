/*
 * Adds a helper that runs script inside an immediately invoked function, and maps the wrapper
 * margin type to CefSharp's PDF margin type through an attribute on each enum member.
 */
using System;
using System.Threading.Tasks;

namespace Meldanix.WebBrowser.HtmlObjects
{
    public static class ExtensionMethods
    {
        public static Task<Object> RunScriptWrappedInFunctionAsync(this IScriptableWebBrowser browser, string proxyText, TimeSpan? timeSpan = null)
        {
            // The wrapping function keeps the script's variables out of the page's global scope.
            return browser.RunScriptAsync("(function () {" + proxyText + "})();", timeSpan);
        }

        /// <summary>
        /// The CefSharp margin type that the member's MarginType attribute names.
        /// </summary>
        public static CefSharp.CefPdfPrintMarginType GetCefMarginTypeFromWrapper(Common.MarginType marginType)
        {
            var field = typeof(Common.MarginType).GetField(marginType.ToString());
            return ((Common.MarginTypeAttribute)Attribute.GetCustomAttribute(field, typeof(Common.MarginTypeAttribute))).CefMarginType;
        }
    }
}
