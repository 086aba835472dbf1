/*
 * Runs an Analyzer inside a new application domain for each request and unloads that domain when
 * the request ends. The static RunCodeAnalysis creates a runner, which lazily builds the domain
 * and a proxy to an Analyzer in it, forwards the call, then disposes the runner. Roslyn assemblies
 * are loaded from resources embedded in this assembly through one AssemblyResolve handler,
 * attached to the calling domain for the call and to the new domain.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

namespace Meldanix.Unity.CodeAnalysis
{
    [Serializable]
    public class CodeAnalysisRunner : IDisposable
    {
        /// <summary>
        /// Simple names the resolve handler serves; each needs an embedded resource named
        /// "Meldanix.Unity.Common.&lt;name&gt;.dll".
        /// </summary>
        private static readonly List<string> embeddedAssemblies = new List<string>()
        {
            "Microsoft.CodeAnalysis.CSharp",
            "Microsoft.CodeAnalysis",
            "Microsoft.CodeAnalysis.VisualBasic",
        };

        private AppDomain _analyzerDomain;

        private Analyzer _analyzer;

        private bool _isDisposed;

        private CodeAnalysisRunner()
        {
        }

        public static AnalysisResult RunCodeAnalysis(string code,
                                                     IEnumerable<string> referencePaths,
                                                     CodeLanguage codeLanguage)
        {
            using (var caRunner = new CodeAnalysisRunner()) //dispose will unload the app domain
            {
                // The handler is removed in finally even if the analyzer throws; returning from
                // inside try still runs finally, and then Dispose.
                AppDomain.CurrentDomain.AssemblyResolve += AnalyzerDomain_AssemblyResolve;

                try
                {
                    return caRunner.getAnalyzer().RunCodeAnalysis(code, referencePaths, codeLanguage);
                }
                finally
                {
                    AppDomain.CurrentDomain.AssemblyResolve -= AnalyzerDomain_AssemblyResolve;
                }
            }
        }

        /// <summary>
        /// The domain and proxy are created on first use and reused after that; a disposed runner
        /// throws instead of creating a new domain.
        /// </summary>
        private Analyzer getAnalyzer()
        {
            if (_isDisposed)
            {
                throw new ObjectDisposedException(this.GetType().Name);
            }

            if (_analyzer == null)
            {
                if (_analyzerDomain == null)
                {
                    _analyzerDomain = createAppDomain();
                    _analyzerDomain.AssemblyResolve += AnalyzerDomain_AssemblyResolve;
                }

                // Analyzer is a MarshalByRefObject, so the unwrapped value is a proxy and every
                // call on it runs inside the new domain.
                _analyzer = (Analyzer)_analyzerDomain.CreateInstanceAndUnwrap(typeof(Analyzer).Assembly.FullName, typeof(Analyzer).FullName);
            }

            return _analyzer;
        }

        /// <summary>
        /// Returns null for unlisted names so other resolution can proceed; listed names are loaded
        /// from the raw bytes of the embedded DLL.
        /// </summary>
        internal static Assembly AnalyzerDomain_AssemblyResolve(object sender, ResolveEventArgs args)
        {
            var analyzerAssemblyName = new AssemblyName(args.Name).Name;
            if (embeddedAssemblies.Contains(analyzerAssemblyName))
            {
                using (var stream = Assembly.GetExecutingAssembly()
                           .GetManifestResourceStream("Meldanix.Unity.Common." + analyzerAssemblyName + ".dll"))
                {
                    var length = stream.Length;
                    var data = new byte[length];
                    // The checked cast throws OverflowException for a resource longer than
                    // int.MaxValue bytes instead of wrapping to a negative count.
                    stream.Read(data, 0, checked((int)length));
                    return Assembly.Load(data);
                }
            }

            return null;
        }

        private AppDomain createAppDomain()
        {
            //domain creation shouldn't fail. (nothing will be set in AppDomainSetup).
            return AppDomain.CreateDomain("Code analysis compilation app domain");
        }

        private void cleanUpAppDomain()
        {
            if (_analyzerDomain != null)
            {
                AppDomain.Unload(_analyzerDomain);
                _analyzerDomain = null;
            }
        }

        private void cleanUpAnalyzer()
        {
            if (_analyzer != null)
            {
                _analyzer.Dispose();
                _analyzer = null;
            }
        }

        #region IDisposable Support

        // This code added to correctly implement the disposable pattern.
        public void Dispose()
        {
            // Do not change this code. Put cleanup code in Dispose(bool disposing) below.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The analyzer is disposed before the unload because its Dispose runs through the proxy
        /// inside that domain, which must still exist.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!_isDisposed)
            {
                cleanUpAnalyzer();
                cleanUpAppDomain();
                _isDisposed = true;
            }
        }

        #endregion
    }
}
