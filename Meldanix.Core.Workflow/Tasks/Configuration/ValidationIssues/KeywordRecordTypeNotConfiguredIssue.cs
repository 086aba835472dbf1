/*
 * Task-configuration validation issue with a fixed resource key; the caller may set the severity
 * or accept the default.
 */
using Meldanix.Common.Core.Repository;
using Meldanix.Configuration.Repository;
namespace Meldanix.Core.Workflow.Tasks.Configuration.ValidationIssues
{
	internal class KeywordRecordTypeNotConfiguredIssue : ValidationIssueBase
	{
		/// <summary>
		/// Default severity is Error; the optional context is passed on unchanged.
		/// </summary>
		public KeywordRecordTypeNotConfiguredIssue(object context = null)
			: this(ValidationIssueSeverity.Error, context)
		{
		}

		public KeywordRecordTypeNotConfiguredIssue(ValidationIssueSeverity severity, object context = null)
			: base(ValidationCategories.TaskConfigurationIssue, "STR_KEYWORD_RECORD_TYPE_NOT_CONFIGURED", severity, context)
		{
		}
	}
}
