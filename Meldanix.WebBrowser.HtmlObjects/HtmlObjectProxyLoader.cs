/*
 * Sets up the bridge between .NET and page script. Each script object that is not null is
 * registered with the browser and assigned to a window global. Then the HtmlObjectProxy.js text is
 * read from this assembly's embedded resources and run. The globals are set first, so they already
 * exist when the proxy script runs.
 */
using System.Reflection;
using System.Threading.Tasks;

namespace Meldanix.WebBrowser.HtmlObjects
{
    internal static class HtmlObjectProxyLoader
    {
        private static string HtmlObjectProxyResourceName = "Meldanix.WebBrowser.HtmlObjects.HtmlObjectProxy.js";

        private static Task<string> GetHtmlObjectProxyJavascriptTextAsync()
        {
            return WebBrowserUtils.ReadTextFromEmbeddedResourceAsync(Assembly.GetExecutingAssembly(), HtmlObjectProxyResourceName);
        }

        /// <summary>
        /// A null script object skips only its own binding and global; the proxy script is still
        /// loaded and run.
        /// </summary>
        internal static async Task InjectScriptObjectAndLoadHtmlObjectProxyAsync(
            IScriptableWebBrowser browser,
            HtmlDocumentScriptObject documentScriptObj,
            HtmlElementScriptObject elementScriptObj)
        {
            if (documentScriptObj != null)
            {
                // The registration returns the name the object was bound under, and that name is
                // spliced into script text so the window global refers to the bound object.
                string htmlDocumentScriptObjName = await browser.RegisterAndBindScriptObjectAsync(documentScriptObj, isAsync: true).ConfigureAwait(false);
                await browser.RunScriptWrappedInFunctionAsync("window.HtmlDocumentScriptObject = " + htmlDocumentScriptObjName + ";").ConfigureAwait(false);
            }

            if (elementScriptObj != null)
            {
                string htmlElementScriptObjName = await browser.RegisterAndBindScriptObjectAsync(elementScriptObj, isAsync: true).ConfigureAwait(false);
                await browser.RunScriptWrappedInFunctionAsync("window.HtmlElementScriptObject = " + htmlElementScriptObjName + ";").ConfigureAwait(false);
            }

            string jsProxyScript = await GetHtmlObjectProxyJavascriptTextAsync().ConfigureAwait(false);
            await browser.RunScriptWrappedInFunctionAsync(jsProxyScript).ConfigureAwait(false);
        }
    }
}
