/*
 * Records one diagnostic as a kind, an identifier, a description and a character span. When source
 * text is given, it also keeps the covered code snippet and the zero-based line and column of the
 * span start.
 */
namespace Meldanix.Unity.CodeAnalysis
{
	using Microsoft.CodeAnalysis.Text;
	using System;

	[Serializable]
	public class CodeIssue
	{
		public CodeIssueKind Kind { get; internal set; }
		public string Identifier { get; internal set; }
		public string Description { get; internal set; }
		public string IssueCode { get; private set; }
		public int StartPosition { get; private set; }
		public int EndPosition { get; private set; }
		public int LineNumber { get; private set; }
		public int ColumnNumber { get; private set; }

		internal CodeIssue(CodeIssueKind kind, string identifier, string description, TextSpan textSpan, SourceText documentText)
		{
			this.Kind = kind;
			this.Identifier = identifier;
			this.Description = description;
			this.StartPosition = textSpan.Start;
			this.EndPosition = textSpan.End;

			// Without source text, IssueCode stays null and LineNumber and ColumnNumber stay 0.
			if (documentText != null)
			{
				this.IssueCode = documentText.GetSubText(textSpan).ToString();
				var linePosition = documentText.Lines.GetLinePosition(textSpan.Start);
				this.LineNumber = linePosition.Line;
				this.ColumnNumber = linePosition.Character;
			}

		}
	}
}
