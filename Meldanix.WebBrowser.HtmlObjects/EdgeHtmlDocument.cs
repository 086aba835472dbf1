using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Web.Script.Serialization;

namespace Meldanix.WebBrowser.HtmlObjects
{
    /// <summary>
    /// Represents a HTML document in the WebBrowser.EdgeHtmlObjects
    /// </summary>
    public class EdgeHtmlDocument
    {
        private IScriptableWebBrowser Browser { get; }

        /// <summary>
        /// Initializes a new instance of the <see cref="EdgeHtmlDocument"/> class.
        /// </summary>
        /// <param name="hostingBrowser">The hosting browser.</param>
        public EdgeHtmlDocument(IScriptableWebBrowser hostingBrowser)
        {
            // The browser supplied here is shared with every element this document creates.
            Browser = hostingBrowser;

            // Concurrent dictionary, because completions after ConfigureAwait(false) can touch the
            // cache from thread-pool threads.
            Elements = new ConcurrentDictionary<String, EdgeHtmlElement>();
        }

        /// <summary>
        /// Cache of element wrappers keyed by DOM id. Entries are never removed, so one id always
        /// maps to the same wrapper object.
        /// </summary>
        internal IDictionary<String, EdgeHtmlElement> Elements { get; }

        /// <summary>
        /// Event that will be fired whenever a user scrolls the screen in the browser
        /// </summary>
        public ChromiumHtmlDocumentScrollEventHandler OnScroll;

        /// <param name="scrollLeft">The scroll left.</param>
        /// <param name="scrollTop">The scroll top.</param>
        public async Task SetScrollPositionAsync(int scrollLeft, int scrollTop)
        {
            // Every proxy call is skipped while the proxy script is not loaded. Query methods then
            // return null rather than an empty list.
            if (!Browser.AreHtmlProxiesLoaded) return;

            await Browser.ExecuteMethodAsync("EdgeHtmlObjectProxy.DocumentSetScrollPosition",
                scrollLeft, scrollTop).ConfigureAwait(continueOnCapturedContext: false);
        }

        /// <summary>
        /// Get the element by its document index.
        /// </summary>
        /// <param name="id">The ID of the element.</param>
        /// <returns>The EdgeHtmlElement with the given ID found in the document; null if it does not exist</returns>
        public async Task<EdgeHtmlElement> GetElementByIdAsync(String id)
        {
            if (!Browser.AreHtmlProxiesLoaded) return null;

            EdgeHtmlElement element = null;
            var elementExists = await Browser.ExecuteMethodAsync(
                "EdgeHtmlObjectProxy.DocumentGetElementExists", id);

            // A null result from the proxy is treated the same as "does not exist".
            if (elementExists != null && Convert.ToBoolean(elementExists))
            {
                element = GetHtmlElement(id);
            }

            return element;
        }

        /// <summary>
        /// Gets the elements by tag name.
        /// </summary>
        /// <param name="tagName">Name of the tag.</param>
        public async Task<IReadOnlyList<EdgeHtmlElement>> GetElementsByTagNameAsync(String tagName)
        {
            if (!Browser.AreHtmlProxiesLoaded) return null;

            var elementsString = await Browser.ExecuteMethodAsync(
                "EdgeHtmlObjectProxy.DocumentGetElementsByTagName", tagName).ConfigureAwait(continueOnCapturedContext: false);

            // A null script result gives an empty list, while unloaded proxies give null.
            if (elementsString == null) return new List<EdgeHtmlElement>();

            var serializer = new JavaScriptSerializer();
            // The proxy returns a JSON array of element ids as a string, for example ["a","b"].
            var elementIds = serializer.Deserialize<string[]>((String)elementsString);
            var toReturn = new List<EdgeHtmlElement>();
            foreach (var id in elementIds)
            {
                EdgeHtmlElement element = GetHtmlElement(id);
                toReturn.Add(element);
            }

            return toReturn;
        }

        /// <summary>
        /// Writes the line of HTML to the document.
        /// </summary>
        /// <param name="html">The HTML.</param>
        public async Task WriteLineAsync(String html)
        {
            if (!Browser.AreHtmlProxiesLoaded) return;

            await Browser.ExecuteMethodAsync("EdgeHtmlObjectProxy.DocumentWriteLine", html)
                .ConfigureAwait(continueOnCapturedContext: false);
        }

