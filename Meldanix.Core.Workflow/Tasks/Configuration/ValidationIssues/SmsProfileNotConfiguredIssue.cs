/*
 * Task-configuration validation issue with four constructors that all chain to the first, which
 * takes severity and context.
 */
using Meldanix.Common.Core.Repository;
using Meldanix.Configuration.Repository;
namespace Meldanix.Core.Workflow.Tasks.Configuration.ValidationIssues
{
	internal class SmsProfileNotConfiguredIssue : ValidationIssueBase
	{
		public SmsProfileNotConfiguredIssue(ValidationIssueSeverity severity, object context) : base(ValidationCategories.TaskConfigurationIssue, "STR_OS_TMB_PROFILE_NOTCFG", severity, context)
		{
		}

		/// <summary>
		/// Any argument left out is filled in on the way down the chain: severity with Error,
		/// context with null.
		/// </summary>
		public SmsProfileNotConfiguredIssue(ValidationIssueSeverity severity) : this(severity, null)
		{
		}

		public SmsProfileNotConfiguredIssue(object context)
			: this(ValidationIssueSeverity.Error, context)
		{
		}

		/// <summary>
		/// With no arguments this passes through the severity-only constructor and ends as Error
		/// with a null context.
		/// </summary>
		public SmsProfileNotConfiguredIssue()
			: this(ValidationIssueSeverity.Error)
		{
		}
	}
}
