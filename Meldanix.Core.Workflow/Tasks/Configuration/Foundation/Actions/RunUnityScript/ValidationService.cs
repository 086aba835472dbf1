/*
 * Checks a unity script action's configuration and works out how its tasks may be suspended. What
 * is checked depends on the source mode: property mode needs a property name, and otherwise a
 * usable script ID is needed. Each failure adds one issue naming the key at fault.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Workflow.Tasks;
using Meldanix.Common.Core.Workflow;
using Meldanix.Core.Workflow.Tasks.Configuration.ValidationIssues;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.RunUnityScript
{
	internal class ValidationService : ValidationServiceBase
	{
		public ValidationService(ConfigurationModule module)
			: base(module)
		{
		}

		/// <summary>
		/// Runs synchronously and wraps the result in a completed task.
		/// </summary>
		public override Task<IValidationResult> ValidateAsync(ValidationArgs args, CancellationToken cancellation)
		{
			var result = Create<IValidationResult>();

			bool getScriptFromProperty;
			args.Configuration.TryGetValue("GetScriptFromProperty", out getScriptFromProperty);
			if (getScriptFromProperty)
			{
				string scriptPropertyName;
				if (!args.Configuration.TryGetValue("ScriptPropertyName", out scriptPropertyName) || scriptPropertyName.IsNullOrEmpty())
				{
					result.AddIssue(new PropertyNotConfiguredIssue("ScriptPropertyName"));
				}
			}
			else
			{
				ItemID scriptID;
				// An ID counts as missing when the key is absent, equals ItemID.None, or has a
				// DatabaseID of 0.
				if (!args.Configuration.TryGetValue("ScriptID", out scriptID) || scriptID == ItemID.None || scriptID.DatabaseID == 0)
				{
					result.AddIssue(new NoScriptSelectedIssue("ScriptID"));
				}
			}

			return Task.FromResult(result);
		}

		public override async Task<IEnumerable<Meldanix.Workflow.Tasks.SuspendedTaskType>> GetSuspendedTaskTypesImplAsync(ValidationArgs args, CancellationToken cancellation)
		{
			var types = new List<Meldanix.Workflow.Tasks.SuspendedTaskType>();
			bool getScriptFromProperty;
			args.Configuration.TryGetValue("GetScriptFromProperty", out getScriptFromProperty);
			ItemID scriptID;
			// A property-mode script has no ID to load, so only script-by-ID configurations are
			// inspected; every other case returns an empty list.
			if (!getScriptFromProperty && args.Configuration.TryGetValue("ScriptID", out scriptID) && scriptID != ItemID.None)
			{
				// The repository is cast to the concrete Repository type so the script can be
				// loaded as a UnityScript. A missing item gives null, and no suspended type is
				// added.
				var script = (await ((Meldanix.Configuration.Repository.Repository)args.Repository).TryGetRepositoryItemAsync<UnityScript>(scriptID, cancellation).ConfigureAwait(false));
				if (script != null && script.IsClientWorkflowScript)
				{
					types.Add(Meldanix.Workflow.Tasks.SuspendedTaskType.AwaitingClientRules);
				}
			}

			return types;
		}
	}
}
