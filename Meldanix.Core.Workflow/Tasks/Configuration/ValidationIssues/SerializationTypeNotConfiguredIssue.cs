/*
 * Validation issue in the task-configuration category, with a fixed description key and a severity
 * the caller may choose.
 */
using Meldanix.Common.Core.Repository;
using Meldanix.Configuration.Repository;
namespace Meldanix.Core.Workflow.Tasks.Configuration.ValidationIssues
{
	internal class SerializationTypeNotConfiguredIssue : ValidationIssueBase
	{
		/// <summary>
		/// Omitting the severity yields Error; the optional context is forwarded as given.
		/// </summary>
		public SerializationTypeNotConfiguredIssue(object context = null)
			: this(ValidationIssueSeverity.Error, context)
		{
		}

		public SerializationTypeNotConfiguredIssue(ValidationIssueSeverity severity, object context = null)
			: base(ValidationCategories.TaskConfigurationIssue, "STR_OS_CCM_SERIALIZATION_PROFILE_NOT_CFG", severity, context)
		{
		}
	}
}
