/*
 * Runs browser commands received as BrowserProperties against a set of off-screen web browsers,
 * each kept under the GUID the command carries. DoBrowserCommand switches on the command kind and
 * hands the matching sub-properties to one private handler. Initialize must come first for a GUID,
 * since every other handler looks the browser up in the shared dictionary and throws when it is
 * absent. Results travel back by being written into the same properties object, and any exception
 * becomes an error flag and message on props.Response rather than being propagated.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Meldanix.Rendering.Common;
using Meldanix.WebBrowser.Common;
using Meldanix.WebBrowser.HtmlObjects;
using Meldanix.WebBrowser.OffScreen;

namespace Meldanix.Rendering.Chromium
{
    internal class BrowserCommandManager
    {
        /// <summary>
        /// Frame rate passed to every browser that InitializeAsync creates.
        /// </summary>
        private const int BROWSER_FPS = 60;

        /// <summary>
        /// Live browsers keyed by GUID; InitializeAsync adds entries and only DisposeAsync removes
        /// them.
        /// </summary>
        private Dictionary<string, IWebBrowser> _id2WebBrowser = new Dictionary<string, IWebBrowser>();

        public BrowserCommandManager()
        {
        }

        /// <summary>
        /// Awaits the handler for props.BrowserCommand. For example, a Resize for a GUID that was
        /// never initialized makes ResizeAsync throw. The catch below records that message and sets
        /// Error to true, so the caller still gets the same props back, now carrying the failure.
        /// </summary>
        public async Task DoBrowserCommand(BrowserProperties props)
        {
            try
            {
                switch (props.BrowserCommand)
                {
                    case BrowserCommand.Initialize:
                        // Only Initialize runs inside this disposable scope from WebBrowserUtils,
                        // which is disposed once InitializeAsync has finished.
                        using (WebBrowserUtils.PrepareToUseMeldanixWebBrowser())
                        {
                            await InitializeAsync(props.BrowserInitializeProperties, props.GUID);
                        }
                        break;
                    case BrowserCommand.Resize:
                        await ResizeAsync(props.BrowserResizeProperties, props.GUID);
                        break;
                    case BrowserCommand.ExecuteMethod:
                        await ExecuteMethodAsync(props.BrowserExecuteMethodProperties, props.GUID);
                        break;
                    case BrowserCommand.RunScript:
                        await RunScriptAsync(props.BrowserRunScriptProperties, props.GUID);
                        break;
                    case BrowserCommand.ScreenshotPNG:
                        await ScreenshotAsync(props.BrowserWriteFileProperties, props.GUID);
                        break;
                    case BrowserCommand.PrintToPDF:
                        await PrintToPDFAsync(props.BrowserWriteFileProperties, props.GUID);
                        break;
                    case BrowserCommand.Dispose:
                        await DisposeAsync(props);
                        break;
                    default:
                        // Reached for any command value that has no case above.
                        throw new NotImplementedException($"Browser Command {props.BrowserCommand} not found. Check that the BrowserCommand was implemented and that the BrowserBaseProperties match the BrowserCommand.");
                }
            }
            catch (Exception be)
            {
                WebBrowserServiceLogging.LogErrorMessage(be.Message);
                props.Response.Exception = be.Message;
                props.Response.Error = true;
            }
        }

        private async Task InitializeAsync(BrowserInitializeProperties props, string guid)
        {
            // Builds the browser from the temp HTML file, temp folder and culture in the
            // initialize properties, running at BROWSER_FPS.
            IWebBrowser webBrowser = new Meldanix.WebBrowser.OffScreen.WebBrowser(props.TempHTMLFileForRead, BROWSER_FPS, props.BrowserTempFolder, props.CultureInfo, props.HandleHtmlObjectProxyOnLoad);
            // Dictionary.Add throws on a GUID already present, so initializing a live GUID again
            // is reported as an error through DoBrowserCommand.
            _id2WebBrowser.Add(guid, webBrowser);
        }

        private async Task DisposeAsync(BrowserProperties props)
        {
            if (_id2WebBrowser.TryGetValue(props.GUID, out IWebBrowser browser))
            {
                // Removes the entry before disposing, so any later command with this GUID fails
                // its lookup instead of reaching a disposed browser.
                _id2WebBrowser.Remove(props.GUID);
                browser.Dispose();
            }
            else
            {
                throw new Exception("Tried to Dispose of WebBrowser with GUID " + props.GUID + " but it could not be retrieved.");
            }
        }

        private async Task ExecuteMethodAsync(BrowserExecuteMethodProperties props, string guid)
        {
            if (_id2WebBrowser.TryGetValue(guid, out IWebBrowser browser))
            {
                // Each handler awaits this task before touching the browser, so a command sent
                // right after Initialize waits on it rather than acting at once.
                await browser.LoadingStateChangedCompletionTask;
                // Assumes the stored browser also implements IScriptableWebBrowser; the cast
                // throws otherwise, and DoBrowserCommand reports that as an error. The method's
                // return value goes into props.Result for the reply.
                props.Result = await ((IScriptableWebBrowser)browser).ExecuteMethodAsync(props.Method, props.Parameters);
            }
            else
            {
                throw new Exception("Tried to Execute Script of WebBrowser with GUID " + guid + " but it could not be retrieved.");
            }
        }

        private async Task ResizeAsync(BrowserResizeProperties props, string guid)
        {
            if (_id2WebBrowser.TryGetValue(guid, out IWebBrowser browser))
            {
                await browser.LoadingStateChangedCompletionTask;
                // Setting Size applies the new dimensions; nothing is written back into props.
                browser.Size = props.Size;
            }
            else
            {
                throw new Exception("Tried to Execute Script of WebBrowser with GUID " + guid + " but it could not be retrieved.");
            }
        }

        private async Task RunScriptAsync(BrowserRunScriptProperties props, string guid)
        {
            if (_id2WebBrowser.TryGetValue(guid, out IWebBrowser browser))
            {
                await browser.LoadingStateChangedCompletionTask;
                // props.Timeout is passed through to the browser, and the script result is handed
                // back in props.Result.
                props.Result = await ((IScriptableWebBrowser)browser).RunScriptAsync(props.Script, props.Timeout);
            }
            else
            {
                throw new Exception("Tried to Execute Script of WebBrowser with GUID " + guid + " but it could not be retrieved.");
            }
        }

        private async Task ScreenshotAsync(BrowserWriteFileProperties props, string guid)
        {
            if (_id2WebBrowser.TryGetValue(guid, out IWebBrowser browser))
            {
                await browser.LoadingStateChangedCompletionTask;
                // The screenshot image is disposed when this block ends, after it has been saved.
                using (var image = await browser.ScreenshotAsync())
                {
                    WebBrowserServiceLogging.LogInformationMessage("WebBrowser Screenshot Performed Successfully.");
                    // Any file already at the target path is deleted first so that Save writes a
                    // fresh file.
                    if (System.IO.File.Exists(props.TempFileForWrite))
                    {
                        System.IO.File.Delete(props.TempFileForWrite);
                    }
                    image.Save(props.TempFileForWrite);
                    WebBrowserServiceLogging.LogInformationMessage("WebBrowser Screenshot Bitmap Saved Successfully.");
                }
            }
            else
            {
                throw new Exception("Tried to Screenshot with WebBrowser with GUID " + guid + " but it could not be retrieved.");
            }
        }

        private async Task PrintToPDFAsync(BrowserWriteFileProperties props, string guid)
        {
            WebBrowserServiceLogging.LogInformationMessage("Print Unity Form Command Called.");
            if (_id2WebBrowser.TryGetValue(guid, out IWebBrowser browser))
            {
                await browser.LoadingStateChangedCompletionTask;
                // A false result is only logged below; it does not set props.Response, so the
                // caller sees no error for it.
                bool result = await browser.PrintToPDFAsync(props.TempFileForWrite, false, false, true, MarginType.Default);
                if (result)
                {
                    WebBrowserServiceLogging.LogInformationMessage("Unity Form Print Successful.");
                }
                else
                {
                    WebBrowserServiceLogging.LogErrorMessage("Unity Form Print Unsuccessful.");
                }
            }
            else
            {
                throw new Exception("Tried to Print to PDF with WebBrowser with GUID " + guid + " but it could not be retrieved.");
            }
        }
    }
}
