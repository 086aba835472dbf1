using System;
using System.IO;

namespace Meldanix.Unity.Common.Compilation
{
    /// <summary>
    /// Compiles and validates Unity scripts through a RemoteCompiler in an AppDomain of its own,
    /// so the reflection-only loaded script assemblies go away when the helper is disposed. The
    /// output goes to DomainPath, a new folder that outlives the helper: the caller reads the
    /// compiled files from it and deletes it.
    /// </summary>
    public class CompilationHelper : IDisposable
    {
        private AppDomain _domain;
        private RemoteCompiler _compiler;

        public CompilationHelper()
        {
            DomainPath = Path.Combine(Path.GetTempPath(), "UnityCompilation", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(DomainPath);

            AppDomainSetup current = AppDomain.CurrentDomain.SetupInformation;
            var setup = new AppDomainSetup
            {
                ApplicationBase = current.ApplicationBase,
                PrivateBinPath = current.PrivateBinPath,
                ConfigurationFile = current.ConfigurationFile
            };
            _domain = AppDomain.CreateDomain("UnityCompilation" + Path.GetFileName(DomainPath), null, setup);
            _compiler = (RemoteCompiler)_domain.CreateInstanceAndUnwrap(
                typeof(RemoteCompiler).Assembly.FullName, typeof(RemoteCompiler).FullName);
        }

        /// <summary>
        /// The folder the compilation writes to.
        /// </summary>
        public string DomainPath { get; }

        /// <summary>
        /// Compiles the code of a project version into DomainPath.
        /// </summary>
        /// <returns><c>false</c> if the compilation failed.</returns>
        public bool TryCompile(long projectID, long projectVersion, string[] referencePaths, string[] code,
            ScriptLanguage language, bool performCodeAnalysis, out CompilationResults compilationResults)
        {
            verifyNotDisposed();
            string fileName = Path.Combine(DomainPath, string.Format("{0}{1}-Version{2}.dll",
                Constants.SCRIPT_ASSEMBLY_NAME_PATTERN, projectID, projectVersion));
            return _compiler.TryCompile(fileName, referencePaths, code, language, performCodeAnalysis, out compilationResults);
        }

        /// <summary>
        /// Validates a compiled assembly before it is published; failures are added to the
        /// results' errors.
        /// </summary>
        /// <returns><c>false</c> if the validation failed.</returns>
        public bool ValidateCompiledAssembly(long projectID, long projectVersion, ProjectType projectType,
            UnityHandler previousHandler, ref CompilationResults compilationResults)
        {
            verifyNotDisposed();
            return _compiler.ValidateCompiledAssembly(previousHandler, projectID, projectVersion, projectType, ref compilationResults);
        }

        public void Dispose()
        {
            if (_domain != null)
            {
                _compiler.Dispose();
                AppDomain.Unload(_domain);
                _compiler = null;
                _domain = null;
            }
        }

        private void verifyNotDisposed()
        {
            if (_domain == null)
            {
                throw new ObjectDisposedException("CompilationHelper");
            }
        }
    }
}
