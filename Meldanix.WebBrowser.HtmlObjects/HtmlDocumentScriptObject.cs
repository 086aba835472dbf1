using System;
using System.Runtime.InteropServices;

namespace Meldanix.WebBrowser.HtmlObjects
{
    /// <summary>
    /// Script object that is scoped to a single html document in a single frame.
    /// 
    /// This instance is registered and bound with the browser and assigned to window.HtmlDocumentScriptObject,
    /// so that 'HtmlObjectProxy.js' can report scroll events of the document back to .NET.
    /// </summary>
    [ClassInterface(ClassInterfaceType.AutoDual), ComVisible(true)]
    public class HtmlDocumentScriptObject
    {
        private Action<int, int> _onHtmlDocumentScrolled;

        /// <summary>
        /// The callback is stored as given. A null callback only fails later, when the page
        /// scrolls.
        /// </summary>
        public HtmlDocumentScriptObject(Action<int, int> onHtmlDocumentScrolled)
        {
            _onHtmlDocumentScrolled = onHtmlDocumentScrolled;
        }

        // Important: Method names are case sensitive and need pascal case when calling into them
        public void DocumentOnScroll(int scrollLeft, int scrollTop)
        {
            _onHtmlDocumentScrolled.Invoke(scrollLeft, scrollTop);
        }
    }
}
