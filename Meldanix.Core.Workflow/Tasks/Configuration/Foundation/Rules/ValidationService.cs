/*
 * Validates a rule task of type None by reporting that no rule type has been chosen. The
 * configuration in the arguments is never read.
 */
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository;
using Meldanix.Localization;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Rules
{
	/// <see cref="ValidationServiceBase"/>
	internal class ValidationService : ValidationServiceBase
	{
		/// <summary>
		/// Constructs the <see cref="ValidationService"/>
		/// </summary>
		/// <param name="module">The <see cref="ConfigurationModule"/> that has this <see cref="ValidationService"/>.</param>
		public ValidationService(ConfigurationModule module) : base(module)
		{
		}

		/// <inheritdoc />
		public override Task<IValidationResult> ValidateAsync(ValidationArgs args, CancellationToken cancellation)
		{
			IValidationResult result = this.Create<IValidationResult>();

			// This issue is added on every call, so a task of this type never validates without an
			// issue.
			result.AddIssue(ValidationCategories.RuleTypeNotSet, Strings.GetString("STR_RC_NO_RULE_TYPE_SPECIFIED"));

			return Task.FromResult(result);
		}
	}
}
