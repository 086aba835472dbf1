/*
 * Checks a compiled script assembly after compilation, choosing the checks by project type.
 * Libraries must contain no IUnityEvent implementation. Scripted operations must have exactly one
 * handler with a public parameterless constructor. From version 2 on, that handler's first
 * interface must also match the previous handler's first interface. Failed checks append a keyed
 * CompilerError to compilationResults.Errors and return false rather than throwing. Handlers are
 * read from compilationResults.Assembly.Handlers, while type details come from reflection-only
 * loads of the assembly's DLL path.
 */
using System;
using System.CodeDom.Compiler;
using System.Linq;
using System.Reflection;
using Meldanix.Logging;
using Meldanix.Unity.CodeAnalysis;

namespace Meldanix.Unity.Common.Compilation
{
    static class ProjectValidation
    {
        #region Public methods

        public static bool ValidateCompiledAssembly(long projectID, long projectVersion, ProjectType projectType,
            UnityHandler previousHandler, CompilationResults compilationResults)
        {
            // Assembly is null when compilation produced no assembly, so its name is read
            // null-conditionally.
            TraceLogWriter.Write("Validating unity script assembly: {0} (Project Type: {1})", compilationResults.Assembly?.Name, projectType.ToString());

            if (projectType == ProjectType.Library)
            {
                return TryValidateUnityLibraryAssertions(projectID, projectVersion, projectType, compilationResults);
            }

            if (projectType == ProjectType.ScriptedOperation)
            {
                return TryValidateUnityScriptAssertions(projectID, projectVersion, projectType, previousHandler, compilationResults);
            }

            // Any other project type throws, unlike a failed check, which only returns false.
            throw new InvalidOperationException(String.Format("Invalid ProjectType: {0}", projectType.ToString()));
        }

        #endregion

        #region Private methods

        private static bool TryValidateUnityScriptAssertions(long projectID, long projectVersion, ProjectType projType, UnityHandler previousHandler,
            CompilationResults compilationResults)
        {
            try
            {
                // The non-short-circuit & runs both checks even when the first fails, so every
                // failure gets its own error.
                return validateDefaultHandlerConstructorExists(compilationResults) &
                    validateNoUnityEventChange(projectID, projectVersion, previousHandler, compilationResults);
             }
            catch (Exception e)
            {
                // Any exception from the checks becomes a recorded error and a false result. If
                // compilationResults is null, the ArgumentNullException thrown while recording
                // escapes from this catch block.
                handleUnexpectedValidationError(e, compilationResults);
                return false;
            }
        }

        private static bool TryValidateUnityLibraryAssertions(long projectID, long projectVersion, ProjectType projType,
            CompilationResults compilationResults)
        {
            try
            {
                return validateNoUnityEventsInLibrary(compilationResults);
            }
            catch (Exception e)
            {
                handleUnexpectedValidationError(e, compilationResults);
                return false;
            }
        }

        private static bool validateNoUnityEventsInLibrary(CompilationResults compilationResults)
        {
            TraceLogWriter.Write("Validating that there are no IUnityEvent implementations in the library: {0}", compilationResults.Assembly.Name);

            if (compilationResults == null || compilationResults.Assembly == null)
            {
                handleUnexpectedValidationError(new ArgumentNullException("compilationResults"), compilationResults);
                return false;
            }

            // Failures are accumulated rather than returned early, so each offending type is
            // reported.
            bool returnVal = true;

            // A reflection-only load inspects types without running their code. A
            // ReflectionTypeLoadException from GetTypes is recorded by the caller's catch block.
            var assembly = Assembly.ReflectionOnlyLoadFrom(compilationResults.Assembly.DllPath);
            var types = assembly.GetTypes();
            foreach (var t in types)
            {
                var interfaces = t.GetInterfaces();
                foreach (var i in interfaces)
                {
                    // GetInterfaces also returns inherited interfaces, so IUnityEvent reached
                    // through a base class or a derived interface still matches.
                    if (i == MeldanixUnityAssembly.IUnityEvent)
                    {
                        TraceLogWriter.Write("Unity script libraries should not contain any IUnityEvent implementations inside it. Found IUnityEvent in: {0}", compilationResults.Assembly.Name);
                        // Validation errors have no source position, so the file name is empty and
                        // line and column are 0. The resource-style key fills the ErrorNumber
                        // slot, and the detail (here the type name) fills ErrorText.
                        compilationResults.Errors.Add(new CompilerError(String.Empty, 0, 0, "STR_EVENT_IMPLEMENTATION_NOT_ALLOWED", t.Name));
                        returnVal = false;
                    }
                }
             } 

            return returnVal;
        }

