using Meldanix.Logging;
using Meldanix.Localization;
using Meldanix.Unity.CodeAnalysis;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.CodeDom.Compiler;
using System.IO;
using System.Linq;
using System.Text;
using System.Reflection;
using Microsoft.CodeAnalysis;
using Microsoft.CodeAnalysis.Text;
using System.Collections.Immutable;
using System.Runtime.Remoting;
using Meldanix.Unity.Common.Compilation.CompilerServices;

namespace Meldanix.Unity.Common.Compilation
{
    /// <summary>
    /// Serializable so it can cross the remoting boundary into and out of the compilation
    /// AppDomain. It holds the handler's full type name and the full names of the event interfaces
    /// it implements.
    /// </summary>
    [Serializable]
    public class UnityHandler
    {

        private string _class;
        private List<string> _interfaces;

        public UnityHandler(string className)
        {
            _class = className;
            _interfaces = new List<string>();
        }

        public string Class 
        {
            get { return _class; }
            internal set { _class = value; }
        }
        public List<string> Interfaces
        {
            get { return _interfaces; }
            internal set { _interfaces = value; }
        }
    }


    /// <summary>
    /// Compiles Unity scripts.
    /// </summary>
    public class RemoteCompiler : MarshalByRefObject, IDisposable
    {
        /// <summary>
        /// Set once by Dispose. Every public entry point checks it through verifyNotDisposed.
        /// </summary>
        private bool _isDisposed = false;

        /// <summary>
        /// Name of Meldanix.Logging.dll assembly. Used to ensure that this specific logging dll is
        /// loaded into the compilation AppDomain.
        /// </summary>
        public static readonly string MeldanixLoggingAssemblyName = "Meldanix.Logging";

        /// <summary>
        /// Creates a new RemoteCompiler.
        /// </summary>
        public RemoteCompiler()
            : this(new CompilerServicesFactory(), new CodeAnalysisServicesFactory())
        {
        }

        /// <summary>
        /// Dynamic assembly collection.
        /// </summary>
        private readonly Dictionary<string, System.Reflection.Assembly> preloadedDomainAssemblies = new Dictionary<string, System.Reflection.Assembly>();

        /// <summary>
        /// Creates a new RemoteCompiler, using the specified services factories.
        /// </summary>
        /// <param name="compilerServicesFactory">Factory for providing compiler services associated with the target
        /// scripting language</param>
        /// <param name="codeAnalysisServicesFactory">Factory for providing code analysis services associated with the target
        /// scripting language</param>
        public RemoteCompiler(ICompilerServicesFactory compilerServicesFactory, ICodeAnalysisServicesFactory codeAnalysisServicesFactory)
        {
            // Services are created per call for the requested language, so one compiler instance
            // serves both C# and VB.NET.
            CompilerServicesFactory = compilerServicesFactory;
            CodeAnalysisServicesFactory = codeAnalysisServicesFactory;

            // Find all non-GAC assemblies that are already loaded into this app domain, and store them for later referencing if assemblies
            // cannot be resolved through standard .NET mechanisms.
            preloadedDomainAssemblies =
                AppDomain.CurrentDomain.GetAssemblies()
                .Where(assembly => !assembly.GlobalAssemblyCache)
                .ToDictionary(assembly => assembly.GetName().Name, assembly => assembly);

            // Handle domain management events.
            AppDomain.CurrentDomain.AssemblyResolve += AppDomain_AssemblyResolve;
            // The AssemblyResolve handler is subscribed here and never removed. It lives as long
            // as this AppDomain, which is why cleanup is tied to DomainUnload.
            AppDomain.CurrentDomain.DomainUnload += AppDomain_DomainUnload;

        }

        /// <summary>
        /// Factory for grabbing compiler services for the target language.
        /// </summary>
        private ICompilerServicesFactory CompilerServicesFactory
        {
            get;
        }

        /// <summary>
        /// Factory for grabbing code analysis services for the target language.
        /// </summary>
        private ICodeAnalysisServicesFactory CodeAnalysisServicesFactory
        {
            get;
        }

        #region Public methods
        /// <summary>
        /// Validates that a compiled assembly is ready to be published.
        /// </summary>
        /// <param name="projectID">The Unity Script project ID, which is staying constant for 
        /// a specific script being edited over versions</param>
        /// <param name="projectVersion">The current version of the Unity Script in edit, this is 
        /// different for different versions and should be more than zero</param>
        /// <param name="projectType">The type of Unity Script project, i.e. a library or a scripted operation</param>
        /// <param name="previousHandler">The last published version's handler which whom we compare to make sure there is
        /// no change in the event type</param>
        /// <param name="compilationResults">Stores the results of the operation.</param>
        /// <returns><c>false</c> if the validation result obtained through the validator is an error</returns>
        public bool ValidateCompiledAssembly(UnityHandler previousHandler, long projectID, long projectVersion, ProjectType projectType, ref CompilationResults compilationResults)
        {
            // Runs in the compilation domain. compilationResults is passed by ref, so errors added
            // during validation are returned to the remote caller.
            verifyNotDisposed();
            bool result = ProjectValidation.ValidateCompiledAssembly(projectID, projectVersion, projectType, previousHandler, compilationResults);

            return result;
        }


