/*
 * Converts Roslyn diagnostics into CodeDom CompilerError objects, carrying over the id, message
 * and warning flag. For file-based locations it also adds a bare file name and a one-based start
 * line and column. When none can be found, the helpers leave empty or zero values.
 */
using Microsoft.CodeAnalysis;
using System;
using System.CodeDom.Compiler;
using System.IO;

namespace Meldanix.Unity.Common.Compilation.CompilerServices
{
	/// <summary>
	/// Extension methods for the <see cref="Diagnostic"/> class.
	/// </summary>
	internal static class DiagnosticExtensions
	{
		/// <summary>
		/// Converts a <see cref="Diagnostic"/> object to a <see cref="CompilerError"/> object.
		/// </summary>
		/// <param name="diagnostic">The <see cref="Diagnostic"/></param>
		/// <returns>The converted <see cref="CompilerError"/></returns>
		public static CompilerError ToCompilerError(this Diagnostic diagnostic)
		{
			if (diagnostic == null)
			{
				throw new ArgumentNullException(nameof(diagnostic));
			}

			string fileName = string.Empty;
			int lineNumber = 0;
			int colNumber = 0;

			if (isFileLocationKind(diagnostic.Location))
			{
				tryGetFileName(diagnostic.Location, out fileName);
				if (tryGetSpan(diagnostic.Location, out FileLinePositionSpan locationSpan))
				{
					lineNumber = locationSpan.Span.Start.Line + 1;
					colNumber = locationSpan.Span.Start.Character + 1;
				}
			}

			// Only Warning severity sets IsWarning; errors, info and hidden diagnostics appear as
			// non-warnings.
			return new CompilerError(fileName ?? string.Empty, lineNumber, colNumber, diagnostic.Id, diagnostic.GetMessage())
			{
				IsWarning = diagnostic.Severity == DiagnosticSeverity.Warning
			};
		}

		private static bool isFileLocationKind(Location location) => location.Kind == LocationKind.SourceFile
				|| location.Kind == LocationKind.ExternalFile
				|| location.Kind == LocationKind.XmlFile;

		private static bool tryGetSpan(Location location, out FileLinePositionSpan lineSpan)
		{
			FileLinePositionSpan mappedLineSpan = location.GetMappedLineSpan();
			// A mapped span, such as one moved by a #line directive, is used only when it is valid
			// and has a mapped path; otherwise the plain span is tried.
			if (mappedLineSpan.IsValid && mappedLineSpan.HasMappedPath)
			{
				lineSpan = mappedLineSpan;
				return true;
			}

			FileLinePositionSpan lineSpanFallback = location.GetLineSpan();
			if (lineSpanFallback.IsValid)
			{
				lineSpan = lineSpanFallback;
				return true;
			}

			lineSpan = default(FileLinePositionSpan);
			return false;
		}

		private static bool tryGetFileName(Location location, out string name)
		{
			if (location.IsInSource && location.SourceTree != null && !string.IsNullOrWhiteSpace(location.SourceTree.FilePath))
			{
				name = Path.GetFileName(location.SourceTree.FilePath);
				return true;
			}

			name = null;
			return false;
		}
	}
}
