/*
 * Compiles a code project in two stages and reports success only when both pass. First it gathers
 * the source texts and the resolved reference paths and hands them to a CompilationHelper, whose
 * domain directory is registered with the assembly cache for later cleanup. If compilation
 * succeeds, it looks up the handler registered for the project's ID and version and validates the
 * compiled assembly against that handler. Whatever the outcome, error codes in the results are
 * then rewritten into readable resource messages and traced.
 */
using Meldanix.Logging;
using Meldanix.Unity.Common;
using Meldanix.Unity.Common.Compilation;
using Meldanix.Unity.Common.Properties;

using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Permissions;

namespace Meldanix.Unity.Configuration
{
    /// <summary>
    /// Handles the plumbing for the compilation of code projects
    /// </summary>
    public class ProjectCompilation
    {
        private IUnityConfiguration _unityConfiguration;

        /// <summary>
        /// Comes from the configuration and is used both to register compilation directories for
        /// cleanup and to resolve reference DLL paths.
        /// </summary>
        private AssemblyCache _assemblyCache;

        /// <summary>
        /// Constructor for the ProjectCompilation
        /// </summary>
        /// <param name="unityConfiguration">The Unity configuration</param>
        public ProjectCompilation(IUnityConfiguration unityConfiguration)
        {
            _unityConfiguration = unityConfiguration;
            // The cache reference is read only once, so later compilations use the cache that
            // existed when this object was constructed.
            _assemblyCache = unityConfiguration.AssemblyCache;
        }

        /// <summary>
        /// Tries to compile a script code project
        /// </summary>
        /// <param name="project">The code project</param>
        /// <param name="compilationResults">The compilation results</param>
        /// <returns>
        ///     true if successful
        /// </returns>
        public bool TryCompile(
            CodeProject project,
            out CompilationResults compilationResults,
            out string compilationPath)
        {
            // Code analysis is switched off for this overload.
            return TryCompile(
                project,
                false,
                out compilationResults,
                out compilationPath);
        }

        /// <summary>
        /// Tries to compile a script code project
        /// </summary>
        /// <param name="project">The code project</param>
        /// <param name="performCodeAnalysis">Value indicating if code analysis should be performed</param>
        /// <param name="compilationResults">The compilation results</param>
        /// <returns>
        ///     true if successful
        /// </returns>
        public bool TryCompile(
            CodeProject project,
            bool performCodeAnalysis,
            out CompilationResults compilationResults,
            out string compilationPath)
        {
            // Source texts stay in the same order as project.Files, and a project with no files
            // gives an empty array.
            string[] sourceCodeArray = getCodeFiles(project);
            string[] referencesPaths = getReferencePaths(project);
            bool success = false;
            // If compilation fails, validation never runs and this stays false, so the method
            // returns false.
            bool validationResult = false;

            using (CompilationHelper compilationHelper = new CompilationHelper())
            {
                // The directory is registered before compiling, so it is tracked even when
                // compilation fails. compilationPath is also set on failure.
                _assemblyCache.AddCleanupDirectory(compilationHelper.DomainPath);
                compilationPath = compilationHelper.DomainPath;

                success = compilationHelper.TryCompile(
                    project.ID,
                    project.Version,
                    referencesPaths,
                    sourceCodeArray,
                    project.Language,
                    performCodeAnalysis,
                    out compilationResults);

                if (success)
                {
                    TraceLogWriter.Write("Compilation of unity script '{0}' is successfull. Retrieving handlers by project version.", compilationResults.Assembly.Name);
                    // The handler is looked up by the same ID and version that were passed to the
                    // compiler.
                    UnityHandler handler = _unityConfiguration.GetHandlerByProjectVersion(
                        project.ID,
                        project.Version);

                    TraceLogWriter.Write("Validating compiled assembly: {0}", compilationResults.Assembly.Name);
                    // Validation receives the results by ref, so it can add errors to them or
                    // replace them.
                    validationResult = compilationHelper.ValidateCompiledAssembly(
                        project.ID,
                        project.Version,
                        project.Type,
                        handler,
                        ref compilationResults);
                }

                // replace the keywords with words we want
                resolveCompilationResultMessages(ref compilationResults);
            }

            // True only when the project both compiled and passed validation against its handler.
            return success && validationResult;
        }