        /// <summary>
        /// Attempts to compile the given script into the given .NET language.
        /// </summary>
        /// <param name="fileName">Name of the output file.</param>
        /// <param name="referencePaths">Paths to the referenced assemblies.</param>
        /// <param name="code">The code to compile.</param>
        /// <param name="language">The language to compile to.</param>
        /// <param name="performCodeAnalaysis">Whether code analysis check should be performed</param>
        /// <param name="compilationResults">Stores the results of the operation.</param>
        /// <returns><c>false</c> if the compilation failed.</returns>
        internal bool TryCompile(string fileName, string[] referencePaths, string[] code, ScriptLanguage language,
            bool performCodeAnalaysis, out CompilationResults compilationResults)
        {
            verifyNotDisposed();

            try
            {
                // Load services for the specified language
                var services = CompilerServicesFactory.GetCompilerServices(language);

                // Create compilation string and options
                var compilationOptions = services.CreateCompilationOptions();
                // Roslyn needs mscorlib among the references, so it is added here when the caller
                // did not supply it.
                var references = services.GetReferenceMetadataFromPaths(getReferencesWithMsCorLib(referencePaths));
                var trees = services.GenerateSyntaxTrees(code);

                TraceLogWriter.Write("Compiling Assembly...");

                // Compile to dll
                string assemblyName = Path.GetFileNameWithoutExtension(fileName);
                var compilation = services.CreateCompilation(assemblyName, trees, references, compilationOptions);

                CompilationIssues compilerIssues = services.GetCompilationIssues(compilation);

                TraceLogWriter.Write($"Found {compilerIssues.AllIssues.Count} diagnostic issues during compilation:");
                var errorText = new StringBuilder();
                foreach (var issue in compilerIssues.AllIssues)
                {
                    string traceText = issue.ToString();
                    errorText.AppendLine(traceText);
                    TraceLogWriter.Write(traceText);
                }
                // Only errors and warnings become CompilerErrors. Info diagnostics are kept only
                // in the logged errorText.
                var compilerErrors = new CompilerErrorCollection(compilerIssues.Errors.Concat(compilerIssues.Warnings)
                    .Select(d => d.ToCompilerError()).ToArray());


                // Perform code analysis checks to find out if there are any unsupported namespace access
                if (performCodeAnalaysis)
                {
                    // Code analysis needs a compilation without errors, so analysis is skipped
                    // when compilation itself failed.
                    if (!compilerErrors.HasErrors)
                    {
                        var codeAnalysisErrors = performCodeAnalysis(language, code, compilation, trees);
                        foreach (CompilerError e in codeAnalysisErrors)
                        {
                            string traceText = e.ToString();
                            errorText.AppendLine(traceText);

                            TraceLogWriter.Write(traceText);
                            compilerErrors.Add(e);
                        }
                    }
                }

                // Code-analysis entries marked as warnings do not fail the compile. Only entries
                // that are not warnings do.
                bool operationSuccess = !compilerErrors.HasErrors;

                CompiledAssembly assembly = null;
                if (operationSuccess)
                {
                    // The .xml and .pdb files are written next to the output dll and share its
                    // base name. For example, c:\out\Foo.dll also produces c:\out\Foo.xml and
                    // c:\out\Foo.pdb.
                    string xmlFilename = Path.GetFileNameWithoutExtension(fileName) + ".xml";
                    string xmlFilePath = Path.Combine(Path.GetDirectoryName(fileName), xmlFilename);
                    string debugFilename = Path.GetFileNameWithoutExtension(fileName) + ".pdb";
                    string debugFilePath = Path.Combine(Path.GetDirectoryName(fileName), debugFilename);

                    services.EmitAssembly(compilation, fileName, debugFilePath, xmlFilePath);

                    // Find the compiled assembly and pull out relevant information for the caller.
                    var compiledAssembly = reflectionOnlyLoadAssembly(fileName, referencePaths);
                    // The compiled assembly is loaded reflection-only, so the handlers can be read
                    // without running the script.
                    assembly = new CompiledAssembly(compiledAssembly.GetName(), fileName, debugFilePath, compiledAssembly.ImageRuntimeVersion, false);

                    TraceLogWriter.Write("Run time version of the unity script compiled assembly: {0}",
                        compiledAssembly.ImageRuntimeVersion);
                    appendHandlers(compiledAssembly, assembly.Handlers);
                }

                compilationResults = new CompilationResults(errorText.ToString(), compilerErrors, assembly);
                TraceLogWriter.Write("Compilation completed.");

                return operationSuccess;
            }
            catch (Exception ex)
            {
                // Any failure, including a failed emit or load, is reported through errorText with
                // an empty error collection and no assembly. Callers must check the return value,
                // not just HasErrors.
                var errorMessages = new StringBuilder(ex.ToString());
                // Check whether this is a TypeLoadException, in which case we should capture and log the loader errors as well.
                var reflectionTypeException = ex as ReflectionTypeLoadException;
                if (reflectionTypeException != null)
                {
                    // ReflectionTypeLoadException hides the real causes in LoaderExceptions. Each
                    // one is appended so the actual load failure is visible.
                    foreach (var loaderException in reflectionTypeException.LoaderExceptions)
                    {
                        errorMessages.AppendLine().AppendLine(loaderException.ToString());
                    }
                }

                compilationResults = new CompilationResults(errorMessages.ToString(), new CompilerErrorCollection(), null);
                TraceLogWriter.Write("Unexpected exception occurred during compilation of unity script: {0}. Exception Message: {1}",
                    fileName, ex.Message);
                TraceLogWriter.Write("Exception stack trace: {0}", ex.StackTrace);
                return false;
            }
        }