        private static bool validateDefaultHandlerConstructorExists(CompilationResults compilationResults)
        {
            if (compilationResults == null || compilationResults.Assembly == null)
            {
                handleUnexpectedValidationError(new ArgumentNullException("compilationResults"), compilationResults);
                return false;
            }

            TraceLogWriter.Write("Validating that there is a default constructor for the handler in the Unity Script: {0}", compilationResults.Assembly.Name);

            var handlers = compilationResults.Assembly.Handlers;

            // Exactly one handler is accepted: 0 handlers gives STR_EVENT_IMPLEMENTATION_REQUIRED
            // and 2 or more gives STR_TOO_MANY_OPERATIONS.
            if (handlers.Count == 0)
            {
                compilationResults.Errors.Add(new CompilerError(String.Empty, 0, 0, "STR_EVENT_IMPLEMENTATION_REQUIRED", string.Empty));
                return false;
            }
            if (handlers.Count > 1)
            {
                TraceLogWriter.Write("Found {0} handlers while validating default constructor.", handlers.Count);
                compilationResults.Errors.Add(new CompilerError(String.Empty, 0, 0, "STR_TOO_MANY_OPERATIONS", string.Empty));
                return false;
            }

            string handlerName = handlers[0].Class ?? String.Empty;
            // Class holds the type's FullName as recorded by appendHandlers, so the
            // namespace-qualified lookup works. With throwOnError false, a missing type comes back
            // as null.
            var t = Assembly.ReflectionOnlyLoadFrom(compilationResults.Assembly.DllPath).GetType(handlerName, false);
            if (t == null)
            {
                TraceLogWriter.Write("Handler {0} not found while validating default constructor.", handlerName);
                compilationResults.Errors.Add(new CompilerError(String.Empty, 0, 0, "STR_HANDLER_NOT_FOUND", string.Empty));
                return false;
            }

            // Type.EmptyTypes matches only a public instance constructor with no parameters, so a
            // non-public parameterless constructor still fails.
            if (t.GetConstructor(Type.EmptyTypes) == null)
            {
                TraceLogWriter.Write("Default handler constructor not found for {0} while validating default constructor.", handlerName);
                compilationResults.Errors.Add(new CompilerError(String.Empty, 0, 0, "STR_HANDLER_CONSTRUCTOR_NOT_FOUND", handlerName));
                return false;
            }

            TraceLogWriter.Write("Validated that there is a default constructor for the handler in the Unity Script: {0}", compilationResults.Assembly.Name);

            return true;
        }

        private static bool validateNoUnityEventChange(long projectId, long projectVer, UnityHandler previousHandler,
            CompilationResults compilationResults)
        {
            TraceLogWriter.Write("Validating that there is no Unity Event Change for Project ID {0} and Project Version {1}. ", projectId, projectVer);

            // For projectVer 0 or 1, nothing is compared and the method goes straight to success.
            if (projectVer > 1)
            {
                if (compilationResults == null || compilationResults.Assembly == null)
                {
                    handleUnexpectedValidationError(new ArgumentNullException("compilationResults"), compilationResults);
                    return false;
                }

                var handlers = compilationResults.Assembly.Handlers;

                if (handlers.Count == 0)
                {
                    compilationResults.Errors.Add(new CompilerError(String.Empty, 0, 0, "STR_EVENT_IMPLEMENTATION_REQUIRED", string.Empty));
                    return false;
                }
                if (handlers.Count > 1)
                {
                    TraceLogWriter.Write("Found {0} handlers while validating No Unity Event Change.", handlers.Count);
                    compilationResults.Errors.Add(new CompilerError(String.Empty, 0, 0, "STR_TOO_MANY_OPERATIONS", string.Empty));
                    return false;
                }

                // appendHandlers adds a handler only when at least one interface matched, so
                // Interfaces[0] exists here. The comparison is string equality of full interface
                // names. An empty list on previousHandler throws, and the caller's catch records
                // it.
                var currentHandler = handlers[0];
                // Only the first recorded interface is compared. Its position depends on the order
                // of MeldanixUnityAssembly.IUnityEventInterfaces when the handlers were collected.
                // A null previousHandler skips the comparison.
                if (previousHandler != null && currentHandler.Interfaces[0] != previousHandler.Interfaces[0])
                {
                    // The log shows class names, although only the first interface decided the
                    // failure.
                    TraceLogWriter.Write("Current handler in the script is different from the previous one. Previous handler: {0} \n Current handler: {1}",
                        previousHandler.Class, currentHandler.Class);
                    compilationResults.Errors.Add(new CompilerError(String.Empty, 0, 0, "STR_CANNOT_CHANGE_OPERATION", string.Empty));
                    return false;
                }
            }

            TraceLogWriter.Write("Validated that the assembly '{0}' does not have a different implemented interface from the last published version", compilationResults.Assembly.Name);
            return true;
        }


        private static void handleUnexpectedValidationError(Exception ex, CompilationResults compilationResults)
        {
            // A null compilationResults leaves nowhere to record the error, so this throws. A
            // non-null result with a null Assembly is instead recorded with the
            // ArgumentNullException message.
            if (compilationResults == null)
            {
                throw new ArgumentNullException("compilationResults");
            }

            TraceLogWriter.Write("Error during validation. Error Message {0}", ex.Message);
            TraceLogWriter.Write("Error stack trace: {0}", ex.StackTrace);
            compilationResults.Errors.Add(new CompilerError(String.Empty, 0, 0,
                "STR_UNEXPECTED_VALIDATION_ERROR", ex.Message));
        }

        #endregion
    }
}
