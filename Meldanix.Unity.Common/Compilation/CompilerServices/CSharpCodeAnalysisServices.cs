/*
 * Specializes CodeAnalysisServices for C# by reporting CodeLanguage.CSharp as its language.
 */
namespace Meldanix.Unity.Common.Compilation.CompilerServices
{
	using global::Meldanix.Unity.CodeAnalysis;

	internal class CSharpCodeAnalysisServices : CodeAnalysisServices
	{
		public override CodeLanguage Language { get { return CodeLanguage.CSharp; } }
	}
}
