/*
 * Task-configuration validation issue keyed to a fixed resource string, with severity supplied by
 * the caller or defaulted.
 */
using Meldanix.Common.Core.Repository;
using Meldanix.Configuration.Repository;
namespace Meldanix.Core.Workflow.Tasks.Configuration.ValidationIssues
{
	internal class ShareBaseDocumentIDNotConfiguredIssue : ValidationIssueBase
	{
		/// <summary>
		/// Defaults to Error severity and passes the optional highlight context through.
		/// </summary>
		public ShareBaseDocumentIDNotConfiguredIssue(object context = null)
			: this(ValidationIssueSeverity.Error, context)
		{
		}

		public ShareBaseDocumentIDNotConfiguredIssue(ValidationIssueSeverity severity, object context = null)
			: base(ValidationCategories.TaskConfigurationIssue, "STR_SHAREBASE_DOCUMENT_ID_NOT_CONFIGURED", severity, context)
		{
		}
	}
}
