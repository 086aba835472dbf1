namespace Meldanix.WebBrowser.Common
{
    /// <summary>
    /// Interface containing methods called by the Browser to handle file downloads
    /// </summary>
    public interface IWebBrowserDownloadHandler
    {
        /// <summary>
        /// Called before a download begins
        /// </summary>
        /// <param name="callback">Callback to use when deciding to download the file</param>
        void OnBeforeDownload(IWebBrowserDownloadCallback callback);

        /// <summary>
        /// Called when a download's status or progress information has been updated
        /// </summary>
        /// <param name="callback">Callback that contains the details of the download</param>
        void OnDownloadUpdated(IWebBrowserDownloadItemCallback callback);
    }
}
