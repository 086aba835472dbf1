using System;
using System.CodeDom.Compiler;

namespace Meldanix.Unity.Common.Compilation
{
    /// <summary>
    /// The outcome of compiling a Unity script: the compiler's text output, its errors and
    /// warnings (validation adds its own), and the compiled assembly, which is null when the
    /// compile failed. Serializable so it can cross the remoting boundary out of the compilation
    /// AppDomain.
    /// </summary>
    [Serializable]
    public class CompilationResults
    {
        public CompilationResults(string output, CompilerErrorCollection errors, CompiledAssembly assembly)
        {
            Output = output;
            Errors = errors;
            Assembly = assembly;
        }

        public string Output { get; }

        public CompilerErrorCollection Errors { get; }

        public CompiledAssembly Assembly { get; }
    }
}
