using System;
using System.Threading.Tasks;

namespace Meldanix.WebBrowser.HtmlObjects
{
    /// <summary>
    /// Base class for browsers that tracks whether the proxies are loaded and routes script
    /// callbacks to the public actions.
    /// </summary>
    public abstract class ScriptableWebBrowserBase : IScriptableWebBrowser
    {
        private HtmlElementScriptObject _htmlElementScriptObject;
        private HtmlDocumentScriptObject _htmlDocumentScriptObject;

        public bool HandleHtmlObjectProxyOnLoad { get; set; }

        public virtual bool AreHtmlProxiesLoaded { get; private set; }

        public Action<string> HtmlElementClicked { get; set; }

        public Action<int, int> HtmlDocumentScrolled { get; set; }

        public abstract Task<object> ExecuteMethodAsync(string method, params object[] methodParams);

        public abstract Task<object> RunScriptAsync(string script, TimeSpan? timeout = null);


        public abstract Task<string> RegisterAndBindScriptObjectAsync(object objectToBind, bool isAsync = true);

        public abstract void UnregisterScriptObject(object scriptObject);

        public abstract void UnregisterAllScriptObjects();

        public abstract bool IsScriptObjectBound(object scriptObject, out string scriptObjectName);

        /// <summary>
        /// The proxies are loaded only when HandleHtmlObjectProxyOnLoad is set. New script objects
        /// are created on every load.
        /// </summary>
        protected virtual async Task LoadJavaScriptProxiesAsync(string url)
        {
            if (HandleHtmlObjectProxyOnLoad) // By default, the html proxy is loaded before the page has loaded, because it needs to be registered on each html page load. Apps that need a different behavior can disregard this option
            {
                _htmlDocumentScriptObject = new HtmlDocumentScriptObject(OnHtmlDocumentScrolled);
                _htmlElementScriptObject  = new HtmlElementScriptObject(OnHtmlElementClicked);

                // Do not inject proxies if main browser window is "about:blank". Javascript evaluation fails if the browser does not
                // have a valid url specified (I think this check is merely paranoia because I did not observe this in testing myself).
                if (!String.IsNullOrEmpty(url) && url != "about:blank")
                {
                    await HtmlObjectProxyLoader.InjectScriptObjectAndLoadHtmlObjectProxyAsync(this, _htmlDocumentScriptObject, _htmlElementScriptObject).ConfigureAwait(false);
                    // Set only after injection completes, so a failed injection leaves the proxies
                    // marked as not loaded.
                    AreHtmlProxiesLoaded = true;
                }
            }
        }

        private void OnHtmlElementClicked(string id)
        {
            HtmlElementClicked?.Invoke(id);
        }

        private void OnHtmlDocumentScrolled(int scrollLeft, int scrollTop)
        {
            HtmlDocumentScrolled?.Invoke(scrollLeft, scrollTop);
        }

        protected virtual async Task UnloadJavaScriptProxiesAsync(string url)
        {
            // This only clears the flag. The bound script objects stay registered.
            AreHtmlProxiesLoaded = false;
        }
    }
}
