/*
 * Specializes CodeAnalysisServices for Visual Basic by reporting CodeLanguage.VisualBasic as its
 * language.
 */
namespace Meldanix.Unity.Common.Compilation.CompilerServices
{
	using global::Meldanix.Unity.CodeAnalysis;

	internal class VBCodeAnalysisServices : CodeAnalysisServices
	{
		public override CodeLanguage Language { get { return CodeLanguage.VisualBasic; } }
	}
}
