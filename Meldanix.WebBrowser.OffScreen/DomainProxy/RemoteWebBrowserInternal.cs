using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Threading.Tasks;
using Meldanix.WebBrowser.Common;
using Meldanix.WebBrowser.Common.DomainProxy;
using Meldanix.WebBrowser.HtmlObjects;

namespace Meldanix.WebBrowser.OffScreen.DomainProxy
{
    /// <summary>
    /// Relay used outside the default domain; its calls cross over to a
    /// RemoteWebBrowserInternalProxy that owns the real browser.
    /// </summary>
    internal class RemoteWebBrowserInternal : RemoteWebBrowserInternalBase<RemoteWebBrowserInternal, RemoteWebBrowserInternalProxy>, IWebBrowser, IScriptableWebBrowser
    {
        /// <summary>
        /// Order matters: the browser is created before the communicator, and the proxy events are
        /// wired before the relay is returned.
        /// </summary>
        public static RemoteWebBrowserInternal CreateRemoteWebBrowserInternalCrossDomain(string address, int framesPerSecond, string browserTempFolder, CultureInfo webBrowserCultureInfo, bool handleHtmlObjectProxyOnLoad)
        {
            var defaultAppDomain = AppDomainUtil.GetDefaultAppDomain();
            // The proxy is built in the default domain from this same assembly, so both domains
            // load the same types.
            RemoteWebBrowserInternalProxy remoteBrowserProxy = defaultAppDomain.CreateInstanceFromAndUnwrap(typeof(RemoteWebBrowserInternalProxy).Assembly.CodeBase, typeof(RemoteWebBrowserInternalProxy).FullName) as RemoteWebBrowserInternalProxy;
            // Keeps the proxy alive across the domain boundary.
            LeaseManagerForRemoteObjects leaseManager = new LeaseManagerForRemoteObjects(remoteBrowserProxy);

            try
            {
                remoteBrowserProxy.CreateInternalBrowser(Path.Combine(browserTempFolder, "CefSharp"), WebBrowserUtils.ChromiumDLLPath, address, framesPerSecond, webBrowserCultureInfo, handleHtmlObjectProxyOnLoad);
            }
            catch
            {
                // The original exception is replaced, so callers see only this message.
                throw new Exception("Could not initalize remote browser.");
            }

            // Communication over app domains occurs by stamping a unique id on a ProxyBase created in the creators app domain and then having the prox on the remote domain attempt to match the unique id with one of its own.
            // The sent object id and the caller can inject custom handlers in and out over the domain line. Internally the domains can block until the object is needed.
            var remoteBrowserUniqueId = Guid.NewGuid().ToString();
            // The proxy creates the relay back in this domain and registers it under the id, which
            // it can then be fetched by.
            remoteBrowserProxy.CreateCommunicator(AppDomain.CurrentDomain.Id, (remoteBrowserUniqueId.ToString()));
            // Takes the entry out of the dictionary, so each id can be fetched only once.
            RemoteWebBrowserInternal remoteBrowser = AppDomainProxyBase.Slave_RetreiveAndRemoveDictionaryEntry<RemoteWebBrowserInternal>(remoteBrowserUniqueId);

            remoteBrowserProxy.FormSubmit += remoteBrowser.OnFormSubmit;
            remoteBrowserProxy.BeforeNavigate += remoteBrowser.OnBeforeNavigate;
            remoteBrowserProxy.RenderProcessTerminated += remoteBrowser.OnRenderProcessTerminated;

            remoteBrowser._webBrowserProxy = remoteBrowserProxy;
            remoteBrowser._leaseManager = leaseManager;

            return remoteBrowser;
        }

        /// <summary>
        /// The image comes back as a PNG file path, because a Bitmap is not passed across domains
        /// here.
        /// </summary>
        public override async Task<Bitmap> ScreenshotAsync()
        {
            Action<string> startMethodInSlaveDomain = (taskId) => _webBrowserProxy.StartScreenshotAsync(taskId);
            string filePath = await Master_ExecuteAsyncMethodBase<string>(startMethodInSlaveDomain).ConfigureAwait(false);

            MemoryStream memStream = new MemoryStream();

            // The image is copied into memory so the file handle is released before the file is
            // deleted.
            using (Bitmap imageBmp = new Bitmap(filePath))
            {
                imageBmp.Save(memStream, ImageFormat.Png);
            }
            memStream.Position = 0;

            // The stream stays open because a Bitmap built from a stream needs that stream for its
            // whole lifetime.
            Bitmap imageBmp2 = new Bitmap(memStream);
            File.Delete(filePath);

            return imageBmp2;
        }
    }
}
