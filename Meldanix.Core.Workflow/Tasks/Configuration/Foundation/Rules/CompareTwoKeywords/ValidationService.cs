/*
 * Checks that both sides of the two-keyword comparison are configured. Each side is tested on its
 * own. If its from-property flag is set, a non-blank property name is required; otherwise a
 * keyword type ID with a nonzero database ID is required. The result can hold zero, one or two
 * issues and is returned as an already completed task.
 */
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Core.Workflow.Tasks.Configuration.ValidationIssues;
using Meldanix.Localization;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Rules.CompareTwoKeywords
{
	internal class ValidationService : ValidationServiceBase
	{
		public ValidationService(ConfigurationModule module)
			: base(module)
		{
		}

		public override Task<IValidationResult> ValidateAsync(ValidationArgs args, CancellationToken cancellation)
		{
			IValidationResult result = Create<IValidationResult>();
			bool fromProperty;
			// The flags are read with the keys exactly as written here. The TryGetValue result is
			// ignored, so the value the flag holds afterwards decides which check runs.
			args.Configuration.TryGetValue("isFirstKwtFromProp", out fromProperty);
			bool fromProperty2;
			args.Configuration.TryGetValue("isSecondKwtFromProp", out fromProperty2);
			if (!fromProperty)
			{
				ItemID keywordTypeID;
				// An absent ID and an ID whose DatabaseID is 0 produce the same
				// KeywordTypeNotConfiguredIssue, and that issue carries the configuration key.
				if (TaskConfigurationExtensionMethods.TryGetValue(args.Configuration, "FirstKeywordTypeID", out keywordTypeID))
				{
					if (keywordTypeID.DatabaseID == 0L)
					{
						result.AddIssue(new KeywordTypeNotConfiguredIssue("FirstKeywordTypeID"));
					}
				}
				else
				{
					result.AddIssue(new KeywordTypeNotConfiguredIssue("FirstKeywordTypeID"));
				}
			}
			else
			{
				string firstKwtPropName;
				args.Configuration.TryGetValue("FirstKwtPropertyName", out firstKwtPropName);
				// Null, empty and whitespace-only names all count as not configured.
				if (string.IsNullOrWhiteSpace(firstKwtPropName))
				{
					result.AddIssue(new PropertyNotConfiguredIssue("FirstKwtPropertyName"));
				}
			}
			// The second side is checked whatever the first side's outcome, so both sides' issues
			// can appear together.
			if (!fromProperty2)
			{
				ItemID keywordTypeID2;
				if (TaskConfigurationExtensionMethods.TryGetValue(args.Configuration, "SecondKeywordTypeID", out keywordTypeID2))
				{
					if (keywordTypeID2.DatabaseID == 0L)
					{
						result.AddIssue(new KeywordTypeNotConfiguredIssue("SecondKeywordTypeID"));
					}
				}
				else
				{
					result.AddIssue(new KeywordTypeNotConfiguredIssue("SecondKeywordTypeID"));
				}
			}
			else
			{
				string secondKwtPropName;
				args.Configuration.TryGetValue("SecondKwtPropertyName", out secondKwtPropName);
				if (string.IsNullOrWhiteSpace(secondKwtPropName))
				{
					result.AddIssue(new PropertyNotConfiguredIssue("SecondKwtPropertyName"));
				}
			}
			// Nothing is awaited, so the result is wrapped in a completed task.
			return Task.FromResult(result);
		}
	}
}
