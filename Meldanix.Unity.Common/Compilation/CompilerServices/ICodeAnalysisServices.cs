using System.CodeDom.Compiler;
using Microsoft.CodeAnalysis;

namespace Meldanix.Unity.Common.Compilation.CompilerServices
{
    /// <summary>
    /// Analyses a built compilation and reports findings in the CodeDom error collection format.
    /// </summary>
    public interface ICodeAnalysisServices
    {
        /// <summary>
        /// Perform code analysis on a given compilation.
        /// </summary>
        CompilerErrorCollection RunCodeAnalysis(Microsoft.CodeAnalysis.Compilation compilation, SyntaxTree tree, string code);
    }
}