        /// <summary>
        /// Performs code analysis on the given file.
        /// </summary>
        /// <param name="language">Language the script is written in</param>
        /// <param name="code">The collection of code strings for the script</param>
        /// <param name="compilation">The current compilation</param>
        /// <param name="trees">List of syntax trees</param>
        /// <returns>Collection of compiler errors (codes with security issues)</returns>
        private CompilerErrorCollection performCodeAnalysis(ScriptLanguage language, string[] code, Microsoft.CodeAnalysis.Compilation compilation, IReadOnlyList<SyntaxTree> trees)
        {

            // Code strings and syntax trees are paired by index. A count mismatch would pair
            // source text with the wrong tree, so it throws.
            if (code.Length != trees.Count)
            {
                TraceLogWriter.Write($"{code.Length} code files.");
                TraceLogWriter.Write($"{trees.Count} syntax trees.");
                throw new ArgumentException("Cannot perform code analysis: number of code files does not match number of syntax trees");
            }

            TraceLogWriter.Write("Performing code analysis.");
            ICodeAnalysisServices services = CodeAnalysisServicesFactory.GetCodeAnalysisServices(language);

            // Result list for code analysis
            var codeAnalysisList = new CompilerErrorCollection();

            for (int i=0; i<code.Length; i++)
            {
                TraceLogWriter.Write($"Analyzing file {i+1} of {code.Length}");
                var errorList = services.RunCodeAnalysis(compilation, trees[i], code[i]);
                codeAnalysisList.AddRange(errorList);
            }

            TraceLogWriter.Write("Code analysis complete.");

            return codeAnalysisList;
        }


        /// <summary>
        /// Loads an assembly and its referenced assemblies.
        /// </summary>
        /// <param name="assemblyPath">The assembly to load.</param>
        /// <param name="referencePaths">The references of the assembly to load.</param>
        /// <returns>The loaded assembly.</returns>
        private Assembly reflectionOnlyLoadAssembly(string assemblyPath, string[] referencePaths)
        {
            // All references are loaded reflection-only first so the script assembly's types can
            // be resolved when it is inspected.
            foreach (var reference in referencePaths)
            {
                // If we want to load reference assemblies, that's fine, but
                // we don't want to load Meldanix.Unity because
                // then it could think we're running, which we're really not.
                if (string.Compare(Path.GetFileName(reference), "Meldanix.Unity.dll", true) == 0)
                {
                    // Meldanix.Unity.dll is not loaded from the reference path. The instance
                    // already in this domain must be present, or compilation fails here.
                    if (MeldanixUnityAssembly.Instance == null)
                    {
                        TraceLogWriter.Write("Could not load Meldanix.Unity.dll into app domain");
                        throw new ApplicationException("Failed to load Meldanix.Unity.dll in the compilation AppDomain.");
                    }
                }
                else
                {
                    TraceLogWriter.Write(
                        "Loading Unity Script referenced assembly into app domain: {0}", reference);
                    Assembly.ReflectionOnlyLoadFrom(reference);
                }
            }
            TraceLogWriter.Write(
                "Loading Unity Script assembly into app domain: {0}", assemblyPath);

            return Assembly.ReflectionOnlyLoadFrom(assemblyPath);
        }

