using System;
using System.Collections.Generic;
using System.Drawing;
using System.Threading.Tasks;
using System.Web.Script.Serialization;

namespace Meldanix.WebBrowser.HtmlObjects
{
    /// <summary>
    /// A handle to a page element, identified only by its id string. The element is looked up by id
    /// on every call, so the handle can outlive the element.
    /// </summary>
    public class HtmlElement
    {
        private IScriptableWebBrowser Browser;

        public ChromiumHtmlElementEventHandler OnClick;

        internal HtmlElement(HtmlDocument document, string elementId, IScriptableWebBrowser hostingBrowser)
        {
            Document = document;
            Browser  = hostingBrowser;
            ID = elementId;
        }

        /// <summary>
        /// Returns the HtmlDocument that contains this HtmlElement.
        /// </summary>
        public HtmlDocument Document { get; private set; }

        /// <summary>
        /// Returns the id of this HtmlElement.
        /// </summary>
        public string ID { get; }

        /// <summary>
        /// Returns the raw size REGARDLESS of visibility.
        /// To check visibility, retrieve the Style of the element.
        /// </summary>
        /// <returns></returns>
        public async Task<Size> GetSizeAsync()
        {
            if (!Browser.AreHtmlProxiesLoaded)
            {
                return new Size();
            }

            var response  = await Browser.ExecuteMethodAsync("HtmlObjectProxy.ElementGetBoundingClientRectangle", ID).ConfigureAwait(false);
            // The proxy returns the bounding rectangle as a JSON object string. Only the width and
            // height keys are read.
            var dictonary = new JavaScriptSerializer().Deserialize<Dictionary<string, object>>((string)response);

            // Use Convert.ToInt32 here; otherwise will sometimes see "System.InvalidCastException: Specified cast is not valid."
            return new Size(Convert.ToInt32(dictonary["width"]), Convert.ToInt32(dictonary["height"]));
        }

        /// <summary>
        /// Gets the Y coordinate of the top edge of the current view.
        /// </summary>
        /// <returns>A top edge.</returns>
        public async Task<int> GetScrollTopAsync()
        {
            if (!Browser.AreHtmlProxiesLoaded)
            {
                return 0;
            }

            var response = await Browser.ExecuteMethodAsync("HtmlObjectProxy.ElementGetScrollTop", ID).ConfigureAwait(false);
            return Convert.ToInt32(response);
        }

        public async Task SetScrollTopAsync(int scrollTop)
        {
            if (!Browser.AreHtmlProxiesLoaded)
            {
                return;
            }

            await Browser.ExecuteMethodAsync("HtmlObjectProxy.ElementSetScrollTop", ID, scrollTop).ConfigureAwait(false);
        }

        /// <summary>
        /// Gets the X coordinate of the left edge of the current view.
        /// </summary>
        /// <returns>A left edge.</returns>
        public async Task<int> GetScrollLeftAsync()
        {
            if (!Browser.AreHtmlProxiesLoaded)
            {
                return 0;
            }

            var response = await Browser.ExecuteMethodAsync("HtmlObjectProxy.ElementGetScrollLeft", ID).ConfigureAwait(false);
            return Convert.ToInt32(response);
        }

        public async Task SetScrollLeftAsync(int scrollLeft)
        {
            if (!Browser.AreHtmlProxiesLoaded)
            {
                return;
            }

            await Browser.ExecuteMethodAsync("HtmlObjectProxy.ElementSetScrollLeft", ID, scrollLeft).ConfigureAwait(false);
        }

        /// <summary>
        /// Gets the attribute of an element based on attribute name given.
        /// </summary>
        /// <param name="attributeName">The attribute name (i.e. data-requestId).</param>
        /// <returns>The attribute value.</returns>
        public async Task<object> GetAttributeAsync(string attributeName)
        {
            if (!Browser.AreHtmlProxiesLoaded)
            {
                return null;
            }

            return await Browser.ExecuteMethodAsync("HtmlObjectProxy.ElementGetAttribute", ID, attributeName).ConfigureAwait(false);
        }