        /// <summary>
        /// Resolves compilation result messages to their appropriate
        /// messages.
        /// </summary>
        /// <param name="compilationResults"></param>
        private void resolveCompilationResultMessages(ref CompilationResults compilationResults)
        {
            // Nothing is rewritten or traced unless the results carry at least one error.
            if (compilationResults != null && compilationResults.Errors != null && compilationResults.Errors.HasErrors)
            {
                foreach (System.CodeDom.Compiler.CompilerError compilerError in compilationResults.Errors)
                {
                    switch(compilerError.ErrorNumber)
                    {
                        //static field
                        case "STR_ERROR_STATIC_FIELD":
                            // The error text holds '|'-separated arguments for the resource
                            // format. For example, "Foo|Bar" fills {0} with Foo and {1} with Bar.
                            compilerError.ErrorText = String.Format(Resources.ResourceManager.GetString(compilerError.ErrorNumber),
                                compilerError.ErrorText.Split('|'));
                            compilerError.ErrorNumber = String.Empty;
                            break;
                        //param messages
                        case "STR_UNEXPECTED_VALIDATION_ERROR":
                        case "STR_EVENT_IMPLEMENTATION_NOT_ALLOWED":
                        case "STR_HANDLER_CONSTRUCTOR_NOT_FOUND":
                            // The whole original error text becomes the single {0} argument of the
                            // resource format.
                            compilerError.ErrorText = String.Format(
                                Resources.ResourceManager.GetString(compilerError.ErrorNumber),
                                compilerError.ErrorText);
                            compilerError.ErrorNumber = String.Empty;
                            break;
                        //no param messages
                        case "STR_CANNOT_CHANGE_OPERATION":
                        case "STR_EVENT_IMPLEMENTATION_REQUIRED":
                        case "STR_TOO_MANY_OPERATIONS":
                        case "STR_VALIDATION_FAILURE":
                        case "STR_HANDLER_NOT_FOUND":
                            // The original text is discarded and replaced by the resource string.
                            compilerError.ErrorText = Resources.ResourceManager.GetString(compilerError.ErrorNumber);
                            compilerError.ErrorNumber = String.Empty;
                            break;
                        // Any other error numbers, such as ordinary compiler codes, keep their
                        // text and number unchanged.
                        default:
                            break;
                    }
                    // Every error is traced after rewriting, including ones it does not recognize.
                    TraceLogWriter.Write("Error occurred during compilation: {0}", compilerError.ErrorText);
                }
            }
        }

        /// <preliminary/>
        private string[] getCodeFiles(CodeProject project)
        {
            string[] sourceCodeArray = new string[project.Files.Count];
            for (int i = 0; i < project.Files.Count; ++i)
            {
                sourceCodeArray[i] = project.Files[i].Code;
            }
            return sourceCodeArray;
        }

        /// <preliminary/>
        private string[] getReferencePaths(CodeProject project)
        {
            // The capacity is only an upper bound. References whose path resolves to null or empty
            // are skipped at the check below. Examples are a Local reference with no GAC assembly,
            // or a non-local one with AssemblyID 0. In those cases the array can be shorter than
            // AllReferences.
            var temp = new List<string>(project.AllReferences.Count);

            for (int i = 0; i < project.AllReferences.Count; ++i)
            {
                string path = project.AllReferences[i].GetPath(_assemblyCache);
                TraceLogWriter.Write("Path of the assembly referenced in the project: {0}", path);

                if (!string.IsNullOrEmpty(path))
                {
                    temp.Add(path);
                }
            }
            return temp.ToArray();
        }
    }
}
