/*
 * Hosts a WebBrowserInternal in the domain that created this proxy and links it back to a
 * RemoteWebBrowserInternal in the caller's domain. CreateInternalBrowser must run before
 * CreateCommunicator and before anyone subscribes to the three events, since all of these read
 * _webBrowserInternal. Screenshots cross the domain line as a PNG file path, not as a bitmap.
 */
using System;
using System.Globalization;
using System.IO;
using System.Threading.Tasks;
using Meldanix.WebBrowser.Common.DomainProxy;
using Meldanix.WebBrowser.HtmlObjects;

namespace Meldanix.WebBrowser.OffScreen.DomainProxy
{
    internal class RemoteWebBrowserInternalProxy : RemoteWebBrowserInternalProxyBase<RemoteWebBrowserInternalProxy, RemoteWebBrowserInternal>
    {
        WebBrowserInternal _webBrowserInternal;
        string _cefTempPath;

        /// <summary>
        /// Creates the temp folder before the browser, whose framework settings receive the same
        /// path; screenshot files are later written beneath it.
        /// </summary>
        public void CreateInternalBrowser(string cefTempPath, string cefDllPath, string address, int framesPerSecond, CultureInfo webBrowserCultureInfo, bool handleHtmlObjectProxyOnLoad)
        {
            Directory.CreateDirectory(cefTempPath);
            _cefTempPath = cefTempPath;
            _webBrowserInternal = new WebBrowserInternal(_cefTempPath, cefDllPath, address, framesPerSecond, webBrowserCultureInfo, handleHtmlObjectProxyOnLoad);
            // Also stored in the base class field so inherited proxy members act on this same
            // browser.
            _webBrowserInternalBase = _webBrowserInternal;
        }

        public async void CreateCommunicator(int createdFromDomainId, string trackingGuid)
        {
            _originalDomainId = createdFromDomainId;

            var appDomain = AppDomainUtil.GetAppDomainFromId(_originalDomainId);
            _remoteWebBrowser = appDomain.CreateInstanceFromAndUnwrap(typeof(RemoteWebBrowserInternal).Assembly.CodeBase, typeof(RemoteWebBrowserInternal).FullName) as RemoteWebBrowserInternal;

            _leaseManager = new Meldanix.WebBrowser.HtmlObjects.LeaseManagerForRemoteObjects(_remoteWebBrowser);
            // Registers the peer under the tracking id; the creator retrieves and removes that
            // entry to get the peer object.
            _remoteWebBrowser.Master_CreateDictionaryEntry(trackingGuid);

            // Load and script callbacks go to this proxy's handlers, while each handler object
            // wraps the peer, and some also take the creator's domain id.
            _webBrowserInternal.LoadingStateChanged = OnLoadingStateChanged;
            _webBrowserInternal.FrameLoadBegin = OnFrameLoadBegin;
            _webBrowserInternal.FrameLoadEnd = OnFrameLoadEnd;
            _webBrowserInternal.JavaScriptException = OnJavaScriptException;
            _webBrowserInternal.HtmlElementClicked = OnHtmlElementClicked;
            _webBrowserInternal.HtmlDocumentScrolled = OnHtmlDocumentScrolled;
            _webBrowserInternal.KeyboardHandler = new ProxyKeyboardHandler<RemoteWebBrowserInternal, RemoteWebBrowserInternalProxy>(_remoteWebBrowser);
            _webBrowserInternal.MenuHandler = new ProxyMenuHandler<RemoteWebBrowserInternal, RemoteWebBrowserInternalProxy>(_originalDomainId, _remoteWebBrowser);
            _webBrowserInternal.DownloadHandler = new ProxyDownloadHandler<RemoteWebBrowserInternal, RemoteWebBrowserInternalProxy>(_originalDomainId, _remoteWebBrowser);
            _webBrowserInternal.LifeSpanHandler = new ProxyLifeSpanHandler<RemoteWebBrowserInternal, RemoteWebBrowserInternalProxy>(_remoteWebBrowser);
            _webBrowserInternal.JavaScriptDialogHandler = new ProxyJavaScriptDialogHandler<RemoteWebBrowserInternal, RemoteWebBrowserInternalProxy>(_originalDomainId, _remoteWebBrowser);
        }

        /// <summary>
        /// Add and remove go straight to the browser, so subscribing before CreateInternalBrowser
        /// finds a null field.
        /// </summary>
        public new event Meldanix.WebBrowser.Common.WebBrowserDelegates.FormSubmitDelegate FormSubmit
        {
            add { _webBrowserInternal.FormSubmit += value; }
            remove { _webBrowserInternal.FormSubmit -= value; }
        }

        public new event Meldanix.WebBrowser.Common.WebBrowserDelegates.BeforeNavigateDelegate BeforeNavigate
        {
            add { _webBrowserInternal.BeforeNavigate += value; }
            remove { _webBrowserInternal.BeforeNavigate -= value; }
        }

        public new event Action RenderProcessTerminated
        {
            add { _webBrowserInternal.RenderProcessTerminated += value; }
            remove { _webBrowserInternal.RenderProcessTerminated -= value; }
        }

        public async void StartScreenshotAsync(string taskId)
        {
            Func<Task<string>> func = async () =>
            {
                using (System.Drawing.Bitmap image = await _webBrowserInternal.ScreenshotAsync().ConfigureAwait(false))
                {
                    // A fresh guid name keeps concurrent screenshots from overwriting one another;
                    // CreateDirectory does nothing when the folder exists.
                    string filename = Guid.NewGuid().ToString() + ".png";
                    Directory.CreateDirectory(Path.Combine(_cefTempPath, "ProxyBitmaps"));
                    string path = Path.Combine(_cefTempPath, "ProxyBitmaps", filename);
                    image.Save(path, System.Drawing.Imaging.ImageFormat.Png);
                    return path;
                }
            };

            // The returned path is what the peer's awaited screenshot call receives; the peer
            // loads the PNG, copies it into memory and deletes the file.
            Slave_StartAsyncMethodBase(taskId, func, _remoteWebBrowser);
        }
    }
}