        /// <summary>
        /// Closes the output stream.
        /// </summary>
        public async Task CloseAsync()
        {
            if (!Browser.AreHtmlProxiesLoaded) return;

            await Browser.ExecuteMethodAsync("EdgeHtmlObjectProxy.DocumentClose")
                .ConfigureAwait(continueOnCapturedContext: false);
        }

        /// <summary>
        /// Gets the focused Element that is currently focused on in the document.
        /// </summary>
        /// <returns>The focused element.</returns>
        public async Task<EdgeHtmlElement> GetFocusedElementAsync()
        {
            if (!Browser.AreHtmlProxiesLoaded) return null;

            EdgeHtmlElement element = null;
            var serializer = new JavaScriptSerializer();
            var id = serializer.Deserialize<String>((String)await Browser.ExecuteMethodAsync(
                "EdgeHtmlObjectProxy.DocumentGetFocusedElementId").ConfigureAwait(continueOnCapturedContext: false));

            // The Deserialize result is already a String, so this test is false only when it is
            // null.
            if (id is String)
            {
                element = GetHtmlElement((String)id);
            }

            return element;
        }

        /// <summary>
        /// Returns an array of all the HTML elements in the document
        /// </summary>
        public async Task<IReadOnlyList<EdgeHtmlElement>> GetAllAsync()
        {
            if (!Browser.AreHtmlProxiesLoaded) return null;

            var result = await Browser.ExecuteMethodAsync("EdgeHtmlObjectProxy.DocumentAll")
                .ConfigureAwait(continueOnCapturedContext: false);

            var serializer = new JavaScriptSerializer();
            // Unlike GetElementsByTagNameAsync, there is no null check here, so a null script
            // result is passed straight to Deserialize.
            var ids = serializer.Deserialize<String[]>((String)result);
            var toReturn = new List<EdgeHtmlElement>();
            foreach (var id in ids)
            {
                EdgeHtmlElement element = GetHtmlElement((String)id);
                toReturn.Add(element);
            }

            return toReturn.AsReadOnly();
        }

        /// <summary>
        /// Adds an event handler to be called when any part of the document is scrolled.
        /// </summary>
        /// <param name="handler">Handler.</param>
        public async Task AddOnScrollEventHandlerAsync(ChromiumHtmlDocumentScrollEventHandler handler)
        {
            if (!Browser.AreHtmlProxiesLoaded) return;

            // The .NET handler is added before the page listener is registered. If the proxies are
            // not loaded, neither step happens.
            OnScroll += handler;
            await SetHtmlDocumentOnScrollHandlerAsync()
                .ConfigureAwait(continueOnCapturedContext: false);
        }

        private async Task SetHtmlDocumentOnScrollHandlerAsync()
        {
            if (!Browser.AreHtmlProxiesLoaded) return;

            await Browser.ExecuteMethodAsync("EdgeHtmlObjectProxy.DocumentSetOnScroll")
                .ConfigureAwait(continueOnCapturedContext: false);
        }

        /// <summary>
        /// Removes the on scroll event handler.
        /// </summary>
        /// <param name="handler">Handler.</param>
        public async Task RemoveOnScrollEventHandlerAsync(ChromiumHtmlDocumentScrollEventHandler handler)
        {
            if (!Browser.AreHtmlProxiesLoaded) return;

            // Removes the page listener only once no .NET handlers are still subscribed to
            // OnScroll.
            OnScroll -= handler;
            if (OnScroll != null) return;
            await RemoveHtmlDocumentOnScrollHandlerAsync()
                .ConfigureAwait(continueOnCapturedContext: false);
        }

        private async Task RemoveHtmlDocumentOnScrollHandlerAsync()
        {
            if (!Browser.AreHtmlProxiesLoaded) return;

            await Browser.ExecuteMethodAsync("EdgeHtmlObjectProxy.DocumentRemoveOnScroll")
                .ConfigureAwait(continueOnCapturedContext: false);
        }

        /// <summary>
        /// Get-or-create, so repeated lookups return the same wrapper and keep its OnClick
        /// subscribers. The check and the insert are separate steps, so two racing callers may
        /// briefly build two wrappers for the same id.
        /// </summary>
        public EdgeHtmlElement GetHtmlElement(string id)
        {
            EdgeHtmlElement element;
            if (!Elements.TryGetValue(id, out element))
            {
                element = new EdgeHtmlElement(this, id, Browser);
                Elements[id] = element;
            }
            return element;
        }
    }
}
