using System.Collections.Generic;
using System.Linq;

using Microsoft.CodeAnalysis;
using Microsoft.CodeAnalysis.CSharp;
using Microsoft.CodeAnalysis.CSharp.Syntax;
using Microsoft.CodeAnalysis.Text;
using Microsoft.CodeAnalysis.VisualBasic;

namespace Meldanix.Unity.Common.Compilation.CompilerServices
{
    /// <summary>
    /// Stores the diagnostic results of the compilation operation.
    /// </summary>
    public class CompilationIssues
    {
        /// <summary>
        /// A null diagnostics sequence is treated as empty. All lists are snapshots taken at
        /// construction, so later changes to the source do not affect them.
        /// </summary>
        public CompilationIssues(IEnumerable<Diagnostic> diagnostics) 
        {
            AllIssues = (diagnostics ?? Enumerable.Empty<Diagnostic>()).ToList().AsReadOnly();

            // Hidden-severity diagnostics appear only in AllIssues and in none of the three
            // filtered lists.
            Errors = AllIssues.Where(i => i.Severity == DiagnosticSeverity.Error).ToList().AsReadOnly();
            Warnings = AllIssues.Where(i => i.Severity == DiagnosticSeverity.Warning).ToList().AsReadOnly();
            Messages = AllIssues.Where(i => i.Severity == DiagnosticSeverity.Info).ToList().AsReadOnly();
        }

        /// <summary>
        /// Gets all diagnostics inside of this compilation result.
        /// </summary>
        public IReadOnlyList<Diagnostic> AllIssues { get; }

        /// <summary>
        /// Gets the error diagnostics from this compilation. These are diagnostics where
        /// Severity == DiagnosticSeverity.Error.
        /// </summary>
        public IReadOnlyList<Diagnostic> Errors { get; }
        
        /// <summary>
        /// Gets the warning diagnostics from this compilation. These are diagnostics where
        /// Severity == DiagnosticSeverity.Warning.
        /// </summary>
        public IReadOnlyList<Diagnostic> Warnings { get; }

        /// <summary>
        /// Gets the informational messages from this compilation. These are diagnostics where
        /// Severity == DiagnosticSeverity.Info.
        /// </summary>
        public IReadOnlyList<Diagnostic> Messages { get; }
    }
}
