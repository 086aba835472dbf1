using Meldanix.Logging;
using Microsoft.CodeAnalysis;
using Microsoft.CodeAnalysis.Emit;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace Meldanix.Unity.Common.Compilation.CompilerServices
{
	/// <summary>
	/// Base for the per-language compiler services; subclasses supply parsing, options and the
	/// empty language compilation, and the shared steps here build, emit and inspect it.
	/// </summary>
	internal abstract class CompilerServices : ICompilerServices
	{
		public abstract SyntaxTree GenerateSyntaxTree(string code);
		public abstract CompilationOptions CreateCompilationOptions();

		/// <summary>
		/// Creates the initial language-specific compilation.
		/// </summary>
		/// <param name="assemblyName">The assembly name given to the outputted compilation.</param>
		/// <returns>The compilation.</returns>
		protected abstract Microsoft.CodeAnalysis.Compilation CreateLanguageCompilation(string assemblyName);

		/// <summary>
		/// Each null argument is logged and skipped rather than rejected, so a compilation can be
		/// built in stages; Roslyn compilations are immutable, so every With/Add result must be
		/// reassigned.
		/// </summary>
		public virtual Microsoft.CodeAnalysis.Compilation CreateCompilation(string assemblyName, IEnumerable<SyntaxTree> syntaxTrees, IEnumerable<MetadataReference> references, CompilationOptions options)
		{
			var compilation = CreateLanguageCompilation(assemblyName);

			if (options != null)
			{
				compilation = compilation.WithOptions(options);
			}
			else
			{
				TraceLogWriter.Write("Options not specified during initial compilation creation.");
			}

			if (references != null)
			{
				compilation = compilation.AddReferences(references);
			}
			else
			{
				TraceLogWriter.Write("References not specified during initial compilation creation.");
			}

			if (syntaxTrees != null)
			{
				compilation = compilation.AddSyntaxTrees(syntaxTrees);
			}
			else
			{
				TraceLogWriter.Write("Syntax trees not specified during initial compilation creation.");
			}

			return compilation;
		}

		/// <summary>
		/// Emits the assembly to the file path specified in <paramref name="assemblyPath"/>, and optionally
		/// emits a PDB to the specified PDB path and xml documentation to the specified doc path.
		/// </summary>
		/// <param name="assemblyPath">Path where the final dll will be written to.</param>
		/// <param name="pdbPath">Optional path where the pdb will be written to.</param>
		/// <param name="xmlDocPath">Optional path where the xml documentation will be written to.</param>
		public virtual void EmitAssembly(Microsoft.CodeAnalysis.Compilation compilation, string assemblyPath, string pdbPath = null, string xmlDocPath = null)
		{
			TraceLogWriter.Write("Emitting assembly to " + assemblyPath);

			if (pdbPath != null)
			{
				TraceLogWriter.Write("Emitting pdb to " + pdbPath);
			}
			else
			{
				TraceLogWriter.Write("Pdb will not be emitted.");
			}

			if (xmlDocPath != null)
			{
				TraceLogWriter.Write("Emitting xml documentation to " + xmlDocPath);
			}
			else
			{
				TraceLogWriter.Write("Xml documentation will not be emitted.");
			}

			// Attempt to emit the assembly.
			EmitResult result = compilation.Emit(assemblyPath, pdbPath, xmlDocPath);
			// A failed emit throws with every diagnostic on its own line, so callers get all
			// errors at once instead of only the first.
			if (!result.Success)
			{
				var errorBuilder = new StringBuilder();
				foreach (var diag in result.Diagnostics)
				{
					errorBuilder.AppendLine(diag.ToString());
				}

				throw new Exception("Failed to emit assembly.\n" + errorBuilder.ToString());
			}
		}

		/// <summary>
		/// Union drops diagnostics that compare equal, so a diagnostic reported by more than one of
		/// these passes appears only once.
		/// </summary>
		public CompilationIssues GetCompilationIssues(Microsoft.CodeAnalysis.Compilation compilation)
		{
			var diagnostics = compilation.GetDiagnostics()
				.Union(compilation.GetDeclarationDiagnostics()
				.Union(compilation.GetParseDiagnostics()));

			return new CompilationIssues(diagnostics);
		}

		public IReadOnlyList<MetadataReference> GetReferenceMetadataFromPaths(IEnumerable<string> referencePaths)
		{
			List<MetadataReference> assemblyReferences = new List<MetadataReference>();
			// A null path list yields an empty result instead of throwing.
			referencePaths = referencePaths ?? Enumerable.Empty<string>();

			foreach (string assemblyPath in referencePaths)
			{
				TraceLogWriter.Write("Gathering reference metadata for assembly: " + assemblyPath);
				// A missing or unreadable file throws here and stops the whole gathering.
				assemblyReferences.Add(MetadataReference.CreateFromFile(assemblyPath));
			}

			return assemblyReferences.AsReadOnly();
		}

		public IReadOnlyList<SyntaxTree> GenerateSyntaxTrees(IEnumerable<string> codeFiles)
		{
			List<SyntaxTree> syntaxTrees = new List<SyntaxTree>();
			// A null file list yields an empty result; one tree is produced per code string, in
			// input order.
			codeFiles = codeFiles ?? Enumerable.Empty<string>();

			foreach (string codeFile in codeFiles)
			{
				syntaxTrees.Add(GenerateSyntaxTree(codeFile));
			}

			return syntaxTrees.AsReadOnly();
		}
	}
}
