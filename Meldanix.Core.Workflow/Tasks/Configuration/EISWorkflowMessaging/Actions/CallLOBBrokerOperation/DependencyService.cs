/*
 * Reports the property names the broker-call action writes: the error message, message item status
 * and retry count holders, in that order, each only when set to non-whitespace text.
 */
using Meldanix.Common;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Workflow.Tasks;
using System.Collections.Generic;

namespace Meldanix.Core.Workflow.Tasks.Configuration.EISWorkflowMessaging.Actions.CallLOBBrokerOperation
{
	internal class DependencyService : DependencyServiceBase
	{
		public DependencyService(ConfigurationModule module) : base(module) { }

		public override IEnumerable<string> GetPropertyNames(ITaskConfiguration configuration)
		{
			Guard.VerifyArgumentNotNull(configuration, "configuration");

			// The same variable is reused, and each TryGetValue overwrites it before its check.
			string value;
			if (configuration.TryGetValue("errormsg_holder", out value) &&
			!string.IsNullOrWhiteSpace(value))
			{
				yield return value;
			}

			if (configuration.TryGetValue("messageitem_status", out value) &&
				!string.IsNullOrWhiteSpace(value))
			{
				yield return value;
			}

			if (configuration.TryGetValue("retry_count", out value) &&
				!string.IsNullOrWhiteSpace(value))
			{
				yield return value;
			}

		}
	}
}