        public async Task<bool> GetEnabledAsync()
        {
            if (!Browser.AreHtmlProxiesLoaded)
            {
                return false;
            }

            var response = await Browser.ExecuteMethodAsync("HtmlObjectProxy.ElementGetDisabled", ID).ConfigureAwait(false);
            // The proxy reports "disabled", so the value is inverted. A null response counts as
            // not enabled.
            return (response != null && !(bool)response);
        }

        public async Task SetEnabledAsync(bool value)
        {
            if (!Browser.AreHtmlProxiesLoaded)
            {
                return;
            }

            // Inverted because the proxy sets the disabled flag, for example SetEnabledAsync(true)
            // sends false.
            await Browser.ExecuteMethodAsync("HtmlObjectProxy.ElementSetDisabled", ID, !value).ConfigureAwait(false);
        }

        public async Task<bool> HasClassAsync(string className)
        {
            if (!Browser.AreHtmlProxiesLoaded)
            {
                return false;
            }

            var response = await Browser.ExecuteMethodAsync("HtmlObjectProxy.ElementHasClass", ID, className).ConfigureAwait(false);
            return (response != null && (bool)response);
        }

        public async Task ToggleClassAsync(string className, bool state)
        {
            if (!Browser.AreHtmlProxiesLoaded)
            {
                return;
            }

            await Browser.ExecuteMethodAsync("HtmlObjectProxy.ElementToggleClass", ID, className, state).ConfigureAwait(false);
        }

        public async Task SetOuterHTMLAsync(string outerHTML)
        {
            if (!Browser.AreHtmlProxiesLoaded)
            {
                return;
            }

            await Browser.ExecuteMethodAsync("HtmlObjectProxy.ElementSetOuterHtml", ID, outerHTML).ConfigureAwait(false);
        }

        /// <summary>
        /// Returns the parent element of this HtmlElement
        /// </summary>
        public async Task<HtmlElement> GetParentElementAsync()
        {
            if (!Browser.AreHtmlProxiesLoaded)
            {
                return null;
            }

            // The "as string" conversion turns any non-string response into null, and null or
            // empty means the element has no parent.
            var response = await Browser.ExecuteMethodAsync("HtmlObjectProxy.ElementGetParentElement", ID).ConfigureAwait(false) as string;
            if (!String.IsNullOrEmpty(response))
            {
                return GetHtmlElement(response);
            }

            return null;
        }

        /// <summary>
        /// Returns the child ids of this HtmlElement.
        /// </summary>
        public async Task<IReadOnlyCollection<HtmlElement>> GetChildrenAsync()
        {
            if (!Browser.AreHtmlProxiesLoaded)
            {
                return null;
            }

            var response = await Browser.ExecuteMethodAsync("HtmlObjectProxy.ElementGetChildren", ID).ConfigureAwait(false) as string;
            List<HtmlElement> elements = new List<HtmlElement>();

            if (!String.IsNullOrEmpty(response))
            {
                string[] elementIds = new JavaScriptSerializer().Deserialize<string[]>(response);

                foreach (var elementId in elementIds)
                {
                    var childElement = GetHtmlElement(elementId);
                    elements.Add(childElement);
                }
            }

            return elements;
        }

        /// <summary>
        /// Returns the ids of the child elements with a specified class 
        /// </summary>
        public async Task<IReadOnlyList<HtmlElement>> GetElementsByClassAsync(string classFilter)
        {
            if (!Browser.AreHtmlProxiesLoaded)
            {
                return null;
            }

            var response = await Browser.ExecuteMethodAsync("HtmlObjectProxy.ElementGetElementsByClass", ID, classFilter).ConfigureAwait(false) as string;

            List<HtmlElement> elements = new List<HtmlElement>();

            if (!String.IsNullOrEmpty(response))
            {
                string[] elementIds = new JavaScriptSerializer().Deserialize<string[]>(response);
                foreach (var elementId in elementIds)
                {
                    var childElement = GetHtmlElement(elementId);
                    elements.Add(childElement);
                }
            }

            return elements;
        }

