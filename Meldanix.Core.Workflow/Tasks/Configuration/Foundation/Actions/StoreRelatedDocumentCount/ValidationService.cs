/*
 * Validates the store-related-document-count action by checking that a keyword type is configured.
 * It does no asynchronous work and wraps its result in an already completed task.
 */
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Core.Workflow.Tasks.Configuration.ValidationIssues;
using Meldanix.Workflow.Tasks.Actions.StoreRelatedDocumentCount;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.StoreRelatedDocumentCount
{
	internal class ValidationService : ValidationServiceBase
	{
		public ValidationService(ConfigurationModule module) : base(module) { }

		override public Task<IValidationResult> ValidateAsync(ValidationArgs args, CancellationToken cancellation)
		{
			IValidationResult result = Create<IValidationResult>();

			ItemID keywordTypeIDV;
			// A missing value, ItemID.None, and any ID whose DatabaseID is 0 all count as
			// unconfigured. Each adds one issue pointing at the keyword type field.
			// Short-circuiting means the comparisons only run on a value that was actually read.
			if (!args.Configuration.TryGetValue("keywordTypeID", out keywordTypeIDV) ||
				keywordTypeIDV == ItemID.None || keywordTypeIDV.DatabaseID == 0)
			{
				result.AddIssue(new KeywordTypeNotConfiguredIssue(context: TaskConfiguration.KeywordTypeID_FieldName));
			}

			return Task.FromResult(result);
		}
	}
}
