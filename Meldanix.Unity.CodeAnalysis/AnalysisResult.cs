/*
 * Turns a batch of code issues into a localized report with error and warning totals, or wraps a
 * failure. The constructor copies the issues and builds the report, and the totals are counted
 * while the report is built. The two FailedWith factories reuse the constructor, then use object
 * initializers to replace Message and set Successful to false.
 */
namespace Meldanix.Unity.CodeAnalysis
{
	using Meldanix.Localization;
	using System;
	using System.Collections.Generic;
	using System.Diagnostics;
	using System.Linq;
	using System.Text;

	[Serializable]
	public class AnalysisResult
	{
		internal static readonly string CODE_ANALYSIS_FAILURE_ISSUE_IDENTIFIER = "OB2000";

		public bool Successful { get; internal set; }
		public int ErrorCount { get { return errorCount; } }
		public int WarningCount { get { return warningCount; } }
		public bool IssuesPresent { get; private set; }
		public List<CodeIssue> Issues { get; private set; }
		public string Message { get; private set; }

		int errorCount = 0;
		int warningCount = 0;

		internal AnalysisResult(IEnumerable<CodeIssue> codeIssues)
		{
			Issues = codeIssues.ToList();
			IssuesPresent = Issues.Any();
			// This must run after IssuesPresent is set, because the report falls back to the
			// success text when it is false. For example, two errors and one warning give counts
			// of 2 and 1 and a header formatted with 3.
			Message = codeIssuesToDiagnosticOutput();
			Successful = true;
		}

		internal static AnalysisResult FailedWith(string message, Exception e)
		{
			return new AnalysisResult(new List<CodeIssue>())
			{
				Message = string.Format(message, e.Message) + Environment.NewLine + e.StackTrace,
				Successful = false
			};
		}

		internal static AnalysisResult FailedWith(string message, CodeIssue buildError)
		{
			buildError.Kind = CodeIssueKind.Error;
			// The description is rebuilt from the issue's own identifier before that identifier is
			// overwritten below, so the original code survives in the text.
			buildError.Description = string.Format(message, buildError.Identifier, buildError.Description);
			buildError.Identifier = CODE_ANALYSIS_FAILURE_ISSUE_IDENTIFIER;
			var issues = new List<CodeIssue>();
			issues.Add(buildError);

			return new AnalysisResult(issues)
			{
				Message = buildError.Description,
				Successful = false
			};
		}

		string codeIssuesToDiagnosticOutput()
		{
			if (!IssuesPresent)
			{
				return Strings.GetString("STR_CA_RESULT_SUCCESSFUL");
			}

			var outputBuilder = new StringBuilder();
			outputBuilder.AppendLine(Strings.GetString("STR_CA_RESULT_ISSUE_YIELDED_FORMAT", Issues.Count));
			foreach (var issue in Issues)
			{
				outputBuilder.Append("\t");
				// The stored line is zero-based, so one is added for display.
				outputBuilder.AppendLine(Strings.GetString("STR_CA_RESULT_ISSUE_YIELDED_LINE_FORMAT",
					issue.LineNumber + 1, issue.ColumnNumber,
					issue.Kind == CodeIssueKind.Error ? Strings.GetString("STR_RC_ERROR") : Strings.GetString("STR_RC_WARNING"),
					issue.Identifier, issue.Description));

				if (issue.Kind == CodeIssueKind.Error)
				{
					errorCount++;
				}
				else
				{
					warningCount++;
				}
			}

			return outputBuilder.ToString();
		}
	}
}
