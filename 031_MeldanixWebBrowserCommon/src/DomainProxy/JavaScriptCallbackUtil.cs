using System;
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
        /// The callback's result; a failed call throws with the browser's message.
        /// </summary>
        public static async Task<object> ExecuteJavaScriptCallbackAsync(IJavascriptCallback callback, object[] parameters)
        {
            var response = await callback.ExecuteAsync(parameters).ConfigureAwait(false);
            if (!response.Success)
            {
                throw new Exception(response.Message);
            }

            return response.Result;
        }
    }
}
