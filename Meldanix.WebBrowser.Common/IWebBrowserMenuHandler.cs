namespace Meldanix.WebBrowser.Common
{
    /// <summary>
    /// Contains methods for working with the context menu of a browser
    /// </summary>
    public interface IWebBrowserMenuHandler
    {
        /// <summary>
        /// Called before a context menu is displayed
        /// </summary>
        /// <param name="model">the model representing the context menu</param> 
        void OnBeforeContextMenu(IWebBrowserMenuModel model);

        /// <summary>
        /// Called to execute a command
        /// </summary>
        /// <returns>Return true if the command was handled or false for the default implementation</returns>
        bool OnContextMenuCommand();

        /// <summary>
        /// Called when the user dismisses the context menu
        /// </summary>
        void OnContextMenuDismissed();

        /// <summary>
        /// Called to allow custom display of the context menu
        /// </summary>
        /// <returns>Return false to use default implementation, return true to cancel menu display</returns>
        bool RunContextMenu();
    }
}
