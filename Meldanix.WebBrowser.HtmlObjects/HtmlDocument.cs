using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Web.Script.Serialization;

namespace Meldanix.WebBrowser.HtmlObjects
{
    /// <summary>
    /// Wraps the page document of one browser. Every call goes through the script proxy, and calls
    /// return defaults (0, null, nothing) while the proxies are not loaded.
    /// </summary>
    public class HtmlDocument
    {
        private IScriptableWebBrowser Browser;

        public ChromiumHtmlDocumentScrollEventHandler OnScroll;

        public HtmlDocument(IScriptableWebBrowser hostingBrowser)
        {
            Browser = hostingBrowser;
            // Concurrent because element lookups can run from async continuations on different
            // threads. Entries are never removed, so the cache grows with every id seen for the
            // life of the document.
            Elements = new ConcurrentDictionary<string, HtmlElement>();
        }

        internal IDictionary<string, HtmlElement> Elements { get; }



        /// <summary>
        /// Returns 0 when the proxies are not loaded, so a caller cannot tell "not loaded" apart
        /// from "scrolled to the top".
        /// </summary>
        public async Task<int> GetScrollTopAsync()
        {
            if (!Browser.AreHtmlProxiesLoaded)
            {
                return 0;
            }

            var response = await Browser.ExecuteMethodAsync("HtmlObjectProxy.DocumentGetScrollTop").ConfigureAwait(false);
            // The proxy may return null or any numeric type, so the value is converted rather than unboxed.
            return response == null ? 0 : Convert.ToInt32(response);
        }

        public async Task SetScrollTopAsync(int scrollTop)
        {
            if (!Browser.AreHtmlProxiesLoaded)
            {
                return;
            }

            await Browser.ExecuteMethodAsync("HtmlObjectProxy.DocumentSetScrollTop", scrollTop).ConfigureAwait(false);
        }

        public async Task<int> GetScrollLeftAsync()
        {
            if (!Browser.AreHtmlProxiesLoaded)
            {
                return 0;
            }

            var response = await Browser.ExecuteMethodAsync("HtmlObjectProxy.DocumentGetScrollLeft").ConfigureAwait(false);
            return response == null ? 0 : Convert.ToInt32(response);
        }

        public async Task SetScrollLeftAsync(int scrollLeft)
        {
            if (!Browser.AreHtmlProxiesLoaded)
            {
                return;
            }

            await Browser.ExecuteMethodAsync("HtmlObjectProxy.DocumentSetScrollLeft", scrollLeft).ConfigureAwait(false);
        }

        public async Task SetScrollPositionAsync(int scrollLeft, int scrollTop)
        {
            if (!Browser.AreHtmlProxiesLoaded)
            {
                return;
            }

            await Browser.ExecuteMethodAsync("HtmlObjectProxy.DocumentSetScrollPosition", scrollLeft, scrollTop).ConfigureAwait(false);
        }

        /// <summary>
        /// Gets the HTML element with the provided id for the document.
        /// </summary>
        /// <param name="id">The ID of the HTML element.</param>
        /// <returns>The <see cref="HtmlElement"/> that has a matching ID.</returns>
        public async Task<HtmlElement> GetElementByIdAsync(string id)
        {
            if (!Browser.AreHtmlProxiesLoaded)
            {
                return null;
            }

            // Stays null when the proxy reports that the id does not exist, so a missing element
            // gives null rather than a wrapper.
            HtmlElement element = null;

            var response = await Browser.ExecuteMethodAsync("HtmlObjectProxy.DocumentGetElementExists", id).ConfigureAwait(false);
            if (response != null && (bool)response)
            {
                // This returns the cached wrapper for the id, so repeated lookups of one id give
                // the same instance.
                element = GetHtmlElement(id);
            }

            return element;
        }

        /// <summary>
        /// Gets the HTML element from the provided point.
        /// </summary>
        /// <param name="x">The x position.</param>
        /// <param name="y">The y position.</param>
        /// <returns>The <see cref="HtmlElement"/> that is at the supplied x and y point.</returns>
        public async Task<HtmlElement> GetElementFromPointAsync(int x, int y)
        {
            if (!Browser.AreHtmlProxiesLoaded)
            {
                return null;
            }

            HtmlElement element = null;

            var response = await Browser.ExecuteMethodAsync("HtmlObjectProxy.DocumentGetElementIDFromPoint", x, y).ConfigureAwait(false);
            // Any non-string response, including null, means no element was at the point.
            if (response is string)
            {
                element = GetHtmlElement((string)response);
            }

            return element;
        }

