/*
 * Compiles one source string as C# or Visual Basic into an in-memory library, and if it builds
 * without errors, walks its syntax tree with a ruleset and returns the issues found. The string
 * overload only builds the Roslyn compilation and passes it to the second overload, which checks
 * for build errors, picks the ruleset by language and drives a SyntaxTreeWalker. Each stage turns
 * its own exceptions into a failed AnalysisResult with a localized description. As a
 * MarshalByRefObject the class can be called across an application domain boundary, and disposing
 * it disconnects it from remoting.
 */
using Meldanix.Localization;
using Microsoft.CodeAnalysis;
using Microsoft.CodeAnalysis.CSharp;
using Microsoft.CodeAnalysis.Text;
using Microsoft.CodeAnalysis.VisualBasic;
using Microsoft.CodeAnalysis.VisualBasic.Syntax;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Remoting;

namespace Meldanix.Unity.CodeAnalysis
{
    public class Analyzer : MarshalByRefObject, IDisposable
    {
        /// <summary>
        /// A fresh Guid string is put in front of this on each call, so no two compilations share
        /// an assembly name.
        /// </summary>
        private static readonly string TEMP_ASSEMBLY_NAME = "tmpCA.dll";

        /// <summary>
        /// Taken from the directory of the assembly that defines System.Object, so every
        /// compilation references the runtime's own core library as well as the caller's paths.
        /// </summary>
        private static readonly string MSCORLIB = "mscorlib.dll";

        private bool _isDisposed;

        /// <summary>
        /// referencePaths is enumerated while the compilation is built, so a null sequence or a
        /// file that cannot be loaded becomes a setup failure instead of an exception.
        /// </summary>
        public AnalysisResult RunCodeAnalysis(string code,
                                              IEnumerable<string> referencePaths,
                                              CodeLanguage codeLanguage)
        {
            SyntaxTree syntaxTree;
            SourceText sourceText;
            Compilation compilation;
            try
            {
                sourceText = SourceText.From(code);
                if (codeLanguage == CodeLanguage.VisualBasic)
                {
                    syntaxTree = VisualBasicSyntaxTree.ParseText(code);
                    string systemPath = Path.GetDirectoryName(typeof(object).Assembly.Location);

                    // Both branches build the same shape: library output, the core library, one
                    // file reference per caller path, and the single parsed tree.
                    compilation = VisualBasicCompilation
                        .Create(Guid.NewGuid().ToString() + TEMP_ASSEMBLY_NAME)
                        .WithOptions(new VisualBasicCompilationOptions(OutputKind.DynamicallyLinkedLibrary))
                        .AddReferences(MetadataReference.CreateFromFile(Path.Combine(systemPath, MSCORLIB)))
                        .AddReferences(referencePaths.Select((string refPath) => MetadataReference.CreateFromFile(refPath)))
                        .AddSyntaxTrees(syntaxTree);
                }
                else
                {
                    syntaxTree = CSharpSyntaxTree.ParseText(code);
                    string systemPath = Path.GetDirectoryName(typeof(object).Assembly.Location);

                    compilation = CSharpCompilation
                        .Create(Guid.NewGuid().ToString() + TEMP_ASSEMBLY_NAME)
                        .WithOptions(new CSharpCompilationOptions(OutputKind.DynamicallyLinkedLibrary))
                        .AddReferences(MetadataReference.CreateFromFile(Path.Combine(systemPath, MSCORLIB)))
                        .AddReferences(referencePaths.Select((string refPath) => MetadataReference.CreateFromFile(refPath)))
                        .AddSyntaxTrees(syntaxTree);
                }
            }
            catch (Exception e)
            {
                // Roslyn reports parse errors as diagnostics rather than throwing, so this catch
                // only sees failures in building the compilation itself.
                return AnalysisResult.FailedWith(Strings.GetString("STR_CA_FAILURE_DESCRIPTION_FORMAT_FAIL_TO_SET_UP_ENVIRONMENT"), e);
            }

            return RunCodeAnalysis(codeLanguage, compilation, syntaxTree, sourceText);
        }

