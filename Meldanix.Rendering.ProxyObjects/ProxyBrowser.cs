/*
 * Forwards browser operations to a separate worker process obtained from PIMManager, wrapping each
 * request in a BrowserProperties message tagged with this instance's id. The constructor gets the
 * worker and sends an Initialize command, and every later resize, script, screenshot, PDF or
 * dispose message carries the same id. Each call hands its message to the worker's Send and, where
 * data comes back, reads it from the matching property block of the reply. Script-object binding
 * is not offered, and those members throw.
 */
using System;
using System.Threading.Tasks;
using System.Drawing;
using System.Globalization;
using Meldanix.WebBrowser.HtmlObjects;
using Meldanix.Rendering.Common;
using Meldanix.Logging;

namespace Meldanix.Rendering.ProxyObjects
{
    public class ProxyBrowser : ProxyObject, IScriptableWebBrowser, IDisposable
    {
        private readonly PIM.IPIMWorker<BrowserProperties, BrowserProperties> _worker;
        private bool _handleHtmlObjectProxyOnLoad;
        /// <summary>
        /// Created once per instance and sent as a string with every command, tying each request to
        /// the browser set up by the Initialize message.
        /// </summary>
        private readonly Guid _browserId;
        private bool _disposedValue;

        public static string TempDirectory
        {
            get { return PIM.PIMManager.TempDirectory; }
        }

        public ProxyBrowser(string htmlTempFileToReadFrom, CultureInfo cultureInfo, 
            bool handleHtmlObjectProxyOnLoad)
        {
            _browserId = Guid.NewGuid();
            _handleHtmlObjectProxyOnLoad = handleHtmlObjectProxyOnLoad;
            // Logs a hint about the isolation setting, then rethrows with a bare throw so the
            // caller still gets the original exception.
            try
            {
                _worker = PIM.PIMManager.GetWorker<BrowserProperties, BrowserProperties>(PIM.PIMTYPE.Browser);
            }
            catch
            {
                DiagnosticsLogger.WriteErrorMessage("Could not create the Chromium OffScreen Web Browser Process. Check to make sure \"EnableIsolatedChromiumProcess\" is \"true\" in the Web.Config file.");
                throw;
            }
            // Initialize carries the shared temp directory, the HTML file to load, the culture and
            // the proxy flag.
            var properties = new BrowserProperties(_browserId.ToString(), BrowserCommand.Initialize)
            {
                BrowserInitializeProperties = new BrowserInitializeProperties(TempDirectory, htmlTempFileToReadFrom, 
                    cultureInfo, handleHtmlObjectProxyOnLoad)
            };
            // Later commands reuse the same id, so they refer to the browser created by this
            // message.
            _worker.Send(properties);
        }

        public void ChangeBrowserSize(System.Drawing.Size size)
        {
            var properties = new BrowserProperties(_browserId.ToString(), BrowserCommand.Resize);
            properties.BrowserResizeProperties = new BrowserResizeProperties(size);
            _worker.Send(properties);
        }

        public async Task<object> ExecuteMethodAsync(string method, params object[] methodParams)
        {
            var properties = new BrowserProperties(_browserId.ToString(), BrowserCommand.ExecuteMethod);
            properties.BrowserExecuteMethodProperties = new BrowserExecuteMethodProperties(method, methodParams);
            // The reply is a whole BrowserProperties; only its execute-method block holds the
            // result. There is no await, so Send finishes before the returned task exists.
            var resProp = _worker.Send(properties).BrowserExecuteMethodProperties;
            return resProp.Result;
        }

        public async Task<object> RunScriptAsync(string script, TimeSpan? timeout = null)
        {
            var properties = new BrowserProperties(_browserId.ToString(), BrowserCommand.RunScript);
            properties.BrowserRunScriptProperties = new BrowserRunScriptProperties(script, timeout);
            // As with ExecuteMethodAsync, the result comes from the reply's run-script block, and
            // the timeout, which may be null, is passed through unchanged.
            var resProp = _worker.Send(properties).BrowserRunScriptProperties;
            return resProp.Result;
        }

        public void ScreenshotPNG(string pngTempFileToWriteTo)
        {
            var properties = new BrowserProperties(_browserId.ToString(), BrowserCommand.ScreenshotPNG);
            // The worker writes the image to this path; nothing is returned here, so callers read
            // the file afterwards.
            properties.BrowserWriteFileProperties = new BrowserWriteFileProperties(pngTempFileToWriteTo);
            _worker.Send(properties);
        }

        public void PrintToPDF(string pdfTempFileToWriteTo)
        {
            var properties = new BrowserProperties(_browserId.ToString(), BrowserCommand.PrintToPDF);
            properties.BrowserWriteFileProperties = new BrowserWriteFileProperties(pdfTempFileToWriteTo);
            _worker.Send(properties);
        }

        public Task<string> RegisterAndBindScriptObjectAsync(object objectToBind, bool isAsync = true)
        {
            throw new NotImplementedException("This functionality is not supported currently for the offscreen browser.");
        }

        public void UnregisterScriptObject(object scriptObject)
        {
            throw new NotImplementedException("This functionality is not supported currently for the offscreen browser.");
        }

        public void UnregisterAllScriptObjects()
        {
            throw new NotImplementedException("This functionality is not supported currently for the offscreen browser.");
        }

        public bool IsScriptObjectBound(object scriptObject, out string scriptObjectName)
        {
            throw new NotImplementedException("This functionality is not supported currently for the offscreen browser.");
        }

        /// <summary>
        /// Fixed at construction because the value is already sent in the Initialize message; the
        /// setter only throws.
        /// </summary>
        public bool HandleHtmlObjectProxyOnLoad
        {
            get
            {
                return _handleHtmlObjectProxyOnLoad;
            }
            set
            {
                throw new NotImplementedException("This must be set in the ProxyBrowser.cs constructor.");
            }
        }

        public bool AreHtmlProxiesLoaded
        {
            get { return true; }
        }

        /// <summary>
        /// The flag makes repeated calls no-ops. The Dispose command is sent before the worker is
        /// disposed, and nothing is sent when disposing is false or the worker is null.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!_disposedValue)
            {
                if (disposing &&
                    _worker != null)
                {
                    var properties = new BrowserProperties(_browserId.ToString(), BrowserCommand.Dispose);
                    _worker.Send(properties);
                    _worker.Dispose();
                }
                _disposedValue = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
        }
    }

}
