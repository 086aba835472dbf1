using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Web.Script.Serialization;

namespace Meldanix.WebBrowser.HtmlObjects
{
    /// <summary>
    /// Represents an object in the HTML DOM of the WebBrowser.EdgeHtmlObjects.
    /// </summary>
    public class EdgeHtmlElement
    {
        private IScriptableWebBrowser Browser { get; }

        /// <summary>
        /// Elements are created only through EdgeHtmlDocument.GetHtmlElement, which keeps one
        /// wrapper per id.
        /// </summary>
        internal EdgeHtmlElement(EdgeHtmlDocument document, String elementId, IScriptableWebBrowser hostingBrowser)
        {
            Document = document;
            Browser = hostingBrowser;
            ID = elementId;
        }

        /// <summary>
        /// Gets the document that owns the element.
        /// </summary>
        public EdgeHtmlDocument Document { get; private set; }

        /// <summary>
        /// Event called when the element is clicked.
        /// </summary>
        public EdgeHtmlElementEventHandler OnClick;

        /// <summary>
        /// Gets the DOM ID of the element.
        /// </summary>
        public String ID { get; }

        /// <summary>
        /// Gets the value of the specified HTML attribute.
        /// </summary>
        /// <param name="attributeName">Name of the attribute.</param>
        public async Task<Object> GetAttributeAsync(String attributeName)
        {
            if (!Browser.AreHtmlProxiesLoaded) return null;

            var resultString = (String)await Browser.ExecuteMethodAsync(
                    "EdgeHtmlObjectProxy.ElementGetAttribute", ID, attributeName)
                    .ConfigureAwait(continueOnCapturedContext: false);

            // The literal string "null" from the script is mapped to C# null rather than being
            // deserialized.
            return resultString != null && resultString != "null" ? new JavaScriptSerializer().Deserialize<Object>(resultString) : null;
        }

        /// <summary>
        /// A value indicating whether the element is enabled.
        /// </summary>
        public async Task<bool> GetEnabledAsync()
        {
            if (!Browser.AreHtmlProxiesLoaded) return false;

            var serializer = new JavaScriptSerializer();
            var isDisabled = serializer.Deserialize<String>((String)await Browser.ExecuteMethodAsync(
                "EdgeHtmlObjectProxy.ElementGetDisabled", ID)
                .ConfigureAwait(continueOnCapturedContext: false));

            // The proxy reports the disabled state, so it is inverted here. A null result counts
            // as not enabled.
            return isDisabled != null && !Convert.ToBoolean(isDisabled);
        }

        public async Task SetEnabledAsync(bool value)
        {
            if (!Browser.AreHtmlProxiesLoaded) return;

            // Sends the disabled flag, which is the negation of value.
            await Browser.ExecuteMethodAsync("EdgeHtmlObjectProxy.ElementSetDisabled", ID, !value)
                .ConfigureAwait(continueOnCapturedContext: false);
        }

        /// <summary>
        /// Gets a collection of child objects of the element.
        /// </summary>
        public async Task<IReadOnlyCollection<EdgeHtmlElement>> GetChildrenAsync()
        {
            if (!Browser.AreHtmlProxiesLoaded) return null;

            var rejoined = await Browser.ExecuteMethodAsync(
                "EdgeHtmlObjectProxy.ElementGetChildren", ID)
                .ConfigureAwait(continueOnCapturedContext: false) as String;

            List<EdgeHtmlElement> elements = new List<EdgeHtmlElement>();
            // A null or empty script result gives an empty list, not null.
            if (!String.IsNullOrEmpty(rejoined))
            {
                var serializer = new JavaScriptSerializer();
                var ids = serializer.Deserialize<String[]>(rejoined);
                foreach (var id in ids)
                {
                    var childElement = GetHtmlElement(id);
                    elements.Add(childElement);
                }
            }
            return elements;
        }