        /// <summary>
        /// Appends the Unity Handlers of a reflection-only Assembly to the given list.
        /// </summary>
        /// <param name="assembly">The assembly to analyze.</param>
        /// <param name="list">The list receiving the handlers of the passed in assembly.</param>
        private void appendHandlers(Assembly assembly, List<UnityHandler> list)
        {
            foreach (var type in assembly.GetTypes())
            {
                // A type must be assignable to IUnityEvent and also match at least one specific
                // event interface. A type that implements only the base interface is not listed as
                // a handler.
                if (MeldanixUnityAssembly.IUnityEvent.IsAssignableFrom(type))
                {
                    UnityHandler handler = new UnityHandler(type.FullName);
                    TraceLogWriter.Write("Found handler '{0}' in the assembly '{1}'", type.FullName, assembly.FullName);
                    foreach (var iface in MeldanixUnityAssembly.IUnityEventInterfaces)
                    {
                        if (iface.IsAssignableFrom(type))
                        {
                            handler.Interfaces.Add(iface.FullName);
                            TraceLogWriter.Write("Found Interface '{0}' for handler '{1}' in the assembly '{2}'", iface.FullName, type.FullName, assembly.FullName);
                        }
                    }

                    if (handler.Interfaces.Count > 0)
                    {
                        list.Add(handler);
                    }
                }
            }
        }

        /// <summary>
        /// Given references to other assemblies, return a set where mscorlib is guaranteed to be
        /// included. Roslyn requires a reference to mscorlib, so we add it in here if it is not already included.
        /// </summary>
        /// <param name="referencePaths">the original reference paths</param>
        /// <returns>a set of the passed-in paths, always containing mscorlib.dll</returns>
        private static HashSet<string> getReferencesWithMsCorLib(IEnumerable<string> referencePaths)
        {
            // Duplicate paths differing only in case collapse into one entry. Any path ending in
            // mscorlib.dll counts as already present.
            var refs = new HashSet<string>(referencePaths, StringComparer.OrdinalIgnoreCase);
            bool hasMscorlib = refs.Any(p => p.EndsWith("mscorlib.dll", StringComparison.OrdinalIgnoreCase));
            if (!hasMscorlib)
            {
                refs.Add(getMsCorLibPath());
            }

            return refs;
        }

        /// <summary>
        /// Returns the path to where mscorlib is located on this machine.
        /// </summary>
        /// <returns>mscorlib path on this machine</returns>
        private static string getMsCorLibPath()
        {
            // This is the location of the mscorlib loaded by the current runtime, so scripts
            // compile against the same framework version that hosts the compiler.
            return typeof(object).Assembly.Location;
        }

        /// <summary>
        /// Verifies the current state of this RemoteCompiler to determine if it is disposed.
        /// </summary>
        private void verifyNotDisposed()
        {
            if (_isDisposed == true)
            {
                throw new ObjectDisposedException($"RemoteCompiler");
            }
        }

        #endregion

        #region Domain management methods

        /// <summary>
        /// Attempts to resolve any assembly load failures for assemblies inside of the compilation app domain by returning
        /// a matching non-GAC assembly that was already loaded into the app domain when this compiler was created.
        /// </summary>
        /// <param name="sender">Sender object (usually the AppDomain object)</param>
        /// <param name="args">Information about the failed assembly load and assembly referencing it</param>
        /// <returns>The resolved assembly, if possible</returns>
        private Assembly AppDomain_AssemblyResolve(object sender, ResolveEventArgs args)
        {
            // Matching uses only the simple name, so version, culture and public key token in the
            // request are ignored.
            var requestedAssembly = new AssemblyName(args.Name);

            string name = requestedAssembly.Name;
            if (preloadedDomainAssemblies.ContainsKey(name))
            {
                return preloadedDomainAssemblies[name];
            }

            return null;
        }

        /// <summary>
        /// Performs any additional cleanup actions upon app domain unload
        /// </summary>
        /// <param name="sender">Sender object (usually the AppDomain object)</param>
        /// <param name="e">Empty event args object</param>
        private void AppDomain_DomainUnload(object sender, EventArgs e)
        {
            // The loggers are closed when the domain unloads so log output from the compilation
            // domain is flushed.
            Logger.CloseLoggers();
        }

        #endregion

        #region IDisposable Support

        /// <summary>
        /// Disposes this <see cref="RemoteCompiler"/>
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // This is idempotent: repeated Dispose calls disconnect from remoting only once.
            if (!_isDisposed)
            {
                // Disconnect this object from remoting so it can be collected
                RemotingServices.Disconnect(this);
                _isDisposed = true;
            }
        }
        #endregion
    }
}
