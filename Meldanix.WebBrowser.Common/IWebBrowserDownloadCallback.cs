namespace Meldanix.WebBrowser.Common
{
    /// <summary>
    /// Interface containing methods used by the Browser to control what happens after the user attempts to download a file
    /// </summary>
    public interface IWebBrowserDownloadCallback
    {
        /// <summary>
        /// Execute file download with options
        /// </summary>
        /// <param name="downloadPath">Path to download the file to</param>
        /// <param name="showDialog">Show prompt dialog</param>
        void Continue(string downloadPath, bool showDialog);
    }
}
