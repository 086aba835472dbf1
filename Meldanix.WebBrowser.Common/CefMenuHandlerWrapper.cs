/*
 * Passes CefSharp's context menu events on to an IWebBrowserMenuHandler and also serves as the
 * menu model given to that handler. OnBeforeContextMenu stores CefSharp's model and then passes
 * this object. The handler's Clear and HidePrint calls therefore edit the menu that is about to be
 * shown.
 */
using CefSharp;

namespace Meldanix.WebBrowser.Common
{
    /// <summary>
    /// Hands CefSharp's context menu events to a web browser menu handler (none: the default menu).
    /// </summary>
    internal class CefMenuHandlerWrapper : IContextMenuHandler, IWebBrowserMenuModel
    {
        private readonly IWebBrowserMenuHandler _handler;
        /// <summary>
        /// Holds the model from the latest OnBeforeContextMenu call. It is null before the first
        /// menu, so Clear and HidePrint work only after that call.
        /// </summary>
        private IMenuModel _model;

        public CefMenuHandlerWrapper(IWebBrowserMenuHandler handler)
        {
            _handler = handler;
        }

        public void OnBeforeContextMenu(CefSharp.IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame, IMenuModel model)
        {
            _model = model;
            _handler?.OnBeforeContextMenu(this);
        }

        public bool OnContextMenuCommand(CefSharp.IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame, CefMenuCommand commandId)
        {
            // The chosen commandId is not passed on, and the handler only reports whether it
            // handled the command.
            return _handler != null && _handler.OnContextMenuCommand();
        }

        public void OnContextMenuDismissed(CefSharp.IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame)
        {
            _handler?.OnContextMenuDismissed();
        }

        public bool RunContextMenu(CefSharp.IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame, IMenuModel model)
        {
            return _handler != null && _handler.RunContextMenu();
        }

        public bool Clear()
        {
            return _model.Clear();
        }

        public void HidePrint()
        {
            // Removes the Print entry from the stored menu model.
            _model.Remove(CefMenuCommand.Print);
        }
    }
}
