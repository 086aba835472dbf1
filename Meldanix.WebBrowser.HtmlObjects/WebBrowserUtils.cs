using System;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;

namespace Meldanix.WebBrowser.HtmlObjects
{
    /// <summary>
    /// A static class that provides utilities for web browsing
    /// </summary>
    public static class WebBrowserUtils
    {
        #region Constants

        public const string CHROMIUM = "Chromium";
        public const string CEFSHARP = "CefSharp";
        public const string LOG_NAME = "Meldanix_" + CEFSHARP + "_Log";
        public const string LIBCEF_DLL = "libcef.dll";
        public const string CACHE = "Cache";
        public const string LOG_EXT = ".log";
        public const string LOCALES = "locales";
        public const string CEF_USERDATA_SUBFOLDER = "CEF\\User Data";
        public const string BROWSER_SUBPROCESS = CEFSHARP + ".BrowserSubprocess.exe";

        #endregion // Constants

        #region Public data

        /// <summary>
        /// The default location for the browser
        /// </summary>
        public const string DEFAULT_LOCATION = "about:blank";
        
        /// <summary>
        /// Chromium initialization option for disabling GPU processing
        /// </summary>
        public const string DISABLE_GPU = "disable-gpu";

        /// <summary>
        /// Chromium intialization option for disabling GPU compositing
        /// </summary>
        public const string DISABLE_GPU_COMPOSITING = "disable-gpu-compositing";

        /// <summary>
        /// Chromium initialization option for disabling GPU sync
        /// </summary>
        public const string DISABLE_GPU_VSYNC = "disable-gpu-vsync";

        /// <summary>
        /// Chromium initialization option for forcing accessibilty information to be built
        /// </summary>
        public const string FORCE_RENDERER_ACCESSIBLITY = "force-renderer-accessibility";

        /// <summary>
        /// In case this library was loaded in an AppDomain different from the one where it was found, this is where the chromium DLL should be loaded from
        /// </summary>
        public static readonly string ChromiumDLLPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, CHROMIUM);

        /// <summary>
        /// From the Cef.cs file in CefSharp, this is where temp files such as the cache, logfiles, and perhaps log information will be written to.
        /// </summary>
        public static string CefTempPath
        {
            get
            {
                // Get the ONBASETEMP environment variable and use that as the base path for the Chromium temp path.
                // If there is no ONBASETEMP, just fall back to the temp
                string tempPath = Environment.GetEnvironmentVariable("ONBASETEMP");

                // An empty value is treated like an unset one.
                if (string.IsNullOrEmpty(tempPath))
                {
                    // This fallback returns TEMP itself without the CefSharp subfolder, unlike the
                    // ONBASETEMP branch; it is null when TEMP is unset too.
                    return (Environment.GetEnvironmentVariable("TEMP"));
                }

                // For example, ONBASETEMP of C:\Work gives C:\Work\CefSharp.
                return Path.Combine(tempPath, CEFSHARP);
            }
        }

        #endregion // Public data

        #region Functions

        /// <summary>
        /// Adds startup code to make sure the web browser is set up to resolve assembly residences for the web browser and shouldn't crash
        /// </summary>
        public static WebBrowserInitializationScope PrepareToUseMeldanixWebBrowser()
        {
            // Each call adds a reference to the shared resolve setup; the caller owns the returned
            // scope and must dispose it.
            return new WebBrowserInitializationScope();
        }

        /// <summary>
        /// Asynchronously reads text from a specified embedded resource file
        /// </summary>
        /// <param name="resourceAssembly">The assembly that contains the embedded resource</param>
        /// <param name="embeddedResourceName">The name of the embedded resource to read</param>
        /// <returns>The contents of the specified embedded resource.</returns>
        /// <exception cref="FileNotFoundException"/>
        public static async Task<string> ReadTextFromEmbeddedResourceAsync(Assembly resourceAssembly, string embeddedResourceName)
        {
            // GetManifestResourceStream returns null for an unknown name, and the StreamReader
            // constructor then throws ArgumentNullException rather than FileNotFoundException.
            using (Stream stream = resourceAssembly.GetManifestResourceStream(embeddedResourceName))
            {
                // Disposing the reader also closes the stream; the outer using then disposes it a
                // second time, which streams tolerate.
                using (StreamReader reader = new StreamReader(stream))
                {
                    // ConfigureAwait(false) lets the continuation run off the UI thread, so
                    // callers blocking on the result do not deadlock.
                    return await reader.ReadToEndAsync().ConfigureAwait(false);
                }
            }
        }

        /// <summary>
        /// Generates a unique working JavaScript object name.  The name should be safe to use as a client-side variable to hold
        /// a proxy (.NET object) in JavaScript code running in the browser
        /// </summary>
        /// <returns>A unique working JavaScript object name</returns>
        public static string GenerateUniqueJavaScriptObjectName()
        {
            // The GUID without dashes is 32 hex characters, so the name holds only letters, digits
            // and an underscore and starts with a non-digit, which makes it a valid JavaScript
            // identifier.
            return "_meldanixWebObj" + Guid.NewGuid().ToString().Replace("-", string.Empty);
        }

        #endregion // Functions
    }
}
