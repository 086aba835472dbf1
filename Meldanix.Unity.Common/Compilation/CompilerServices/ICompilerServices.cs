using System.Collections.Generic;
using Microsoft.CodeAnalysis;

namespace Meldanix.Unity.Common.Compilation.CompilerServices
{
    /// <summary>
    /// Language-specific building steps; GetCompilerServices on ICompilerServicesFactory returns
    /// one implementation per ScriptLanguage.
    /// </summary>
    public interface ICompilerServices
    {
        /// <summary>
        /// Creates the compilation options for a compilation which can be different for C#, VB.Net, etc.
        /// This is an independent mutable object that can be copied and modified before creating a compilation.
        /// </summary>
        /// <returns>Created compilation options.</returns>
        CompilationOptions CreateCompilationOptions();

        /// <summary>
        /// Create compilation from syntax trees.
        /// </summary>
        /// <param name="assemblyName">Assembly name.</param>
        /// <param name="syntaxTrees">Syntax trees.</param>
        /// <param name="references">Metadata references for building the target.</param>
        /// <param name="options">Compilation options.</param>
        /// <returns>Compilation created from syntax trees.</returns>
        Microsoft.CodeAnalysis.Compilation CreateCompilation(
            string assemblyName,
            IEnumerable<SyntaxTree> syntaxTrees,
            IEnumerable<MetadataReference> references,
            CompilationOptions options);

        /// <summary>
        /// Generates syntax trees from code.
        /// </summary>
        /// <param name="codeFiles">Code files.</param>
        /// <returns>Syntax trees generated from code.</returns>
        IReadOnlyList<SyntaxTree> GenerateSyntaxTrees(
            IEnumerable<string> codeFiles);

        /// <summary>
        /// Generates a single syntax tree from code.
        /// </summary>
        /// <param name="code">The string representing code for generating a tree.</param>
        /// <returns>Syntax tree generated from code.</returns>
        SyntaxTree GenerateSyntaxTree(string code);

        /// <summary>
        /// Emits assembly.
        /// </summary>
        /// <param name="compilation">Compilation.</param>
        /// <param name="assemblyPath">Assembly path.</param>
        /// <param name="pdbPath">PDB path.</param>
        /// <param name="xmlDocPath">XML documentation path.</param>
        void EmitAssembly(
            Microsoft.CodeAnalysis.Compilation compilation,
            string assemblyPath,
            string pdbPath = null,
            string xmlDocPath = null);

        /// <summary>
        /// Gets compilation issues for the specified compilation.
        /// </summary>
        /// <param name="compilation">Compilation.</param>
        /// <returns>Compilation issues.</returns>
        CompilationIssues GetCompilationIssues(Microsoft.CodeAnalysis.Compilation compilation);

        /// <summary>
        /// Gets reference metadata from paths.
        /// </summary>
        /// <param name="referencePaths">Reference paths.</param>
        /// <returns>Metadata references created from the paths</returns>
        IReadOnlyList<MetadataReference> GetReferenceMetadataFromPaths(
            IEnumerable<string> referencePaths);
    }
}
