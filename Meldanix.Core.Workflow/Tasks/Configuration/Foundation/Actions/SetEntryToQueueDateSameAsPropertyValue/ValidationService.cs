/*
 * Checks that the property-based queue date action has a property name. It reads only the
 * PropertyName key, awaits nothing and returns an already completed task, so the cancellation
 * token is never consulted.
 */
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Core.Workflow.Tasks.Configuration.ValidationIssues;
using Meldanix.Localization;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Actions.SetEntryToQueueDateSameAsPropertyValue;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.SetEntryToQueueDateSameAsPropertyValue
{
	internal class ValidationService : ValidationServiceBase
	{
		#region Constructors

		public ValidationService(ConfigurationModule module)
			: base(module)
		{ }

		#endregion /Constructors

		#region Public Methods

		public override Task<IValidationResult> ValidateAsync(ValidationArgs args, CancellationToken cancellation)
		{
			// The result starts empty, so a configured name produces a result with no issues.
			IValidationResult result = Create<IValidationResult>();

			// A missing key and a blank or whitespace name raise the same issue.
			if (!args.Configuration.TryGetValue(TaskConfiguration.TaskConfigurationConstants.PropertyName, out string propertyName) || string.IsNullOrWhiteSpace(propertyName))
			{
				result.AddIssue(new PropertyNotConfiguredIssue(TaskConfiguration.TaskConfigurationConstants.PropertyName));
			}

			// Task.FromResult wraps the result without scheduling any work.
			return Task.FromResult(result);
		}

		#endregion /Public Methods
	}
}
