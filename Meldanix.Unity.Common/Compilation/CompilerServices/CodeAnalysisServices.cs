using Meldanix.Unity.CodeAnalysis;
using Microsoft.CodeAnalysis;
using Microsoft.CodeAnalysis.Text;
using System.CodeDom.Compiler;

namespace Meldanix.Unity.Common.Compilation.CompilerServices
{
    /// <summary>
    /// Provides code analysis features, primarily for language security enforcements such as restricting
    /// access to certain classes and namespaces.
    /// </summary>
    internal abstract class CodeAnalysisServices : ICodeAnalysisServices
    {
        /// <summary>
        /// Gets the language supported by these compiler services.
        /// </summary>
        public abstract CodeLanguage Language { get; }

        /// <summary>
        /// Performs code anlysis on this source file. Returns any issues in CompilerErrorCollection.
        /// Virtual because some languages may want to specialize.
        /// </summary>
        /// <param name="compilation">The compilation the code was compiled in</param>
        /// <param name="tree">The syntax tree for the file obtained by calling CreateSyntaxTrees on the code files</param> 
        /// <param name="srcText">Code for this source file as one string</param>
        /// <returns>Collection of any code analysis compiler errors found</returns>
        public virtual CompilerErrorCollection RunCodeAnalysis(Microsoft.CodeAnalysis.Compilation compilation, SyntaxTree tree, string srcText)
        {
            // The analyzer is disposed after each file. A new one is created per call, so no state
            // carries over between files.
            using (var analyzer = new Analyzer())
            {
                Microsoft.CodeAnalysis.Text.SourceText sourceText = GenerateSourceText(srcText);

                var result = analyzer.RunCodeAnalysis(Language, compilation, tree, sourceText);
                return ToCompilerErrorCollection(result);
            }
        }

        /// <summary>
        /// Generates the source text for the given code.
        /// </summary>
        /// <param name="code">string representing the code</param>
        /// <returns>The source text version of the string</returns>
        private SourceText GenerateSourceText(string code)
        {
            // SHA-1 is used as the checksum algorithm for the source text. A null encoding means
            // no encoding is attached to the text.
            return Microsoft.CodeAnalysis.Text.SourceText.From(code, null, SourceHashAlgorithm.Sha1);
        }

        #region Error code mapper
        /// <summary>
        /// Converts a code analysis result into a compiler error collection
        /// </summary>
        /// <param name="res">The code analysis result</param>
        /// <returns>CompilerErrorCollection for displaying the results on the page</returns>
        protected static CompilerErrorCollection ToCompilerErrorCollection(AnalysisResult res)
        {
            var collection = new CompilerErrorCollection();

            // A failed analysis run with a message is reported as a warning, so it does not on its
            // own mark the compilation as failed.
            if (!res.Successful && !string.IsNullOrWhiteSpace(res.Message))
            {
                collection.Add(new CompilerError(string.Empty, 0, 0, string.Empty, res.Message)
                { IsWarning = true });
            }

            foreach (var issue in res.Issues)
            {
                // The issue line number is 0-based, so 1 is added to make it 1-based for
                // CompilerError. For example, a line index of 4 is reported as line 5. The column
                // number is passed through unchanged.
                var compilerError = new CompilerError(
                    string.Empty,
                    issue.LineNumber + 1,
                    issue.ColumnNumber,
                    issue.Identifier,
                    issue.Description);

                compilerError.IsWarning = issue.Kind == CodeIssueKind.Warning;
                collection.Add(compilerError);
            }

            return collection;
        }
        #endregion
    }
}
