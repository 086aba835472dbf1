/*
 * Renders a form instance to HTML, loads that HTML in an off-screen proxy browser and turns the
 * result into a TIFF held in memory, all bounded by a configured timeout. The public entry point
 * renders the encoded HTML first, then races a conversion task against a delay task and cancels
 * their shared token once either finishes, so conversion steps still running stop at their next
 * cancellation check. Conversion copies the HTML to a temp file and opens it in the browser. It
 * then looks at the first form element carrying the class "form" to choose one of two routes:
 * Unity forms are printed to PDF and converted, and image forms are captured page by page. Two
 * configuration values are read once in the static constructor and shared by every call.
 */
namespace Meldanix.Core.UnityForms
{
    using System;
    using System.Collections.Generic;
    using System.Configuration;
    using System.Diagnostics;
    using System.Drawing;
    using System.IO;
    using System.Reflection;
    using System.Threading;
    using System.Threading.Tasks;
    using Meldanix.Common;
    using Meldanix.Common.Core.Forms;
    using Meldanix.Common.Core.WorkView;
    using Meldanix.Common.Forms;
    using Meldanix.Core.Forms;
    using static Meldanix.Core.Forms.Utility;
    using Meldanix.Core.PDF.Datalogics;
    using Meldanix.Drawing;
    using Meldanix.Logging;
    using Meldanix.Rendering.Common;
    using Meldanix.Rendering.ProxyObjects;
    using Meldanix.WebBrowser.HtmlObjects;
    using Meldanix.Common.Core;
    using Guard = Meldanix.Common.Guard;

    /// <summary>
    /// Renders the Form Html and converts it to a tiff in memory.
    /// </summary>
    public static class FormPrintService
    {
        /// <summary>
        /// Name of the embedded script resource that WaitForFormInitAsync loads into the browser
        /// before it calls setServiceProvider.
        /// </summary>
        private const string PRINT_SERVICE_PROVIDER_RESOURCE_NAME = "Meldanix.Core.UnityForms.resources.FormPrintServiceProvider.js";
        /// <summary>
        /// App setting holding the conversion timeout in seconds, read by GetConfiguedTimeout.
        /// </summary>
        private const string FORM_SAVE_TO_TIFF_TIMEOUT_KEY = "FormSaveToTiffTimeout";
        /// <summary>
        /// App setting parsed as a bool that switches image forms from the screenshot route to the
        /// PDF route.
        /// </summary>
        private const string PRINT_IMG_FORM_VIA_PDF = "PrintImageFormViaPDF";
        private const int DEFAULT_TIMEOUT_SECONDS = 60;

        /// <summary>
        /// Timeout in milliseconds, so a configured value of 90 becomes 90000; a setting above
        /// 2147483 seconds would not fit in an int once multiplied.
        /// </summary>
        private static readonly int PrintTimeout;
        private static readonly bool IsPrintImageFormViaPDF;

        /// <summary>
        /// Runs once, before the first use of the class, so later changes to these settings take
        /// effect only in a new process.
        /// </summary>
        static FormPrintService()
        {
            PrintTimeout = (GetConfiguedTimeout() * 1000);
            IsPrintImageFormViaPDF = IsPrintImageFormViaPDFMethod();
        }


