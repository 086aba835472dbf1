/*
 * Supplies the Visual Basic parsing, options and empty compilation that the shared base steps
 * combine, so a caller typically gets options and trees from here and then builds, emits and
 * inspects through the base class.
 */
using Microsoft.CodeAnalysis;
using Microsoft.CodeAnalysis.VisualBasic;
using TraceLogWriter = Meldanix.Logging.TraceLogWriter;

namespace Meldanix.Unity.Common.Compilation.CompilerServices
{
	/// <summary>
	/// VB services: a debug-optimized DLL that relies on the referenced VB runtime instead of
	/// embedding it.
	/// </summary>
	internal class VBCompilerServices : CompilerServices
	{
		public override CompilationOptions CreateCompilationOptions()
		{
			// Unlike the C# options, no warning level or suppressed diagnostics are set here, so
			// Roslyn's VB defaults apply.
			return new VisualBasicCompilationOptions(
				OutputKind.DynamicallyLinkedLibrary)
				.WithEmbedVbCoreRuntime(false)
				.WithOptimizationLevel(OptimizationLevel.Debug);
		}

		public override SyntaxTree GenerateSyntaxTree(string code)
		{
			TraceLogWriter.Write("Generating VB syntax tree.");
			// Parsed without a file path, so diagnostics on these trees report no file name.
			return VisualBasicSyntaxTree.ParseText(code);
		}

		protected override Microsoft.CodeAnalysis.Compilation CreateLanguageCompilation(string assemblyName)
		{
			TraceLogWriter.Write("Creating VisualBasicCompilation with assembly name '" + assemblyName + "'");
			return VisualBasicCompilation.Create(assemblyName);
		}
	}
}