        public async Task<bool> GetSelectedAsync()
        {
            if (!Browser.AreHtmlProxiesLoaded)
            {
                return false;
            }

            var response = await Browser.ExecuteMethodAsync("HtmlObjectProxy.ElementGetSelected", ID).ConfigureAwait(false);
            return (response != null && (bool)response);
        }

        public async Task SetSelectedAsync(bool isSelected)
        {
            if (!Browser.AreHtmlProxiesLoaded)
            {
                return;
            }

            await Browser.ExecuteMethodAsync("HtmlObjectProxy.ElementSetSelected", ID, isSelected).ConfigureAwait(false);
        }

        /// <summary>
        /// Gets a collection of HtmlElement objects that are children of this html element and have the specified HTML tag name.
        /// </summary>
        /// <param name="tagName">The name of the tag to match on.</param>
        /// <returns>A collection of HtmlElements.</returns>
        public async Task<IReadOnlyList<HtmlElement>> GetElementsByTagNameAsync(string tagName)
        {
            if (!Browser.AreHtmlProxiesLoaded)
            {
                return null;
            }

            var response = await Browser.ExecuteMethodAsync("HtmlObjectProxy.ElementGetElementsByTagName", ID, tagName).ConfigureAwait(false);
            if (response == null)
            {
                return new List<HtmlElement>();
            }

            string[] elementsIDs = new JavaScriptSerializer().Deserialize<string[]>((string)response);
            List<HtmlElement> elements = new List<HtmlElement>();

            foreach (var elementId in elementsIDs)
            {
                var element = GetHtmlElement(elementId);
                elements.Add(element);
            }

            return elements;
        }

        /// <summary>
        /// Scrolls the element to the provided behavior and key positions.
        /// </summary>
        /// <param name="behavior">The scroll behavior.</param>
        /// <param name="block">The block key position; start when left out, as the browser's scrollIntoView takes it.</param>
        /// <param name="inline">The inline key position; nearest when left out, as the browser's scrollIntoView takes it.</param>
        public async Task ScrollToAsync(ScrollBehavior behavior, ScrollLogicalPosition block = ScrollLogicalPosition.start, ScrollLogicalPosition inline = ScrollLogicalPosition.nearest)
        {
            if (!Browser.AreHtmlProxiesLoaded)
            {
                return;
            }

            // The enum member names are sent as strings. Renaming a member changes what the script
            // receives.
            string behaviorString = Enum.GetName(typeof(ScrollBehavior), behavior);
            string blockString    = Enum.GetName(typeof(ScrollLogicalPosition), block);
            string inlineString   = Enum.GetName(typeof(ScrollLogicalPosition), inline);
            await Browser.ExecuteMethodAsync("HtmlObjectProxy.ElementScrollTo", ID, behaviorString, blockString, inlineString).ConfigureAwait(false);
        }

        public async Task ResetAsync()
        {
            if (!Browser.AreHtmlProxiesLoaded)
            {
                return;
            }

            // Only elements whose tag name is exactly "FORM" can be reset. The comparison is
            // case-sensitive.
            string tagName = await GetTagNameAsync().ConfigureAwait(false);
            if (tagName != "FORM")
            {
                // When the proxies are loaded, a non-form element throws instead of returning
                // silently.
                throw new InvalidOperationException($"{tagName} is not a form and cannot be reset");
            }

            await Browser.ExecuteMethodAsync("HtmlObjectProxy.ElementReset", ID).ConfigureAwait(false);
        }

        public async Task<string> GetTagNameAsync()
        {
            if (!Browser.AreHtmlProxiesLoaded)
            {
                return null;
            }

            return await Browser.ExecuteMethodAsync("HtmlObjectProxy.ElementTagName", ID).ConfigureAwait(false) as string;
        }

