using Meldanix.WebBrowser.Common.MessageHandler;
using Meldanix.WebBrowser.HtmlObjects;
using System;
using System.Drawing;
using System.Threading.Tasks;

namespace Meldanix.WebBrowser.Common
{
    /// <summary>
    /// Defines the interface for a browser control
    /// </summary>
	public interface IWebBrowser : IScriptableWebBrowser, IDisposable
	{
        /// <summary>
        /// Gets or sets the address.
        /// </summary>
        /// <value>
        /// The address.
        /// </value>
		string Address { get; set; }

        /// <summary>
        /// True if JS can execute in the main frame
        /// </summary>
        bool CanExecuteJavascriptInMainFrame { get; }

        /// <summary>
        /// Gets the fps.
        /// </summary>
        /// <value>
        /// The fps.
        /// </value>
        int FPS { get; }

        /// <summary>
        /// Gets or sets the size.
        /// </summary>
        /// <value>
        /// The size.
        /// </value>
		Size Size { get; set; }

        /// <summary>
        /// Gets or sets the loading state changed.
        /// </summary>
        /// <value>
        /// The loading state changed.
        /// </value>
        Action<object, LoadStateChangedEventArgs> LoadingStateChanged { get; set; }

        /// <summary>
        /// Gets or sets the frame load begin.
        /// </summary>
        /// <value>
        /// The frame load begin.
        /// </value>
		Action<object, FrameLoadBeginEventArgs> FrameLoadBegin { get; set; }

        /// <summary>
        /// Gets or sets the frame load end.
        /// </summary>
        /// <value>
        /// The frame load end.
        /// </value>
		Action<object, FrameLoadEndEventArgs> FrameLoadEnd { get; set; }

        /// <summary>
        /// Gets or sets the java script exception.
        /// </summary>
        /// <value>
        /// The java script exception.
        /// </value>
        Action<IWebBrowserJavascriptException> JavaScriptException { get; set; }

        /// <summary>
        /// Gets the loading state changed completion task.
        /// </summary>
        /// <value>
        /// The loading state changed completion task.
        /// </value>
        Task<bool> LoadingStateChangedCompletionTask { get; }

        /// <summary>
        /// Gets or sets the keyboard handler.
        /// </summary>
        /// <value>
        /// The keyboard handler.
        /// </value>
        IWebBrowserKeyboardHandler KeyboardHandler { get; set; }

        /// <summary>
        /// Gets or sets the menu handler.
        /// </summary>
        /// <value>
        /// The menu handler.
        /// </value>
        IWebBrowserMenuHandler MenuHandler { get; set; }

        /// <summary>
        /// Gets or sets the download handler.
        /// </summary>
        /// <value>
        /// The download handler.
        /// </value>
        IWebBrowserDownloadHandler DownloadHandler { get; set; }

        /// <summary>
        /// Gets or sets the life span handler.
        /// </summary>
        /// <value>
        /// The life span handler.
        /// </value>
        IWebBrowserLifeSpanHandler LifeSpanHandler { get; set; }

        /// <summary>
        /// Gets or sets the java script dialog handler.
        /// </summary>
        /// <value>
        /// The java script dialog handler.
        /// </value>
        IJavaScriptDialogHandler JavaScriptDialogHandler { get; set; }

        /// <summary>
        /// Reloads this instance.
        /// </summary>
		void Reload();

        /// <summary>
        /// Screenshots the asynchronous.
        /// </summary>
        /// <returns></returns>
        Task<Bitmap> ScreenshotAsync();

        /// <summary>
        /// Prints the pdf asynchronous.
        /// </summary>
        /// <param name="pdfWritePath">The PDF write path.</param>
        /// <param name="isHeaderFooterEnabled">if set to <c>true</c> [is header footer enabled].</param>
        /// <param name="isLandscape">if set to <c>true</c> [is landscape].</param>
        /// <param name="backgroundsEnabled">if set to <c>true</c> [backgrounds enabled].</param>
        /// <param name="marginType">Type of the margin.</param>
        /// <returns></returns>
        Task<bool> PrintToPDFAsync(string pdfWritePath, bool isHeaderFooterEnabled, bool isLandscape, bool backgroundsEnabled, MarginType marginType);
	}
}
