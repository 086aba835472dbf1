/*
 * Reports the property the unity script action depends on: it yields the ScriptPropertyName value
 * whenever that key is present, whatever the source mode, and nothing otherwise.
 */
using System.Collections.Generic;
using Meldanix.Common.Core.Repository;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.RunUnityScript
{
	internal class DependencyService : DependencyServiceBase
	{
		public DependencyService(ConfigurationModule module)
			: base(module)
		{
		}

		public override IEnumerable<string> GetPropertyNames(ITaskConfiguration configuration)
		{
			string scriptPropertyName;
			if (configuration.TryGetValue("ScriptPropertyName", out scriptPropertyName))
			{
				yield return scriptPropertyName;
			}
		}
	}
}
