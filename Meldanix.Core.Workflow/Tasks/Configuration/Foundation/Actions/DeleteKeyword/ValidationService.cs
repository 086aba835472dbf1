/*
 * Checks a delete-keyword configuration and collects issues in one result. The keyword type must
 * be set, and either a property name or a literal keyword value must be given, depending on the
 * use-property-name flag. A failed check adds an issue and validation continues, so several issues
 * can be reported at once.
 */
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Core.Workflow.Tasks.Configuration.ValidationIssues;
using Meldanix.Workflow.Tasks.Actions.DeleteKeyword;

using System.Threading;
using System.Threading.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.DeleteKeyword
{
	internal class ValidationService : ValidationServiceBase
	{
		public ValidationService(ConfigurationModule? module) 
			: base(module)
		{
		}

		public override Task<IValidationResult> ValidateAsync(ValidationArgs args, CancellationToken cancellation)
		{
			IValidationResult result = Create<IValidationResult>();
			// A missing ID and an ID whose DatabaseID is 0 both count as not configured and add
			// the same issue.
			if (args.Configuration.TryGetValue(TaskConfiguration.ConfigKeywordTypeID, out Meldanix.Common.Core.Configuration.ItemID keywordTypeID))
			{
				if (keywordTypeID.DatabaseID == 0)
				{
					result.AddIssue(new KeywordTypeNotConfiguredIssue(TaskConfiguration.ConfigKeywordTypeID));
				}
			}
			else
			{
				result.AddIssue(new KeywordTypeNotConfiguredIssue(TaskConfiguration.ConfigKeywordTypeID));
			}

			// An absent flag is treated as false, so the literal keyword value is then required.
			if (!args.Configuration.TryGetValue(TaskConfiguration.ConfigUsePropertyName, out bool usePropertyName))
			{
				usePropertyName = false;
			}

			if (usePropertyName)
			{
				if (!args.Configuration.TryGetValue(TaskConfiguration.ConfigPropertyName, out string? propertyName) || string.IsNullOrWhiteSpace(propertyName))
				{
					result.AddIssue(new PropertyNotConfiguredIssue(TaskConfiguration.ConfigPropertyName));
				}
			}
			else
			{
				// The two checks differ. A property name made only of spaces is rejected, but a
				// keyword value of only spaces passes, because only null or empty values raise an
				// issue here.
				if (args.Configuration.TryGetValue(TaskConfiguration.ConfigKeywordValue, out string? keywordValue))
				{
					if (keywordValue.IsNullOrEmpty())
					{
						result.AddIssue(new KeywordValueNotConfiguredIssue(TaskConfiguration.ConfigKeywordValue));
					}
				}
				else
				{
					result.AddIssue(new KeywordValueNotConfiguredIssue(TaskConfiguration.ConfigKeywordValue));
				}
			}
			return Task.FromResult(result);
		}
	}
}