        /// <summary>
        /// Gets a collection of HtmlElement objects that have the specified HTML tag name.
        /// </summary>
        /// <param name="tagName">The name of the tag to match on.</param>
        /// <returns>A collection of HtmlElements.</returns>
        public async Task<IReadOnlyList<HtmlElement>> GetElementsByTagNameAsync(string tagName)
        {
            // Returns null when the proxies are not loaded, but an empty list when the proxy
            // returns nothing. Callers must handle both.
            if (!Browser.AreHtmlProxiesLoaded)
            {
                return null;
            }

            var response = await Browser.ExecuteMethodAsync("HtmlObjectProxy.DocumentGetElementsByTagName", tagName).ConfigureAwait(false);

            if (response == null)
            {
                return new List<HtmlElement>();
            }

            // The proxy returns the ids as a JSON array string, for example "[\"a\",\"b\"]" yields
            // two elements.
            string[] elementsIDs = new JavaScriptSerializer().Deserialize<string[]>((string)response);

            List<HtmlElement> elements = new List<HtmlElement>();

            foreach (string elementId in elementsIDs)
            {
                var element = GetHtmlElement(elementId);
                elements.Add(element);
            }

            return elements;
        }

        public async Task WriteLineAsync(string html)
        {
            if (!Browser.AreHtmlProxiesLoaded)
            {
                return;
            }

            await Browser.ExecuteMethodAsync("HtmlObjectProxy.DocumentWriteLine", html).ConfigureAwait(false);
        }

        public async Task CloseAsync()
        {
            if (!Browser.AreHtmlProxiesLoaded)
            {
                return;
            }

            await Browser.ExecuteMethodAsync("HtmlObjectProxy.DocumentClose").ConfigureAwait(false);
        }

        public async Task<HtmlElement> GetFocusedElementAsync()
        {
            if (!Browser.AreHtmlProxiesLoaded)
            {
                return null;
            }

            HtmlElement element = null;

            var response = await Browser.ExecuteMethodAsync("HtmlObjectProxy.DocumentGetFocusedElementId").ConfigureAwait(false);
            if (response is string)
            {
                element = GetHtmlElement((string)response);
            }

            return element;
        }

        /// <summary>
        /// Returns all the elements contained in the HtmlDocument
        /// </summary>
        /// <returns>Collection of HtmlElements</returns>
        public async Task<IReadOnlyList<HtmlElement>> GetAllAsync()
        {
            if (!Browser.AreHtmlProxiesLoaded)
            {
                return null;
            }

            var response = await Browser.ExecuteMethodAsync("HtmlObjectProxy.DocumentAll").ConfigureAwait(false);
            if (response == null)
            {
                return new List<HtmlElement>().AsReadOnly();
            }

            string[] htmlElementIds = new JavaScriptSerializer().Deserialize<string[]>((string)response);
            List<HtmlElement> htmlElements = new List<HtmlElement>();

            foreach (string elementId in htmlElementIds)
            {
                var element = GetHtmlElement(elementId);
                htmlElements.Add(element);
            }

            return htmlElements.AsReadOnly();
        }

        public async Task AddOnScrollEventHandlerAsync(ChromiumHtmlDocumentScrollEventHandler handler)
        {
            if (!Browser.AreHtmlProxiesLoaded)
            {
                return;
            }

            // The handler is added to the .NET delegate first, so it is already in place when the
            // script side starts raising scroll events.
            OnScroll += handler;
            // Always reset the Javascript side of things
            await SetHtmlDocumentOnScrollHandlerAsync().ConfigureAwait(false);
        }

        /// <summary>
        /// Resets the OnScroll event to call the event handlers.
        /// </summary>
        /// <remarks>
        /// A JS function is always added, and it calls 
        /// the JS function, which calls the C# event handler.
        /// </remarks>
        private async Task SetHtmlDocumentOnScrollHandlerAsync()
        {
            if (!Browser.AreHtmlProxiesLoaded)
            {
                return;
            }

            await Browser.ExecuteMethodAsync("HtmlObjectProxy.DocumentSetOnScroll").ConfigureAwait(false);
        }

        public async Task RemoveOnScrollEventHandlerAsync(ChromiumHtmlDocumentScrollEventHandler handler)
        {
            if (!Browser.AreHtmlProxiesLoaded)
            {
                return;
            }

            // The script-side scroll hook is removed only when no handlers remain on OnScroll.
            OnScroll -= handler;
            if (OnScroll == null)
            {
                await RemoveHtmlDocumentOnScrollHandlerAsync().ConfigureAwait(false);
            }
        }

        private async Task RemoveHtmlDocumentOnScrollHandlerAsync()
        {
            if (!Browser.AreHtmlProxiesLoaded)
            {
                return;
            }

            // Reset the Javascript function
            await Browser.ExecuteMethodAsync("HtmlObjectProxy.DocumentRemoveOnScroll").ConfigureAwait(false);
        }

        /// <summary>
        /// Returns the one shared wrapper per id. It is created lazily and does not check that the
        /// element exists in the page.
        /// </summary>
        public HtmlElement GetHtmlElement(string id)
        {
            // Check-then-set is not atomic. Two threads can each create a wrapper for one id, and
            // the last write wins.
            if (!Elements.TryGetValue(id, out HtmlElement element))
            {
                element = new HtmlElement(this, id, Browser);
                Elements[id] = element;
            }

            return element;
        }
    }
}