        public async Task<string> GetNameAsync()
        {
            if (!Browser.AreHtmlProxiesLoaded)
            {
                return null;
            }

            return await Browser.ExecuteMethodAsync("HtmlObjectProxy.ElementName", ID).ConfigureAwait(false) as string;
        }

        public async Task<string> GetTypeAsync()
        {
            if (!Browser.AreHtmlProxiesLoaded)
            {
                return null;
            }

            return await Browser.ExecuteMethodAsync("HtmlObjectProxy.ElementType", ID).ConfigureAwait(false) as string;
        }

        /// <summary>
        /// Gets the value of the html element
        /// </summary>
        /// <returns>The HTML element value</returns>
        public async Task<string> GetValueAsync()
        {
            if (!Browser.AreHtmlProxiesLoaded)
            {
                return null;
            }

            return await Browser.ExecuteMethodAsync("HtmlObjectProxy.ElementValue", ID).ConfigureAwait(false) as string;
        }

        public async Task SetValueAsync(string value)
        {
            if (!Browser.AreHtmlProxiesLoaded)
            {
                return;
            }

            await Browser.ExecuteMethodAsync("HtmlObjectProxy.ElementSetValue", ID, value).ConfigureAwait(false);
        }

        public async Task<bool> GetCheckedAsync()
        {
            if (!Browser.AreHtmlProxiesLoaded)
            {
                return false;
            }

            var result = await Browser.ExecuteMethodAsync("HtmlObjectProxy.ElementChecked", ID).ConfigureAwait(false);
            // Convert.ToBoolean treats a null response as false.
            return Convert.ToBoolean(result);
        }

        public async Task SetCheckedAsync(bool value)
        {
            if (!Browser.AreHtmlProxiesLoaded)
            {
                return;
            }

            await Browser.ExecuteMethodAsync("HtmlObjectProxy.ElementSetChecked", ID, value).ConfigureAwait(false);
        }

        public async Task SubmitAsync()
        {
            if (!Browser.AreHtmlProxiesLoaded)
            {
                return;
            }

            await Browser.ExecuteMethodAsync("HtmlObjectProxy.ElementSubmit", ID).ConfigureAwait(false);
        }

        /// <summary>
        /// Gets the text of the html element
        /// </summary>
        public async Task<string> GetTextAsync()
        {
            if (!Browser.AreHtmlProxiesLoaded)
            {
                return null;
            }

            return await Browser.ExecuteMethodAsync("HtmlObjectProxy.ElementText", ID).ConfigureAwait(false) as string;
        }

        /// <summary>
        /// Gets the text, regardless of visibility, that is inside of the element.
        /// </summary>
        /// <returns>Inner text of the element.</returns>
        public async Task<string> GetInnerTextAsync()
        {
            if (!Browser.AreHtmlProxiesLoaded)
            {
                return null;
            }

            string response = (string) await Browser.ExecuteMethodAsync("HtmlObjectProxy.ElementInnerText", ID).ConfigureAwait(false);
            // The script returns an empty string when there is no text. It is turned into null, so
            // callers only need to check for null.
            return response == String.Empty ? null : response; // Don't send empty text strings back. JS code sends an empty string if no text.
        }

        public async Task SetSelectedIndexAsync(int selectedIndex)
        {
            if (!Browser.AreHtmlProxiesLoaded)
            {
                return;
            }

            await Browser.ExecuteMethodAsync("HtmlObjectProxy.ElementSetSelectedIndex", ID, selectedIndex).ConfigureAwait(false);
        }

        /// <summary>
        /// Gets the selected index for elements that have one.
        /// </summary>
        public async Task<int> GetSelectedIndexAsync()
        {
            if (!Browser.AreHtmlProxiesLoaded)
            {
                return 0;
            }

            var result = await Browser.ExecuteMethodAsync("HtmlObjectProxy.ElementSelectedIndex", ID).ConfigureAwait(false);
            // Convert.ToInt32 turns a null response into 0, the same value as the first option.
            return Convert.ToInt32(result);
        }

