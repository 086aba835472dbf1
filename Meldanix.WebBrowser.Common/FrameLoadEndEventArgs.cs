/*
 * Event data for a finished frame load: the browser, whether the frame is the main frame, the
 * frame's URL and the HTTP status code of the response.
 */
using System;

namespace Meldanix.WebBrowser.Common
{
    /// <summary>
    /// A frame of a web browser finished loading.
    /// </summary>
    public class FrameLoadEndEventArgs : EventArgs
    {
        public FrameLoadEndEventArgs(IWebBrowser browser, bool isMainFrame, string url, int httpStatusCode)
        {
            Browser = browser;
            IsMainFrame = isMainFrame;
            Url = url;
            HttpStatusCode = httpStatusCode;
        }

        public IWebBrowser Browser { get; }

        public bool IsMainFrame { get; }

        public string Url { get; }

        public int HttpStatusCode { get; }
    }
}
