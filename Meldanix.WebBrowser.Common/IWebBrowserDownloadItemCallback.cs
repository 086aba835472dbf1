namespace Meldanix.WebBrowser.Common
{
    /// <summary>
    /// Interface containing methods used by the Browser to manage file downloads
    /// </summary>
    public interface IWebBrowserDownloadItemCallback
    {
        /// <summary>
        /// Cancel the download
        /// </summary>
        void Cancel();

        /// <summary>
        /// Pause the download
        /// </summary>
        void Pause();

        /// <summary>
        /// Resume the download
        /// </summary>
        void Resume();
    }
}
