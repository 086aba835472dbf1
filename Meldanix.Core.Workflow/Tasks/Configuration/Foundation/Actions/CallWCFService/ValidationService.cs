/*
 * Checks a Call WCF Service configuration and returns the issues it finds as an already completed
 * task; none of the work is asynchronous. It warns when no service location is set, when
 * authentication is on without a user name, or when a custom endpoint is enabled but blank. It
 * reports an error when a request timeout is enabled but zero.
 */
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository;
using Meldanix.Localization;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.CallWCFService
{
	internal class ValidationService : ValidationServiceBase
	{
		public ValidationService(ConfigurationModule module)
			: base(module)
		{
		}

		public override Task<IValidationResult> ValidateAsync(ValidationArgs args, CancellationToken cancellation)
		{
			var result = Create<IValidationResult>();
			// Service Location
			Meldanix.Common.Core.Configuration.ItemID itemId;
			args.Configuration.TryGetValue(PropertyNames.PROP_ServiceLocationID, out itemId);
			string serviceLocation;
			args.Configuration.TryGetValue(PropertyNames.PROP_ServiceLocation, out serviceLocation);
			// A location counts as set either by a repository ID other than None or by a non-blank
			// literal; for example, ID None with a ServiceLocation of only spaces produces the
			// warning.
			if (itemId == null || (itemId == Meldanix.Common.Core.Configuration.ItemID.None && string.IsNullOrWhiteSpace(serviceLocation)))
			{
				result.AddIssue(ValidationCategories.TaskConfigurationIssue, Strings.GetString("STR_OS_SRVLOCATION_NOT_CONFIG"),
					ValidationIssueSeverity.Warning, "ServiceLocation");
			}

			bool useAuthentication;
			// The user name is checked only when UseAuthentication is stored and true.
			if (args.Configuration.TryGetValue(PropertyNames.PROP_UseAuthentication, out useAuthentication) && useAuthentication)
			{
				string authUsername;
				if (args.Configuration.TryGetValue(PropertyNames.PROP_AuthUserName, out authUsername) == false ||
					string.IsNullOrWhiteSpace(authUsername))
				{
					result.AddIssue(ValidationCategories.TaskConfigurationIssue, Strings.GetString("STR_AUTH_USER_NAME_NOT_CONFIGURED"),
						ValidationIssueSeverity.Warning, "AuthUserName");
				}
			}

			bool useRequestTimeout;
			if (args.Configuration.TryGetValue(PropertyNames.PROP_UseRequestTimeout, out useRequestTimeout) && useRequestTimeout)
			{
				long timeout;
				args.Configuration.TryGetValue(PropertyNames.PROP_RequestTimeout, out timeout);
				// Only zero is flagged: with UseRequestTimeout true and RequestTimeout 30, no
				// issue is added.
				if (timeout == 0)
				{
					result.AddIssue(ValidationCategories.TaskConfigurationIssue, Strings.GetString("STR_REQUEST_TIMEOUT_NOT_CONFIGURED"),
						ValidationIssueSeverity.Error, "RequestTimeOut");
				}
			}

			bool useCustomEndPoint;
			// A blank custom endpoint is checked only when UseCustomEndPoint is stored and true.
			if (args.Configuration.TryGetValue(PropertyNames.PROP_UseCustomEndPoint, out useCustomEndPoint) && useCustomEndPoint)
			{
				string customEndPoint;
				args.Configuration.TryGetValue(PropertyNames.PROP_CustomEndPoint, out customEndPoint);
				if (string.IsNullOrWhiteSpace(customEndPoint))
				{
					result.AddIssue(ValidationCategories.TaskConfigurationIssue, Strings.GetString("STR_END_POINT_NOT_CONFIGURED"),
						ValidationIssueSeverity.Warning, "CustomEndPoint");
				}
			}

			return System.Threading.Tasks.Task.FromResult<IValidationResult>(result);
		}
	}
}
