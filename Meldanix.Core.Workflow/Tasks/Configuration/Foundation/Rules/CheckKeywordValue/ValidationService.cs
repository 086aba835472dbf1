/*
 * Validates a keyword-value check configuration. The keyword type check and the values check run
 * independently, so both issues can be reported together.
 */
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository;
using Meldanix.Core.Workflow.Tasks.Configuration.ValidationIssues;
using Meldanix.Localization;
using System.Threading;
using System.Threading.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Rules.CheckKeywordValue
{
	internal class ValidationService : ValidationServiceBase
	{
		public ValidationService(ConfigurationModule module) : base(module)
		{
		}

		public override async Task<IValidationResult> ValidateAsync(ValidationArgs args, CancellationToken cancellation)
		{
			IValidationResult obj = Create<IValidationResult>();
			// A missing KeywordTypeID adds the issue at its default severity. A stored ID that the
			// repository cannot resolve adds the same issue only as a warning.
			if (!args.Configuration.TryGetValue("KeywordTypeID", out global::Meldanix.Common.Core.Configuration.ItemID keywordTypeID))
			{
				obj.AddIssue(new KeywordTypeNotConfiguredIssue("KeywordTypeID"));
			}
			else if (await TryGetRepositoryItemAsync(args, keywordTypeID, cancellation) == null)
			{
				obj.AddIssue(new KeywordTypeNotConfiguredIssue(ValidationIssueSeverity.Warning, "KeywordTypeID"));
			}
			// Missing and empty KeywordValues are treated alike and reported as an error against
			// the KeywordValues setting.
			args.Configuration.TryGetValue("KeywordValues", out string[] values);
			if (values == null || values.Length == 0)
			{
				obj.AddIssue(ValidationCategories.TaskConfigurationIssue, Strings.GetString("STR_RC_NO_VALUES_TO_COMPARE_TO_CONFIGURED"), ValidationIssueSeverity.Error, "KeywordValues");
			}
			return obj;
		}
	}
}
