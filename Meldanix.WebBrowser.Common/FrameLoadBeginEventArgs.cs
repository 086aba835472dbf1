using System;

namespace Meldanix.WebBrowser.Common
{
    /// <summary>
    /// A frame of a web browser began to load.
    /// </summary>
    public class FrameLoadBeginEventArgs : EventArgs
    {
        public FrameLoadBeginEventArgs(IWebBrowser browser, bool isMainFrame, string url)
        {
            Browser = browser;
            IsMainFrame = isMainFrame;
            Url = url;
        }

        public IWebBrowser Browser { get; }

        public bool IsMainFrame { get; }

        public string Url { get; }
    }
}