        /// <summary>
        /// Blocks the calling thread until conversion finishes or PrintTimeout elapses. It returns
        /// true with the converted stream if conversion finishes first, and false with a null
        /// stream if the delay finishes first. Rendering always uses IMAGE mode and the browser's
        /// temp directory.
        /// </summary>
        public static bool RunConvertFormHtmlToTiffMemoryStreamAsyncInSeperateTask(FormWriterFactory.WriterMode? writerMode, Session session, FormInstance formInstance, TempFileStorage tempFileStorage, GetPageProperties properties, out MemoryStream memoryStream)
        {
            // Rendering runs synchronously before the delay is created, so its time is not counted
            // against the timeout.
            byte[] encodedForm = RenderFormEncoded(FormWriterFactory.WriterMode.IMAGE, session, formInstance, tempFileStorage, ProxyBrowser.TempDirectory, properties);
            using (var htmlStream = new MemoryStream(encodedForm))
            using (var cancelSource = new CancellationTokenSource())
            {
                CancellationToken cancellationToken = cancelSource.Token;
                // The delay shares the token, so cancelling it after conversion wins ends the
                // delay early instead of leaving it pending.
                Task timeoutTask = Task.Delay(PrintTimeout, cancellationToken);
                // We deliberately want to give the cancellation token to the task method as we will cancel it when the timeout task ends.
                Task<MemoryStream> convertFormTask = Task.Run(() => ConvertFormHtmlToTiffMemoryStreamAsync(tempFileStorage, ProxyBrowser.TempDirectory, htmlStream, timeoutTask, cancellationToken), cancellationToken);
                // WhenAny returns whichever task completes first, including a faulted one, so a
                // conversion exception also lands in the first branch.
                Task completedTask = Task.WhenAny(new Task[] { convertFormTask, timeoutTask }).GetAwaiter().GetResult();
                // Cancelling in both branches lets a conversion that lost the race stop at its
                // next ThrowIfCancellationRequested instead of running on.
                cancelSource.Cancel();
                if (completedTask == convertFormTask)
                {
                    // GetResult rethrows the conversion's own exception rather than an
                    // AggregateException. A null result, which means no suitable form element was
                    // found, is still reported as success.
                    memoryStream = convertFormTask.GetAwaiter().GetResult();
                    return true;
                }
                else
                {
                    memoryStream = null;
                    return false;
                }
            }
        }
        /// <summary>
        /// Builds a form context for the current user, generates the template secured for that
        /// user, and serialises the view chosen by writerMode to bytes. IMAGE gives the view temp
        /// storage and a path. STATIC and the default case do not. The default also covers a null
        /// mode and is the only case that applies properties. Output is always read-only, and
        /// template visual security is skipped for service accounts.
        /// </summary>
        internal static byte[] RenderFormEncoded(FormWriterFactory.WriterMode? writerMode, Session session, FormInstance formInstance, TempFileStorage tempFileStorage, string tempFilePath, IGetPageProperties properties)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(formInstance, nameof(formInstance));

            var templateRepository = new FormTemplateRepository(session);
            var form = formInstance.Form;
            HtmlView htmlView;

            var user = new User(session);
            var securedTemplate = form.Template.GenerateTemplate(form, templateRepository, user, formInstance);
            var settings = new FormWriterSettings
            {
                ReadOnly = true,
                IgnoreTemplateVisualSecurity = session.User.IsServiceAccount,
            };

            switch (writerMode)
            {
                case FormWriterFactory.WriterMode.IMAGE:
                    htmlView = ImageView.CreateView(
                        new FormContext(formInstance, user, templateRepository, securedTemplate, tempFileStorage,
                            tempFilePath));
                    break;
                case FormWriterFactory.WriterMode.STATIC:
                    htmlView = StaticView.CreateView(
                        new FormContext(formInstance, user, templateRepository, securedTemplate));
                    break;
                default:
                    htmlView =
                        HtmlView.CreateView(new FormContext(formInstance, user, templateRepository, securedTemplate));
                    // When IMAGE view mode is not set initially, we may have the HTML with img tags that URLs should be resolved with respect to dynamic resources path.
                    if (properties != null)
                    {
                        settings.HttpServiceRoot = properties.UnityFormHttpServiceRoot;
                        // The root is joined directly to the path, so it needs a trailing
                        // separator. A root of "R/" gives
                        // "R/CANVAS/Core/UnityForm/GetUnityFormResource/HttpServiceHandler.ashx?sessionid="
                        // plus the session ID plus "&resourceid=", and the resource ID is appended
                        // after that.
                        settings.DynamicResourcePath = $"{properties.UnityFormHttpServiceRoot}CANVAS/Core/UnityForm/GetUnityFormResource/HttpServiceHandler.ashx?sessionid={session.ID}&resourceid=";
                    }
                    break;
            }

