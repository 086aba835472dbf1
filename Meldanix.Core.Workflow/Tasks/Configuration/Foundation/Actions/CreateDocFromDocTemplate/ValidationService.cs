/*
 * Validates the create-document-from-template configuration without awaiting anything and reports
 * its suspended task type. Keyword checks run only when a template is set and CopyAllKeywords is
 * false, so one configuration yields at most one issue.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository;
using Meldanix.Core.Workflow.Tasks.Configuration.ValidationIssues;
using Meldanix.Localization;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.CreateDocFromDocTemplate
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

			// A missing key and a stored ItemID.None are both errors here.
			if (!args.Configuration.TryGetValue("DocumentTemplateID", out ItemID templateID) || templateID.Equals(ItemID.None))
			{
				result.AddIssue(ValidationCategories.TaskConfigurationIssue, Strings.GetString("STR_RC_WF_DOC_TEMPLATE_IS_NOT_CONFIGURED"),
					ValidationIssueSeverity.Error, "DocumentTemplateID");
			}
			else
			{
				// The TryGetValue result is not checked. The default configuration stores true,
				// which skips the selected-type checks.
				args.Configuration.TryGetValue("CopyAllKeywords", out bool copyAllKeywords);
				if (!copyAllKeywords)
				{
					// An absent key and an empty array both add the same
					// NoKeywordTypesSelectedIssue.
					if (args.Configuration.TryGetValue("SelectedKeywordTypes", out ItemID[] selectedKwTypes))
					{
						if (selectedKwTypes.Length == 0)
						{
							result.AddIssue(new NoKeywordTypesSelectedIssue("SelectedKeywordTypes"));
						}
					}
					else
					{
						result.AddIssue(new NoKeywordTypesSelectedIssue("SelectedKeywordTypes"));
					}
				}
			}

			return Task.FromResult(result);
		}

		public override Task<IEnumerable<global::Meldanix.Workflow.Tasks.SuspendedTaskType>> GetSuspendedTaskTypesImplAsync(ValidationArgs args,
			 CancellationToken cancellation)
		{
			// Always the single DocumentTemplateCreation type, whatever args holds.
			IEnumerable<global::Meldanix.Workflow.Tasks.SuspendedTaskType> result = global::Meldanix.Workflow.Tasks.SuspendedTaskType.DocumentTemplateCreation
				.AsEnumerable();

			return Task.FromResult(result);
		}
	}
}
