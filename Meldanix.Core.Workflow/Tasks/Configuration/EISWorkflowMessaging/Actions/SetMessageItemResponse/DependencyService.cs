/*
 * Reports which repository items and property names are referred to in the message text of the
 * set-message-item-response action. It does this by passing the stored text to the token parsers
 * of the base class.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Core.Workflow.Tasks.Configuration.EISWorkflowMessaging.Actions.SetMessageItemResponse;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.EISWorkflowMessaging.Actions.SetMessageItemResponse
{
	internal class DependencyService : DependencyServiceBase
	{
		public DependencyService(ConfigurationModule module)
			: base(module)
		{ }

		public override Task<IEnumerable<ItemID>> GetDependenciesAsync(IRepository repository, ITaskConfiguration configuration, CancellationToken cancellation)
		{
			// With no stored text the action has no dependencies. The response type is not
			// checked, so the text is scanned even when another mode is chosen.
			if (configuration.TryGetValue("MessageText", out string messageTextCfg))
			{
				IEnumerable<ItemID> result = GetDependenciesFromTokens(messageTextCfg);
				return Task.FromResult(result);

			} else {
				return Task.FromResult(Enumerable.Empty<ItemID>());

			} 
		}

		public override IEnumerable<string> GetPropertyNames(ITaskConfiguration configuration)
		{
			if (configuration.TryGetValue("MessageText", out string messageTextCfg))
			{
				// Names are yielded lazily, so the text is not read until enumeration starts.
				foreach (string propertyName in GetPropertyNamesFromTokens(messageTextCfg))
				{
					yield return propertyName;
				}
			}
		}
	}
}