            // Settings take effect here at serialisation, so every change to them above must come
            // before this call.
            return htmlView.ViewToByteArray(settings);
        }

        /// <remarks>
        /// Assumes a TempFileStorage or similar as we're modifying the file to add "print css", which shouldn't be re-used once done.
        /// </remarks>
        private static async Task<MemoryStream> ConvertFormHtmlToTiffMemoryStreamAsync(TempFileStorage tempFileStorage, string tempFilePath, Stream htmlStream, Task timeoutTask, CancellationToken cancellation)
        {
            // Checking first means a task scheduled after the timeout has already fired does no
            // work at all.
            cancellation.ThrowIfCancellationRequested();
            // This checks the static TempFileStorage.TempDirectory, not the tempFilePath argument
            // used for the files below.
            if (!WorkViewUtilities.HasRightsToDirectoryEx(TempFileStorage.TempDirectory))
            {
                throw new Exception("Could not access Temp Directory \""
                    + TempFileStorage.TempDirectory
                    + "\". Make sure the Directory exists and that the Account Running the Process has rights to read / write from it.");
            }
            using (var htmlTempFile = tempFileStorage.CreateNewTempFile("html", tempFilePath))
            {
                using (var htmlTempStream = htmlTempFile.GetStream())
                {
                    // The caller's stream may have been read already, so both streams are rewound
                    // to copy the whole HTML from the start of the file.
                    htmlStream.Seek(0, SeekOrigin.Begin);
                    htmlTempStream.Seek(0, SeekOrigin.Begin);
                    // The inner using closes the temp stream before the browser opens the file by
                    // path, so the copied HTML is written out first.
                    htmlStream.CopyTo(htmlTempStream);
                }

                // The browser loads the page from the temp file path and uses the current thread's
                // UI culture.
                using (var browser = new ProxyBrowser(htmlTempFile.FilePath, Thread.CurrentThread.CurrentUICulture, true))
                {
                    // Hack to determine if we're dealing with a Unity or Image Form.
                    // This is important for being able to use the correct method of generating the TIFF.
                    IReadOnlyList<HtmlElement> formElements = await new HtmlDocument(browser).GetElementsByTagNameAsync("form");

                    HtmlElement formElement = null;
                    // Only the first form element with class "form" is used; any later ones are
                    // ignored.
                    foreach (var element in formElements)
                    {
                        if (await element.HasClassAsync("form"))
                        {
                            formElement = element;
                            break;
                        }
                    }

                    // If no such element exists, or its class attribute is null, control falls
                    // through to return null, which the caller reports as success.
                    if (formElement != null)
                    {
                        object formClass = await formElement.GetAttributeAsync("class");
                        if (formClass != null)
                        {
                            string formClassName = formClass.ToString();
                            // The substring checks run in order, so a class that contains both
                            // markers takes the Unity route.
                            if (formClassName.Contains("unityformelement"))
                            {
                                await WaitForFormInitAsync(browser, timeoutTask, cancellation);
                                return GetUnityFormTiffMemoryStream(tempFileStorage, browser, tempFilePath);
                            }
                            else if (formClassName.Contains("imageformelement"))
                            {
                                // Only image forms get the print-only style blocks, and they are
                                // applied before initialisation is awaited.
                                await ApplyPrintStyleBlocksAsync(browser, cancellation);
                                await WaitForFormInitAsync(browser, timeoutTask, cancellation);
                                return await GetImageFormTiffMemoryStreamAsync(tempFileStorage, browser, formElement, tempFilePath, cancellation);
                            }
                            else
                            {
                                // The form has a class attribute, but it contains neither marker.
                                throw new InvalidOperationException("Unidentifiable form type. This form may not be supported for printing via this method.");
                            }
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Loads the print service provider script and registers it. It then polls the page globals
        /// isFormFullyLoaded and firstError every 25 ms until the form reports loaded or an error
        /// appears. The loop has no limit of its own and otherwise ends only when the caller
        /// cancels the token at timeout.
        /// </summary>
        private static async Task WaitForFormInitAsync(ProxyBrowser proxyBrowser, Task timeoutTask, CancellationToken cancellation)
        {
            cancellation.ThrowIfCancellationRequested();
            //Initialize the ProxyBrowser with the JS Service Provider and the Form Print Service
            string printServiceProviderJavascript = await WebBrowserUtils.ReadTextFromEmbeddedResourceAsync(Assembly.GetExecutingAssembly(), PRINT_SERVICE_PROVIDER_RESOURCE_NAME);
            // The provider script must run before the next line, which constructs
            // FormPrintServiceProvider.
            await proxyBrowser.RunScriptWrappedInFunctionAsync(printServiceProviderJavascript);
            await proxyBrowser.RunScriptWrappedInFunctionAsync("setServiceProvider(new FormPrintServiceProvider());");

            object error = null;
            // Figure out at the end if there was a timeout or an error present.
            await Task.Run(async () =>
            {
                object result = await proxyBrowser.RunScriptAsync("isFormFullyLoaded");
                // The unboxing cast requires the script to return a bool; null or any other type
                // throws.
                var isFormFullyLoaded = (Boolean)result;
                result = await proxyBrowser.RunScriptAsync("firstError");
                error = result;
                // Any non-null firstError ends polling, even if the form also reports that it is
                // loaded.
                while (error == null && !isFormFullyLoaded)
                {
                    await Task.Delay(25);
                    result = await proxyBrowser.RunScriptAsync("isFormFullyLoaded");
                    isFormFullyLoaded = (Boolean)result;
                    result = await proxyBrowser.RunScriptAsync("firstError");
                    error = result;
                    cancellation.ThrowIfCancellationRequested();
                }
            }, cancellation);
            // A cancellation that arrives after the last poll surfaces here as
            // OperationCanceledException, not as a script error.
            cancellation.ThrowIfCancellationRequested();
            if (error != null)
            {
                // The cast assumes firstError holds a string; any other non-null type throws
                // InvalidCastException.
                throw new UnityFormScriptException("Script error encountered while rendering form: " + (string)error);
            }
        }
        /// <summary>
        /// Runs a script that applies only the print style blocks; its result is returned but the
        /// caller does not use it.
        /// </summary>
        private static async Task<object> ApplyPrintStyleBlocksAsync(ProxyBrowser proxyBrowser, CancellationToken cancellation)
        {
            cancellation.ThrowIfCancellationRequested();
            return await proxyBrowser.RunScriptAsync(HTMLUtil.GetJavascriptToOnlyApplyPrintStyleBlocks());
        }
        /// <summary>
        /// Prints the whole rendered page to a single temp PDF and converts that PDF to a TIFF. It
        /// then copies the TIFF into memory, so the temp files can be disposed while the returned
        /// stream stays usable.
        /// </summary>
        private static MemoryStream GetUnityFormTiffMemoryStream(TempFileStorage tempFileStorage, ProxyBrowser proxyBrowser, string tempFilePath)
        {
            using (var pdfTempFile = tempFileStorage.CreateNewTempFile(ExtensionString.pdf, tempFilePath))
            {
                proxyBrowser.PrintToPDF(pdfTempFile.FilePath);
                using (Stream pdfStream = pdfTempFile.GetStream())
                {
                    if (pdfStream == null)
                    {
                        throw new Exception("PDF File Stream is null");
                    }
                    int pageCount;
                    using (FileStream convertedTiffStream = PDFUtility.CreateTiffFromPDFStream(pdfStream, out pageCount))
                    {
                        if (convertedTiffStream == null)
                        {
                            throw new Exception("TIFF converted from PDF is null");
                        }
                        // The copy finishes before the FileStream and the PDF temp file are
                        // disposed by the enclosing usings.
                        return CopyStreamToMemoryStream(convertedTiffStream);
                    }
                }
            }
        }
        /// <summary>
        /// Captures an image form from its "page" elements, either by printing to PDF or by taking
        /// one screenshot per page. Both routes resize the browser to the page first, because only
        /// the visible area is captured.
        /// </summary>
        private static async Task<MemoryStream> GetImageFormTiffMemoryStreamAsync(TempFileStorage tempFileStorage, ProxyBrowser proxyBrowser, HtmlElement formElement, string tempFilePath, CancellationToken cancellation)
        {
            cancellation.ThrowIfCancellationRequested();
            // ImageForms are not shown in the browser as a continous form, but instead as a list of pages.
            IReadOnlyList<HtmlElement> children = await formElement.GetElementsByClassAsync("page");
            // We don't want the scrollbars, since its all virtual it doesn't affect the final tiff in anyway.
            await proxyBrowser.RunScriptWrappedInFunctionAsync("document.body.style.overflow = 'hidden';");

            // The PDF route is chosen by configuration. If the form has no page elements, the loop
            // never runs and the method returns null.
            if (IsPrintImageFormViaPDF)
            {
                foreach (HtmlElement child in children)
                {
                    cancellation.ThrowIfCancellationRequested();

                    Size childSize = await child.GetSizeAsync();
                    proxyBrowser.ChangeBrowserSize(childSize);
                    using (var pdfTempFile = tempFileStorage.CreateNewTempFile(ExtensionString.pdf, tempFilePath))
                    {
                        proxyBrowser.PrintToPDF(pdfTempFile.FilePath);
                        using (Stream pdfStream = pdfTempFile.GetStream())
                        {
                            if (pdfStream == null)
                            {
                                throw new Exception("PDF File Stream is null");
                            }

                            int pageCount;
                            using (FileStream convertedTiffStream = PDFUtility.CreateTiffFromPDFStream(pdfStream, out pageCount))
                            {
                                if (convertedTiffStream == null)
                                {
                                    throw new Exception("TIFF converted from PDF is null");
                                }

                                return CopyStreamToMemoryStream(convertedTiffStream);
                            }
                        }
                    }
                }
                return null;
            }

            // Every page screenshot is saved to this one TIFF path, so all pages share a single
            // temp file.
            using (var multipageTiffToWriteTo = tempFileStorage.CreateNewTempFile(ExtensionString.tiff, tempFilePath))
            {
                foreach (HtmlElement child in children)
                {
                    cancellation.ThrowIfCancellationRequested();

                    Size childSize = await child.GetSizeAsync();
                    // We can only capture the area visible in the browser, so change the browser size to the dimentions of the page.
                    proxyBrowser.ChangeBrowserSize(childSize);
                    // Since we're scrolling just the top of the page into view, we can leave the ScrollLogicalPositions to their default.
                    await child.ScrollToAsync(ScrollBehavior.instant);
                    // Each page gets its own PNG temp file, which is disposed once that page has
                    // been saved into the TIFF.
                    using (var pngTempFile = tempFileStorage.CreateNewTempFile(ExtensionString.png, tempFilePath))
                    {
                        // Take a "screenshot", which is just the content visible the browser.
                        proxyBrowser.ScreenshotPNG(pngTempFile.FilePath);
                        using (Stream pngStream = pngTempFile.GetStream())
                        {
                            using (IImage pageImage = Meldanix.Drawing.Image.FromStream(pngStream))
                            {
                                // Save the screenshot as a tiff image. We're putting all the pages into one file, the last one should be the complete document.
                                var imageProps = new ImageSaveProps
                                {
                                    FileType = ImageFileType.TIFF,
                                    FileName = multipageTiffToWriteTo.FilePath,
                                };
                                pageImage.SaveToFile(imageProps);
                            }
                        }
                    }
                }

                // The TIFF is read back only after the loop ends, so the stream reflects every
                // page that was saved.
                using (Stream tiffStream = multipageTiffToWriteTo.GetStream())
                {
                    return CopyStreamToMemoryStream(tiffStream);
                }
            }
        }
        /// <summary>
        /// Rewinds the source so its whole content is copied no matter where it was positioned,
        /// which requires a seekable stream. The returned stream is left at its end, so readers
        /// must rewind it; ToArray is unaffected by the position.
        /// </summary>
        private static MemoryStream CopyStreamToMemoryStream(Stream streamToCopy)
        {
            var memoryStream = new MemoryStream();
            memoryStream.Seek(0, SeekOrigin.Begin);
            streamToCopy.Seek(0, SeekOrigin.Begin);
            streamToCopy.CopyTo(memoryStream);
            return memoryStream;
        }

        /// <summary>
        /// Returns the timeout in seconds. A missing or empty setting gives 60, and an integer
        /// string such as "90" is returned as is. A non-numeric value such as "abc", or a
        /// configuration error, is logged and gives 60.
        /// </summary>
        public static int GetConfiguedTimeout()
        {
            int timeout;
            try
            {
                string timeoutStr = ConfigurationManager.AppSettings.Get(FORM_SAVE_TO_TIFF_TIMEOUT_KEY);
                if (!string.IsNullOrEmpty(timeoutStr))
                {
                    timeout = DEFAULT_TIMEOUT_SECONDS;
                    // A failed TryParse sets timeout to 0, so it is reset to 60 before logging.
                    // Zero would make the delay finish at once.
                    if (Int32.TryParse(timeoutStr, out timeout))
                    {
                        return timeout;
                    }
                    timeout = DEFAULT_TIMEOUT_SECONDS;
                    DiagnosticsLogger.WriteErrorMessage(string.Format("Unable to read configuration for {0}. Defaulting to {1}.", FORM_SAVE_TO_TIFF_TIMEOUT_KEY, timeout));
                    return timeout;
                }
                return DEFAULT_TIMEOUT_SECONDS;
            }
            catch (ConfigurationErrorsException)
            {
                DiagnosticsLogger.WriteErrorMessage(string.Format("Unable to read configuration for {0}. Defaulting to {1}.",
                    FORM_SAVE_TO_TIFF_TIMEOUT_KEY, DEFAULT_TIMEOUT_SECONDS));
                return DEFAULT_TIMEOUT_SECONDS;
            }
        }

        /// <summary>
        /// Reads the PDF-route switch with bool.TryParse, so "true" or "False" in any letter case
        /// works. A missing setting gives false, and an unparsable value such as "yes" or a
        /// configuration error is logged and gives false.
        /// </summary>
        private static bool IsPrintImageFormViaPDFMethod()
        {
            try
            {
                var printImageFormViaPDF = ConfigurationManager.AppSettings.Get(PRINT_IMG_FORM_VIA_PDF);
                if (!string.IsNullOrEmpty(printImageFormViaPDF))
                {
                    bool result = false;
                    if (bool.TryParse(printImageFormViaPDF, out result))
                    {
                        return result;
                    }
                    // After a failed TryParse the result is false, so the log message reports
                    // defaulting to False.
                    DiagnosticsLogger.WriteErrorMessage(string.Format("Unable to read configuration for {0}. Defaulting to {1}.", PRINT_IMG_FORM_VIA_PDF, result));
                    return result;
                }
                return false;
            }
            catch (ConfigurationErrorsException)
            {
                DiagnosticsLogger.WriteErrorMessage(string.Format("Unable to read configuration for {0}. Defaulting to {1}.",
                    PRINT_IMG_FORM_VIA_PDF, false));
                return false;
            }
        }
    }
}