        /// <summary>
        /// The tree must belong to the compilation, because its semantic model is requested from
        /// it; otherwise the exception ends as an execution failure.
        /// </summary>
        public AnalysisResult RunCodeAnalysis(CodeLanguage codeLanguage,
                                              Compilation compilation,
                                              SyntaxTree tree,
                                              SourceText srcText)
        {
            try
            {
                CodeIssue buildErrorIssue;
                // Rules only run on code that builds; the first error found is reported alone.
                if (containsBuildError(compilation, out buildErrorIssue))
                {
                    return AnalysisResult.FailedWith(Strings.GetString("STR_CA_FAILURE_DESCRIPTION_FORMAT_FAIL_TO_BUILD"), buildErrorIssue);
                }

                IEnumerable<CodeIssueProvider> ruleset = null;

                if (codeLanguage == CodeLanguage.VisualBasic)
                {
                    // With an empty ruleset the walk reports no issues, so for Visual Basic only
                    // the build check has any effect.
                    ruleset = new List<CodeIssueProvider>();
                }
                else
                {
                    ruleset = createCodeAnalysisRuleset();
                }

                var walker = new SyntaxTreeWalker(ruleset, compilation.GetSemanticModel(tree), srcText);
                walker.Visit(tree.GetRoot());
                return walker.ReportAnalysisResult();
            }
            catch (Exception e)
            {
                // An exception from any rule lands here and discards every issue already collected
                // for the file.
                return AnalysisResult.FailedWith(Strings.GetString("STR_CA_FAILURE_DESCRIPTION_FORMAT_ERROR_DURING_EXECUTION"), e);
            }
        }

        /// <summary>
        /// Merges the three diagnostic sets, with Union dropping duplicates, and stops at the first
        /// error; warnings never fail the build check.
        /// </summary>
        private static bool containsBuildError(Compilation compilation, out CodeIssue codeIssue)
        {
            // need to call all of these methods to get all the diagnostic info we want
            var diagnostics = compilation.GetDiagnostics()
                .Union(compilation.GetDeclarationDiagnostics())
                .Union(compilation.GetParseDiagnostics());

            foreach (var diag in diagnostics)
            {
                if (diag.Severity == DiagnosticSeverity.Error)
                {
                    string message = diag.GetMessage();

                    SourceText srcText = null;
                    TextSpan span = new TextSpan();
                    // An error with no source location keeps a null text and an empty span at
                    // position 0.
                    if (diag.Location.IsInSource)
                    {
                        srcText = diag.Location.SourceTree.GetText();
                        span = diag.Location.SourceSpan;
                    }

                    codeIssue = new CodeIssue(CodeIssueKind.Error, diag.Id, message, span, srcText);
                    return true;
                }
            }

            codeIssue = null;
            return false;
        }

        #region Create Code Analysis Ruleset

        /// <summary>
        /// Creates a list of the rules to check against
        /// </summary>
        /// <returns>A list of the rules which importscript semantic models will be checked against</returns>
        private static IEnumerable<CodeIssueProvider> createCodeAnalysisRuleset()
        {
            // A new list is built per call, so rule objects are never shared between analyses.
            return new List<CodeIssueProvider>()
            {
                //Scan Batch Rules
                new Rules.LockDocumentBeforeMakingModifications(),
                new Rules.LockScanBatchBeforeIndexing(),
                new Rules.LockScanBatchBeforeMakingModifications(),
                new Rules.ReleaseObjectBeforeLosingScope(),
                new Rules.EditableObjectNeverPassedIntoModifier(),
                
                //Event Rules
                new Rules.AssembliesShouldNotGenerated(),
                new Rules.PassExceptionObjectToDiagnosticsWriteMethods(),
                new Rules.AsyncMethodsInEventScript(),
                
                //Custom Processing Rules
                new Rules.CanNotTransitionBatchInCustomProcessingScript(),
            };
        }

        #endregion

        #region IDisposable Support

        /// <summary>
        /// A null lease means the remote object never expires on its own; it stays reachable until
        /// Dispose disconnects it.
        /// </summary>
        public override object InitializeLifetimeService()
        {
            return null;
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!_isDisposed)
            {
                RemotingServices.Disconnect(this);
                _isDisposed = true;
            }
        }

        // This code added to correctly implement the disposable pattern.
        public void Dispose()
        {
            // Do not change this code. Put cleanup code in Dispose(bool disposing) above.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        ~Analyzer()
        {
            // Do not change this code. Put cleanup code in Dispose(bool disposing) above.
            Dispose(false);
        }

        #endregion
    }
}
