/*
 * Validates the autofill-keyword-set action and reports which suspension types it can cause.
 * ValidateAsync adds one error, tied to the KeySetID field, when no keyword set is chosen.
 * GetSuspendedTaskTypesImplAsync reports Autofill only when PromptUser is present and true.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository;
using Meldanix.Localization;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.AutofillKeywordSet
{
	class ValidationService : ValidationServiceBase
	{
		public ValidationService(ConfigurationModule module)
			: base(module)
		{
		}

		public override Task<IValidationResult> ValidateAsync(ValidationArgs args, CancellationToken cancellation)
		{
			IValidationResult result = Create<IValidationResult>();
			ItemID keySetId;
			// The conditions short-circuit left to right. A missing key, ItemID.None or a zero
			// DatabaseID each raise the same single error. DatabaseID is read only after the first
			// two tests pass.
			if (!args.Configuration.TryGetValue("KeySetID", out keySetId) || keySetId == ItemID.None || keySetId.DatabaseID == 0)
				result.AddIssue(ValidationCategories.TaskConfigurationIssue, Strings.GetString("STR_RC_NO_AUTOFILL_SET_WAS_CONFIGURED"), ValidationIssueSeverity.Error, "KeySetID");
			return Task.FromResult(result);
		}

		public override Task<IEnumerable<SuspendedTaskType>> GetSuspendedTaskTypesImplAsync(ValidationArgs args, CancellationToken cancellation)
		{
			List<SuspendedTaskType> stts = new List<SuspendedTaskType>();
			bool isSuspendable;
			// A missing PromptUser key and an explicit false both return an empty list.
			if (args.Configuration.TryGetValue("PromptUser", out isSuspendable))
			{
				if (isSuspendable)
				{
					stts.Add(SuspendedTaskType.Autofill);
				}
			}

			return Task.FromResult<IEnumerable<SuspendedTaskType>>(stts);
		}
	}
}