        /// <summary>
        /// Clicks on the element object
        /// </summary>
        public async Task Click()
        {
            if (!Browser.AreHtmlProxiesLoaded)
            {
                return;
            }

            await Browser.ExecuteMethodAsync("HtmlObjectProxy.ElementClick", ID).ConfigureAwait(false);
        }

        public async Task AddOnClickEventHandlerAsync(ChromiumHtmlElementEventHandler handler, bool preventDefault, bool bubbleEvent)
        {
            if (!Browser.AreHtmlProxiesLoaded)
            {
                return;
            }

            OnClick += handler;
            // The script side is set up again on every add, using the latest preventDefault and
            // bubbleEvent values.
            await SetHtmlElementOnClickHandlerAsync(preventDefault, bubbleEvent).ConfigureAwait(false);
        }

        public async Task RemoveOnClickEventHandlerAsync(ChromiumHtmlElementEventHandler handler)
        {
            if (!Browser.AreHtmlProxiesLoaded)
            {
                return;
            }

            // The script click hook is removed only once no handlers remain attached to OnClick.
            OnClick -= handler;
            if (OnClick == null)
            {
                await RemoveHtmlElementOnClickHandlerAsync().ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Sets the style attribute of this HtmlElement.
        /// </summary>
        /// <param name="cssStyle">A css style completely supported by chromium. Can also use "display: none;" to hide the element</param>
        public async Task SetStyleAsync(string cssStyle)
        {
            if (!Browser.AreHtmlProxiesLoaded)
            {
                return;
            }

            Browser.ExecuteMethodAsync("HtmlObjectProxy.ElementSetStyle", ID, cssStyle).ConfigureAwait(false);
        }

        /// <summary>
        /// Returns the style attribute of this HtmlElement.
        /// </summary>
        public async Task<string> GetStyleAsync()
        {
            if (!Browser.AreHtmlProxiesLoaded)
            {
                // Returns an empty string when not loaded, but null when the proxy response is not
                // a string.
                return "";
            }

            return await Browser.ExecuteMethodAsync("HtmlObjectProxy.ElementGetStyle", ID).ConfigureAwait(false) as string;
        }

        /// <summary>
        /// Sets the focus to the HTML element in a window.
        /// </summary>
        /// <remarks>
        /// Note that focusing on a document is not the same as focusing on a browser (for instance setting focus to a textarea within the doc).
        /// If you need to focus in on the browser, not just the document, this will not do the trick for you. 
        /// However, you could put a window to front, then set the focus to the document to sorta kinda do it
        /// </remarks>
        public async Task FocusAsync()
        {
            if (!Browser.AreHtmlProxiesLoaded)
            {
                return;
            }

            Browser.ExecuteMethodAsync("HtmlObjectProxy.ElementFocus", ID).ConfigureAwait(false);
        }

        private async Task SetHtmlElementOnClickHandlerAsync(bool preventDefault, bool bubbleEvent)
        {
            if (!Browser.AreHtmlProxiesLoaded)
            {
                return;
            }

            await Browser.ExecuteMethodAsync("HtmlObjectProxy.ElementSetOnClick", ID, preventDefault, bubbleEvent).ConfigureAwait(false);
        }

        private async Task RemoveHtmlElementOnClickHandlerAsync()
        {
            if (!Browser.AreHtmlProxiesLoaded)
            {
                return;
            }

            await Browser.ExecuteMethodAsync("HtmlObjectProxy.ElementRemoveOnClick", ID).ConfigureAwait(false);
        }

        /// <summary>
        /// Goes through the owning document, so element wrappers are shared across the whole
        /// document cache.
        /// </summary>
        private HtmlElement GetHtmlElement(string id)
        {
            return Document.GetHtmlElement(id);
        }
    }
}
