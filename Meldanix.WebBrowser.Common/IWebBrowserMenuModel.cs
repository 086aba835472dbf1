namespace Meldanix.WebBrowser.Common
{
    /// <summary>
    /// Represents the model for a context menu
    /// </summary>
    public interface IWebBrowserMenuModel
    {
        /// <summary>
        /// Clears the contents of the model 
        /// </summary>
        /// <returns>base return value</returns>
        bool Clear();

        /// <summary>
        /// Hides the print menu item from the context menu
        /// </summary>
        void HidePrint();
    }
}
