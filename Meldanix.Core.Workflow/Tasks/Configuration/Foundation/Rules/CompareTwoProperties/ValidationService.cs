/*
 * Validates that both property names of the two-property comparison are set, adding one
 * PropertyNotConfiguredIssue, keyed by the configuration key, for each missing name.
 */
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Core.Workflow.Tasks.Configuration.ValidationIssues;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Rules.CompareTwoProperties
{
	internal class ValidationService: ValidationServiceBase
	{
		public ValidationService(ConfigurationModule module): base(module)
		{
		}

		public override Task<IValidationResult> ValidateAsync(ValidationArgs args, CancellationToken cancellation)
		{
			IValidationResult validationResult = Create<IValidationResult>();
			string propertyName;
			// A failed lookup and a null, empty or whitespace-only value are treated alike.
			if (!args.Configuration.TryGetValue("PropertyName", out propertyName) || string.IsNullOrWhiteSpace(propertyName))
			{
				validationResult.AddIssue(new PropertyNotConfiguredIssue("PropertyName"));
			}
			string propertyName2;
			// This check runs whatever the first one found, so both issues can be reported at
			// once.
			if (!args.Configuration.TryGetValue("PropertyName2", out propertyName2) || string.IsNullOrWhiteSpace(propertyName2))
			{
				validationResult.AddIssue(new PropertyNotConfiguredIssue("PropertyName2"));
			}
			// Nothing is awaited, so the result is returned as a completed task.
			return Task.FromResult<IValidationResult>(validationResult);
		}
	}
}