        /// <summary>
        /// Gets a value indicating whether a DropDown item has been selected
        /// </summary>
        /// <value>
        /// <c>true</c> if [is selected]; otherwise, <c>false</c>.
        /// </value>
        public async Task<bool> GetSelectedAsync()
        {
            if (!Browser.AreHtmlProxiesLoaded) return false;

            var serializer = new JavaScriptSerializer();
            var isSelected = serializer.Deserialize<String>(
                (String)await Browser.ExecuteMethodAsync(
                "EdgeHtmlObjectProxy.ElementGetSelected", ID)
                .ConfigureAwait(continueOnCapturedContext: false));

            return isSelected != null && Convert.ToBoolean(isSelected);
        }

        /// <summary>
        /// Sets a value indicating whether a DropDown item has been selected.
        /// </summary>
        /// <value><c>true</c> if [selected]; otherwise, <c>false</c>.</value>
        public async Task SetSelectedAsync(bool isSelected)
        {
            if (!Browser.AreHtmlProxiesLoaded) return;

            await Browser.ExecuteMethodAsync("EdgeHtmlObjectProxy.ElementSetSelected", ID, isSelected)
                .ConfigureAwait(continueOnCapturedContext: false);
        }

        /// <summary>
        /// Retrieves a HTMLCollection of elements based on the provided tag name.
        /// </summary>
        /// <param name="tagName">Name of the tag.</param>
        public async Task<IReadOnlyList<EdgeHtmlElement>> GetElementsByTagNameAsync(String tagName)
        {
            if (!Browser.AreHtmlProxiesLoaded) return null;

            var elementsString = await Browser.ExecuteMethodAsync(
                "EdgeHtmlObjectProxy.ElementGetElementsByTagName", ID, tagName)
                .ConfigureAwait(continueOnCapturedContext: false);

            if (elementsString == null) return new List<EdgeHtmlElement>();

            var serializer = new JavaScriptSerializer();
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
        /// Resets the form's data to its default values.
        /// </summary>
        public async Task ResetAsync()
        {
            if (!Browser.AreHtmlProxiesLoaded) return;

            // This await has no ConfigureAwait(false), so the check resumes on the captured
            // context.
            var tag = await GetTagNameAsync();
            // Relies on the proxy returning the tag name in uppercase, for example "FORM".
            if (tag != "FORM")
                throw new System.InvalidOperationException($"{tag} is not a form and cannot be reset");

            await Browser.ExecuteMethodAsync("EdgeHtmlObjectProxy.ElementReset", ID)
                .ConfigureAwait(continueOnCapturedContext: false);
        }

        /// <summary>
        /// Returns the tag name of the element.  It will always be uppercase.
        /// </summary>
        public async Task<String> GetTagNameAsync()
        {
            if (!Browser.AreHtmlProxiesLoaded) return null;

            var serializer = new JavaScriptSerializer();
            return serializer.Deserialize<String>((String)await Browser.ExecuteMethodAsync(
                "EdgeHtmlObjectProxy.ElementTagName", ID)
                .ConfigureAwait(continueOnCapturedContext: false));
        }

        /// <summary>
        /// Returns the name of the html element.
        /// </summary>
        /// <returns></returns>
        public async Task<String> GetNameAsync()
        {
            if (!Browser.AreHtmlProxiesLoaded) return string.Empty;

            // This call does not use ConfigureAwait(false), unlike most others in this class.
            var resultString = (String)await Browser.ExecuteMethodAsync(
                    "EdgeHtmlObjectProxy.ElementName", ID);

            // A null result or the literal "null" gives an empty string, matching the
            // unloaded-proxy result.
            return resultString != null && resultString != "null" ? new JavaScriptSerializer().Deserialize<String>(resultString) : string.Empty;
        }

        /// <summary>
        /// Gets the type of the element, if the object has a type. In cases where there is not 
        /// a specific type, an empty string ("") is returned. Example, buttons generally have a 
        /// type of "button"; submit inputs will return "submit" as the type; any common text input
        /// will return "text" as its type
        /// </summary>
        public async Task<String> GetTypeAsync()
        {
            if (!Browser.AreHtmlProxiesLoaded) return null;

            var serializer = new JavaScriptSerializer();
            return serializer.Deserialize<String>((String)await Browser.ExecuteMethodAsync(
                "EdgeHtmlObjectProxy.ElementType", ID)
                .ConfigureAwait(continueOnCapturedContext: false));
        }

        /// <summary>
        /// Gets the submitted of the value.
        /// </summary>
        public async Task<String> GetValueAsync()
        {
            if (!Browser.AreHtmlProxiesLoaded) return null;

            var serializer = new JavaScriptSerializer();
            return serializer.Deserialize<String>((String)await Browser.ExecuteMethodAsync(
                "EdgeHtmlObjectProxy.ElementValue", ID)
                .ConfigureAwait(continueOnCapturedContext: false));
        }

        /// <summary>
        /// Sets the value of the element.
        /// </summary>
        public async Task SetValueAsync(String value)
        {
            if (!Browser.AreHtmlProxiesLoaded) return;

            await Browser.ExecuteMethodAsync("EdgeHtmlObjectProxy.ElementSetValue", ID, value)
                .ConfigureAwait(continueOnCapturedContext: false);
        }

        /// <summary>
        /// Gets a value indicating whether the element is checked or not.
        /// </summary>
        public async Task<bool> GetCheckedAsync()
        {
            if (!Browser.AreHtmlProxiesLoaded) return false;

            var serializer = new JavaScriptSerializer();
            // Convert.ToBoolean(null) returns false, so a missing value reads as unchecked.
            return Convert.ToBoolean(serializer.Deserialize<String>(
                (String)await Browser.ExecuteMethodAsync(
                "EdgeHtmlObjectProxy.ElementChecked", ID)
                .ConfigureAwait(continueOnCapturedContext: false)));
        }

        /// <summary>
        /// Sets a value indicating whether the element is checked or not.
        /// </summary>
        public async Task SetCheckedAsync(bool value)
        {
            if (!Browser.AreHtmlProxiesLoaded) return;

            await Browser.ExecuteMethodAsync("EdgeHtmlObjectProxy.ElementSetChecked", ID, value)
                .ConfigureAwait(continueOnCapturedContext: false);
        }

        /// <summary>
        /// Submits a form to the server for processing.
        /// </summary>
        public async Task SubmitAsync()
        {
            if (!Browser.AreHtmlProxiesLoaded) return;

            await Browser.ExecuteMethodAsync("EdgeHtmlObjectProxy.ElementSubmit", ID)
                .ConfigureAwait(continueOnCapturedContext: false);
        }

        /// <summary>
        /// Gets the Text from the element.
        /// </summary>
        public async Task<String> GetTextAsync()
        {
            if (!Browser.AreHtmlProxiesLoaded) return null;

            var serializer = new JavaScriptSerializer();
            return serializer.Deserialize<String>((String)await Browser.ExecuteMethodAsync(
                "EdgeHtmlObjectProxy.ElementText", ID)
                .ConfigureAwait(continueOnCapturedContext: false));
        }

        /// <summary>
        /// Gets the text from within the element. Will return null when no 
        /// value is present.
        /// </summary>
        public async Task<String> GetInnerTextAsync()
        {
            if (!Browser.AreHtmlProxiesLoaded) return null;

            var serializer = new JavaScriptSerializer();
            var text = serializer.Deserialize<String>((String)await Browser.ExecuteMethodAsync(
                "EdgeHtmlObjectProxy.ElementInnerText", ID)
                .ConfigureAwait(continueOnCapturedContext: false));
            // An empty string from the page is reported as null, as the summary states.
            return text == string.Empty ? null : text;
        }

        /// <summary>
        /// Sets the index of the selected.
        /// </summary>
        /// <param name="selectedIndex">Index of the selected.</param>
        public async Task SetSelectedIndexAsync(Int32 selectedIndex)
        {
            if (!Browser.AreHtmlProxiesLoaded) return;

            await Browser.ExecuteMethodAsync("EdgeHtmlObjectProxy.ElementSetSelectedIndex",
                ID, selectedIndex)
                .ConfigureAwait(continueOnCapturedContext: false);
        }

        /// <summary>
        /// Gets Retrieves the index of the currently selected item from a dropdown list. If nothing is selected, zero is returned.
        /// </summary>
        public async Task<Int32> GetSelectedIndexAsync()
        {
            if (!Browser.AreHtmlProxiesLoaded) return 0;

            var serializer = new JavaScriptSerializer();
            // Convert.ToInt32(null) returns 0, so a missing index reads as zero.
            return Convert.ToInt32(serializer.Deserialize<String>((String)await Browser.ExecuteMethodAsync(
                "EdgeHtmlObjectProxy.ElementSelectedIndex", ID)
                .ConfigureAwait(continueOnCapturedContext: false)));
        }

        /// <summary>
        /// Simulates a click on a button.
        /// </summary>
        public async Task Click()
        {
            if (!Browser.AreHtmlProxiesLoaded) return;

            await Browser.ExecuteMethodAsync("EdgeHtmlObjectProxy.ElementClick", ID)
                .ConfigureAwait(continueOnCapturedContext: false);
        }

        /// <summary>
        /// Adds an event handler that will be called when the object was clicked.
        /// </summary>
        /// <param name="handler">Handler.</param>
        public async Task AddOnClickEventHandlerAsync(EdgeHtmlElementEventHandler handler,
            Boolean preventDefault, Boolean bubbleEvent)
        {
            if (!Browser.AreHtmlProxiesLoaded) return;

            // The handler is added locally before the page listener is set up. preventDefault and
            // bubbleEvent are passed through to the proxy.
            OnClick += handler;
            await SetHtmlElementOnClickHandlerAsync(preventDefault, bubbleEvent);
        }

        /// <summary>
        /// Removes the on click event handler.
        /// </summary>
        /// <param name="handler">Handler.</param>
        public async Task RemoveOnClickEventHandlerAsync(EdgeHtmlElementEventHandler handler)
        {
            if (!Browser.AreHtmlProxiesLoaded) return;

            // The page listener is removed only when no handlers remain on OnClick.
            OnClick -= handler;
            if (OnClick == null)
                await RemoveHtmlElementOnClickHandlerAsync();
        }

        /// <summary>
        /// Sets the CSS style of the element. It must be given as a string, including desired key/values that you would
        /// like formatted in CSS.
        /// </summary>
        public async Task SetStyleAsync(string cssStyle)
        {
            if (!Browser.AreHtmlProxiesLoaded) return;

            // Run in fire-and-forget style, to prevent the object from falling out of scope
            // while the async operation is still running --
            // This overcomes a known edge case error that can occur.
            Browser.ExecuteMethodAsync("EdgeHtmlObjectProxy.ElementSetStyle", ID, cssStyle)
                .ConfigureAwait(continueOnCapturedContext: false);
        }

        /// <summary>
        /// Gets the CSS style of the element.
        /// Returns an empty string by default.
        /// </summary>
        public async Task<String> GetStyleAsync()
        {
            if (!Browser.AreHtmlProxiesLoaded) return "";

            // A non-string script result becomes null through the "as" cast.
            return await Browser.ExecuteMethodAsync("EdgeHtmlObjectProxy.ElementGetStyle", ID)
                .ConfigureAwait(continueOnCapturedContext: false) as string;
        }

        /// <summary>
        /// Sets the focus on the element.
        /// </summary>
        public async Task FocusAsync()
        {
            if (!Browser.AreHtmlProxiesLoaded) return;

            // Run in fire-and-forget style, to prevent the object from falling out of scope
            // while the async operation is still running --
            // This overcomes a known edge case error that can occur.
            Browser.ExecuteMethodAsync("EdgeHtmlObjectProxy.ElementFocus", ID)
                .ConfigureAwait(continueOnCapturedContext: false);
        }

        private async Task SetHtmlElementOnClickHandlerAsync(Boolean preventDefault, Boolean bubbleEvent)
        {
            if (!Browser.AreHtmlProxiesLoaded) return;

            await Browser.ExecuteMethodAsync("EdgeHtmlObjectProxy.ElementSetOnClick",
                ID, preventDefault, bubbleEvent);
        }

        private async Task RemoveHtmlElementOnClickHandlerAsync()
        {
            if (!Browser.AreHtmlProxiesLoaded) return;

            await Browser.ExecuteMethodAsync("EdgeHtmlObjectProxy.ElementRemoveOnClick", ID);
        }
        /// <summary>
        /// Delegates to the owning document so children share the same per-id cache.
        /// </summary>
        private EdgeHtmlElement GetHtmlElement(string id)
        {
            return Document.GetHtmlElement(id);
        }
    }
}
