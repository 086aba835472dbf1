/*
 * Validates the broker-call action. The request and response message item types must each be set
 * to something other than ItemID.None. When a response type is set, a receive container item name
 * must also be given. Each missing piece adds its own issue, so one configuration can report
 * several at once.
 */
using Meldanix.Common;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository;
using Meldanix.Core.Workflow.Tasks.Configuration.ValidationIssues;
using Meldanix.Localization;
using System.Threading;
using System.Threading.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.EISWorkflowMessaging.Actions.CallLOBBrokerOperation
{
	internal class ValidationService : ValidationServiceBase
	{
		public ValidationService(ConfigurationModule module)
			: base(module)
		{
		}

		public override Task<IValidationResult> ValidateAsync(ValidationArgs args, CancellationToken cancellation)
		{
			Guard.VerifyArgumentNotNull(args, "args");
			var result = Create<IValidationResult>();

			ItemID outreq;
			if (!args.Configuration.TryGetValue("RequestMessageItemTypeID", out outreq)
				|| outreq == ItemID.None)
			{
				result.AddIssue(new EISMessageItemTypeNotConfiguredIssue("RequestMessageItemTypeID"));
			}

			ItemID outres;
			if (!args.Configuration.TryGetValue("ResponseMessageItemTypeID", out outres)
			|| outres == ItemID.None)
			{
				result.AddIssue(new EISMessageItemTypeNotConfiguredIssue("ResponseMessageItemTypeID"));
			}

			// A missing response type already produced an issue above, so the container name is
			// required only once a response type exists.
			if (args.Configuration.TryGetValue("ResponseMessageItemTypeID", out outres) && outres != ItemID.None)
			{
				string containerNameForReceiveProperty;
				// A whitespace-only name counts as missing.
				if (!args.Configuration.TryGetValue("containeritemname_receive",
					out containerNameForReceiveProperty) || string.IsNullOrWhiteSpace(containerNameForReceiveProperty))
				{
					result.AddIssue(ValidationCategories.TaskConfigurationIssue,
						Strings.GetString("STR_RC_NO_CONTAINER_ITEMNAME"),
						ValidationIssueSeverity.Error,
						"containeritemname_receive");
				}
			}

			return Task.FromResult(result);
		}
	}
}
