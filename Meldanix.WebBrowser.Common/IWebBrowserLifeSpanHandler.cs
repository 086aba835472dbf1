namespace Meldanix.WebBrowser.Common
{
    /// <summary>
    /// Contains methods to handle the life cycle of a browser and its popups windows
    /// </summary>
    public interface IWebBrowserLifeSpanHandler
    {
        /// <summary>
        /// Called just before a window is closed 
        /// </summary>
        /// <returns> Return false to allow the window to close, true to cancel the close </returns>
        bool DoClose();

        /// <summary>
        /// Called after a new window is created
        /// </summary>
        void OnAfterCreated();

        /// <summary>
        /// Called just before a window is closed.The browser contains internal callbacks
        /// that require this method be on the stack. You can perform OnBeforeClose tasks in CefLifeSpanHandler.DoClose
        /// 
        /// Called just before a window is closed.If you want to cancel the close, 
        /// Return true from CefLifeSpanHandler.DoClose
        /// </summary>
        void OnBeforeClose();

        /// <summary>
        /// Called before a popup window is created
        /// </summary>
        /// <param name="targetUrl">the url of the popup</param>
        /// <returns>Return true to cancel popup window creation</returns>
        bool OnBeforePopup(string targetUrl);
    }
}
