using System.Threading.Tasks;
using CefSharp;

namespace Meldanix.WebBrowser.Common.DomainProxy
{
    /// <summary>
    /// Runs JavaScript callbacks received from the browser.
    /// </summary>
    internal static class JavaScriptCallbackUtil
    {
        /// <summary>
        /// The callback's result; a failed call has none and gives null, as scripts do.
        /// </summary>
        public static async Task<object> ExecuteJavaScriptCallbackAsync(IJavascriptCallback callback, object[] parameters)
        {
            return (await callback.ExecuteAsync(parameters).ConfigureAwait(false)).Result;
        }
    }
}
