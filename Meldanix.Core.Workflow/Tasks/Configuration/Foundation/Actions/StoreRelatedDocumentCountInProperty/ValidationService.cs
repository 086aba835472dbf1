/*
 * Validates the count-in-property action by checking only that a destination property name is set.
 * The check runs synchronously and returns a completed task, and the cancellation token is not
 * consulted. A failing check adds a single PropertyNotConfiguredIssue whose context is the
 * DestProperty field name, so the issue points at that setting. Otherwise the result is returned
 * with no issue added.
 */
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Core.Workflow.Tasks.Configuration.ValidationIssues;
using Meldanix.Workflow.Tasks.Actions.StoreRelatedDocumentCountInProperty;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.StoreRelatedDocumentCountInProperty
{
	internal class ValidationService : ValidationServiceBase
	{
		public ValidationService(ConfigurationModule module) : base(module) { }

		override public Task<IValidationResult> ValidateAsync(ValidationArgs args, CancellationToken cancellation)
		{
			IValidationResult result = Create<IValidationResult>();

			string propertyNameV;
			// Missing, empty or whitespace-only property names are reported.
			if (!args.Configuration.TryGetValue(TaskConfiguration.DestProperty_FieldName, out propertyNameV)
				|| string.IsNullOrWhiteSpace(propertyNameV))
			{
				result.AddIssue(new PropertyNotConfiguredIssue(context: TaskConfiguration.DestProperty_FieldName));
			}

			return Task.FromResult(result);
		}
	}
}
