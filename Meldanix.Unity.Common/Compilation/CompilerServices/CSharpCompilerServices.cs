/*
 * Supplies the C# parts of the shared compiler pipeline. It parses source into C# syntax trees,
 * creates an empty named CSharpCompilation, and builds options for a debug-optimized library at
 * warning level 4 with three diagnostics silenced.
 */
using Microsoft.CodeAnalysis;
using Microsoft.CodeAnalysis.CSharp;
using System.Collections.Generic;
using TraceLogWriter = Meldanix.Logging.TraceLogWriter;

namespace Meldanix.Unity.Common.Compilation.CompilerServices
{
	internal class CSharpCompilerServices : CompilerServices
	{
		const int WARNING_LEVEL_4 = 4;

		/// <summary>
		/// These IDs are passed to WithSpecificDiagnosticOptions, so compilations using these
		/// options do not report them.
		/// </summary>
		private static readonly IReadOnlyDictionary<string, ReportDiagnostic> SUPPRESSED_DIAGNOSTICS = new Dictionary<string, ReportDiagnostic>
		{
			{ "CS1701", ReportDiagnostic.Suppress },  // Assembly reference version unification warning.
			{ "CS1702", ReportDiagnostic.Suppress },  // Assembly reference version unification warning.
			{ "CS2008", ReportDiagnostic.Suppress }   // No source files specified.
		};

		public override CompilationOptions CreateCompilationOptions()
		{
			return new CSharpCompilationOptions(
				OutputKind.DynamicallyLinkedLibrary)
				.WithWarningLevel(WARNING_LEVEL_4)
				.WithOptimizationLevel(OptimizationLevel.Debug)
				.WithSpecificDiagnosticOptions(SUPPRESSED_DIAGNOSTICS);
		}

		public override SyntaxTree GenerateSyntaxTree(string code)
		{
			TraceLogWriter.Write("Generating C# syntax tree.");
			return CSharpSyntaxTree.ParseText(code);
		}

		protected override Microsoft.CodeAnalysis.Compilation CreateLanguageCompilation(string assemblyName)
		{
			TraceLogWriter.Write("Creating CSharpCompilation with assembly name '" + assemblyName + "'");
			// The compilation is created with no trees, references or options; the base class adds
			// those afterward.
			return CSharpCompilation.Create(assemblyName);
		}
	}
}
