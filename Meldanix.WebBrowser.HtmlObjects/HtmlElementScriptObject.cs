using System;
using System.Runtime.InteropServices;

namespace Meldanix.WebBrowser.HtmlObjects
{
    /// <summary>
    /// Script object that is scoped to the html elements of a single frame.
    /// 
    /// This instance is registered and bound with the browser and assigned to window.HtmlElementScriptObject,
    /// so that 'HtmlObjectProxy.js' can report click events of elements back to .NET.
    /// </summary>
    [ClassInterface(ClassInterfaceType.AutoDual), ComVisible(true)]
    public class HtmlElementScriptObject
    {
        private Action<string> _onHtmlElementClicked;

        /// <summary>
        /// The callback is stored as given. A null callback only fails later, on a click.
        /// </summary>
        public HtmlElementScriptObject(Action<string> onHtmlElementClicked)
        {
            _onHtmlElementClicked = onHtmlElementClicked;
        }

        // Important: Method names are case sensitive and need pascal case when calling into them
        public async void ElementOnClick(string id)
        {
            _onHtmlElementClicked.Invoke(id);
        }
    }
}
