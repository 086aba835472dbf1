/*
 * Locates a local Datalogics installation, puts it on the process PATH and keeps one Datalogics
 * PDFL Library alive for the process. InitializePDFLibraryInstance climbs from the given directory
 * until it finds a Datalogics folder. It records that folder in FullyQualifiedDatalogicsPath and
 * prepends it to PATH after dropping existing Datalogics entries. With initOnThread it creates the
 * Library on a background worker, via HostingEnvironment in a web host and via Task.Run otherwise,
 * which holds it until a cancellation token fires. GetPDFLibrary derives its resource paths from
 * FullyQualifiedDatalogicsPath once, so it must run after the installation has been found.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Text;
using System.Web.Hosting;
using System.Threading.Tasks;
using System.Web;
using Datalogics.PDFL;
using Path = System.IO.Path;
using Meldanix.Logging;

namespace Meldanix.PDF
{
    public static class PDFLibrary
    {
        private static readonly string SEMI_COLON = ";";
        private static readonly string PATH = "PATH";
        private static readonly string DATALOGICS = "Datalogics";
        private static readonly string RENDER_BYPASS_KEY = "RENDER_BYPASS_KEY_PLACEHOLDER";
        /// <summary>
        /// Empty until the search succeeds; initializePaths reads it on its first call and caches
        /// what it builds from it.
        /// </summary>
        public static string FullyQualifiedDatalogicsPath = string.Empty;
        /// <summary>
        /// With a backslash separator this is \Datalogics, appended to each candidate directory
        /// during the search and to the found root.
        /// </summary>
        public static readonly string DatalogicsPath = string.Format("{0}{1}", Path.DirectorySeparatorChar, DATALOGICS);
        /// <summary>
        /// Relative suffixes joined to FullyQualifiedDatalogicsPath in initializePaths, so
        /// C:\app\Datalogics becomes C:\app\Datalogics\resources\Font.
        /// </summary>
        private static readonly string FontPath = string.Format("{0}resources{1}Font", Path.DirectorySeparatorChar, Path.DirectorySeparatorChar);
        private static readonly string CMapPath = string.Format("{0}resources{1}CMap", Path.DirectorySeparatorChar, Path.DirectorySeparatorChar);
        private static readonly string UnicodePath = string.Format("{0}resources{1}Unicode", Path.DirectorySeparatorChar, Path.DirectorySeparatorChar);
        private static readonly string JobOptionsPath = string.Format("{0}resources{1}JobOptions{2}Standard.joboptions", Path.DirectorySeparatorChar, Path.DirectorySeparatorChar, Path.DirectorySeparatorChar);

        private static List<string> _pdfFontPaths = null;
        private static string _cmapPath = string.Empty;
        private static string _unicodePath = string.Empty;
		/// <summary>
		/// Set directly when initOnThread is false, or by the background worker once the Library
		/// exists; read both outside and inside _syncLock.
		/// </summary>
		private static bool _isLibraryInitialized;
        private static object _syncLock = new object();
        private static string _jobOptionsFile = string.Empty;
        public static string JobOptionsFilename
        {
            get { return _jobOptionsFile; }
        }
        /// <summary>
        /// Never reset, so once the Windows worker signals it, any later wait on it returns at
        /// once.
        /// </summary>
        private static ManualResetEvent _datalogicsInitEvent = new ManualResetEvent(false);

        /// <summary>
        /// Returns whether initialization has completed. In the web branch the queued worker sets
        /// the flag later, so this can return false while the Library is still being created. If no
        /// installation is found, PATH is left untouched and false is returned.
        /// </summary>
        public static bool InitializePDFLibraryInstance(string libraryDirectory, bool initOnThread)
        {
            try
            {
				if (!_isLibraryInitialized)
				{
					lock (_syncLock)
					{
						// Checked again under the lock, so a caller that waited here skips setup
						// another thread already finished.
						if (!_isLibraryInitialized)
						{
							// Computed first but written to PATH only if the installation is
							// found.
							var updatedPath = removeDatalogicsFromSystemPathIfNecessary();
                            // The search starts at the parent of libraryDirectory: from
                            // C:\app\bin\x it checks C:\app\bin\Datalogics, then
                            // C:\app\Datalogics, then C:\Datalogics, stopping when
                            // GetDirectoryName returns null at the root.
                            var datalogicsFullDirectory = Path.GetDirectoryName(libraryDirectory);
                                while (!Directory.Exists(datalogicsFullDirectory + DatalogicsPath))
                                {
                                    datalogicsFullDirectory = Path.GetDirectoryName(datalogicsFullDirectory);
                                    if (string.IsNullOrEmpty(datalogicsFullDirectory))
                                    {
                                        ErrorViewerWriter.Write(new InvalidProgramException("Error: Could not find the local Datalogics installation, your system may not be able to perform PDF related actions."));
                                        // Leaving the loop with a null directory skips all setup
                                        // below.
                                        break;
                                    }
                                }
                                if (!string.IsNullOrEmpty(datalogicsFullDirectory))
                                {
                                    FullyQualifiedDatalogicsPath = datalogicsFullDirectory + DatalogicsPath;
                                    // Prepended so the found installation comes before every other
                                    // PATH entry; the change applies to this process only.
                                    updatedPath = string.Format("{0}{1}{2}", FullyQualifiedDatalogicsPath, SEMI_COLON, updatedPath);
                                    Environment.SetEnvironmentVariable(PATH, updatedPath, EnvironmentVariableTarget.Process);
                                    // Only the installation root goes into PATH; the three
                                    // resource suffixes logged here are joined to it later in
                                    // initializePaths.
                                    TraceLogWriter.Write("Adding Datalogics CMAP Path '{0}' to Environment PATH for process ID: {1}.",
                                        CMapPath,
                                        Process.GetCurrentProcess().Id);
                                    TraceLogWriter.Write("Adding Datalogics Unicode Path '{0}' to Environment PATH for process ID: {1}.",
                                        UnicodePath,
                                        Process.GetCurrentProcess().Id);
                                    TraceLogWriter.Write("Adding Datalogics Font Path '{0}' to Environment PATH for process ID: {1}.",
                                        FontPath,
                                        Process.GetCurrentProcess().Id);
                                    TraceLogWriter.Write("Adding Datalogics installation '{0}' to Environment PATH for process ID: {1}.",
                                        updatedPath,
                                        Process.GetCurrentProcess().Id);

                                    if (initOnThread)
                                    {
                                        InitializePDFLibraryOnThread();
                                    }
                                    else
                                    {
                                        // No Library is created on this branch; the flag only
                                        // records that PATH and FullyQualifiedDatalogicsPath are
                                        // set.
                                        _isLibraryInitialized = true;
                                    }
                                }                            
                        }
					}
				}
            }
            catch (LibraryException lEx)
            {
                // Logged and rethrown; other exceptions propagate unlogged.
                ErrorViewerWriter.WriteMessage(PDFLibraryExceptionParser.GetFormattedExceptionInformation(lEx));
                throw;
            }
            

            return _isLibraryInitialized;
        }

        /// <summary>
        /// Creates the Library on a long-lived worker and keeps it alive by blocking that worker on
        /// a cancellation token, disposing the Library only when the wait ends.
        /// </summary>
        private static void InitializePDFLibraryOnThread()
        {
            // A non-null AppDomainAppId means the code runs under ASP.NET, where the token
            // QueueBackgroundWorkItem hands in is signalled when the host shuts down.
            if (HttpRuntime.AppDomainAppId != null)
            {
                // This branch does not wait, so the caller may continue before the Library exists.
                HostingEnvironment.QueueBackgroundWorkItem((ct) =>
                {
                    var library = GetPDFLibrary();
                    _isLibraryInitialized = library != null;
                    TraceLogWriter.Write("Web Application initialized Datalogics on Thread ID: {0}", Thread.CurrentThread.ManagedThreadId.ToString());

                    ct.WaitHandle.WaitOne();

                    if (library != null)
                    {
                        TraceLogWriter.Write("Web Application stopped Datalogics on Thread ID: {0}", Thread.CurrentThread.ManagedThreadId.ToString());
                        library.Dispose();
                        library = null;
                    }
                });
            }
            else
            {
                // default(CancellationToken) can never be canceled, so the wait below holds the
                // task, and the Library with it, for the life of the process.
                var ct = default(CancellationToken);
                Task.Run(() =>
                    {
                        IDisposable library;
                        try
                        {
                            library = GetPDFLibrary();
                        }
                        catch
                        {
                            // Signals before rethrowing so the caller's WaitOne below cannot block
                            // forever; the exception stays in the task and _isLibraryInitialized
                            // remains false.
                            _datalogicsInitEvent.Set();
                            throw;
                        }
                        _isLibraryInitialized = library != null;
                        TraceLogWriter.Write("Windows Application initialized Datalogics on Thread ID: {0}", Thread.CurrentThread.ManagedThreadId.ToString());
                        // Signals before blocking so the caller can continue once the library
                        // exists; if GetPDFLibrary throws, the handler above signals instead.
                        _datalogicsInitEvent.Set();
                        try
                        {
                            ct.WaitHandle.WaitOne();
                        }
                        finally
                        {
                            if (library != null)
                            {
                                TraceLogWriter.Write("Windows Application stopped Datalogics Thread ID: {0}", Thread.CurrentThread.ManagedThreadId.ToString());
                                library.Dispose();
                                library = null;
                            }
                        }
                    }, ct);
                // Blocks the caller until the worker has either created the Library or failed.
                _datalogicsInitEvent.WaitOne();
            }
        }

        /// <summary>
        /// Passes the caller's key to the static Library.EnableLicensedBehavior, called
        /// independently of any Library instance.
        /// </summary>
        public static void SetBehavior(string bypassKey)
        {
            Library.EnableLicensedBehavior(bypassKey);
        }

        /// <summary>
        /// Builds a new Library from the cached resource paths and returns it as IDisposable, so
        /// whoever holds it must dispose it; both catches log and rethrow.
        /// </summary>
        public static IDisposable GetPDFLibrary()
        {
            Library library = null;
            try
            {
                // Must follow the installation search: the paths are cached on the first call, so
                // calling first with an empty FullyQualifiedDatalogicsPath leaves them as bare
                // \resources\Font-style suffixes.
                initializePaths();
                library = new Library(_pdfFontPaths, _cmapPath, _unicodePath, LibraryFlags.RetryFontManagerLoad);
                Library.EnableLicensedBehavior(RENDER_BYPASS_KEY);
                // XFA forms and relaxed syntax are enabled on every Library built here.
                library.AllowOpeningXFA = true;
                library.AllowRelaxedSyntax = true;
            }
            catch (LibraryException lEx)
            {
                ErrorViewerWriter.WriteMessage("Error Loading Datalogics PDF Toolkit: ");
                ErrorViewerWriter.WriteMessage(PDFLibraryExceptionParser.GetFormattedExceptionInformation(lEx));
                throw;
            }
            catch (Exception ex)
            {
                ErrorViewerWriter.WriteMessage("Error loading Datalogics PDF toolkit.  Please ensure that the Datalogics toolkit has been properly installed.");
                ErrorViewerWriter.WriteMessage(ex.Message);
                throw;
            }
            return library;
        }

        /// <summary>
        /// Runs once, keyed on _pdfFontPaths being null, and JobOptionsFilename stays empty until
        /// then.
        /// </summary>
        private static void initializePaths()
        {
            if (_pdfFontPaths == null)
            {
                _pdfFontPaths = new List<string>();
                _pdfFontPaths.Add(FullyQualifiedDatalogicsPath + FontPath);
                _unicodePath = FullyQualifiedDatalogicsPath + UnicodePath;
                _cmapPath = FullyQualifiedDatalogicsPath + CMapPath;
                _jobOptionsFile = FullyQualifiedDatalogicsPath + JobOptionsPath;
            }
        }

        /// <summary>
        /// Returns PATH without any entry containing Datalogics, leaving the prepended installation
        /// as the only Datalogics entry.
        /// </summary>
        private static string removeDatalogicsFromSystemPathIfNecessary()
        {
            var systemPath = Environment.GetEnvironmentVariable(PATH);
            // This first check is case-sensitive, so if it fails PATH is returned unchanged,
            // including any entry spelled in another case. PATH must be set, since a null value
            // throws NullReferenceException here.
            if (systemPath.Contains(DATALOGICS))
            {
                // Empty entries are dropped and every kept entry gets a trailing semicolon, so
                // A;C:\Datalogics;B becomes A;B;.
                var pathParts = systemPath.Split(new string[] { SEMI_COLON }, StringSplitOptions.RemoveEmptyEntries);
                var builder = new StringBuilder(systemPath.Length);
                foreach (var pathPart in pathParts)
                {
                    if (StringUtils.Contains(pathPart, DATALOGICS, StringComparison.OrdinalIgnoreCase))
                    {
                        TraceLogWriter.Write("Enviroment PATH variable already contains Datalogics installation location at '{0}'", pathPart);
                    }
                    else
                    {
                        builder.AppendFormat("{0};", pathPart);
                    }
                }
                return builder.ToString();
            }
            else
            {
                return systemPath;
            }
        }

    }
}
