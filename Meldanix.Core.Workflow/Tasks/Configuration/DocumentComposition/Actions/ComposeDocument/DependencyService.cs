using System.Collections.Generic;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.DocumentComposition.Actions.ComposeDocument
{
	/// <summary>
	/// Services used to determine the dependencies of an existing task configuration.
	/// </summary>
	internal class DependencyService : DependencyServiceBase
	{
		public DependencyService(ConfigurationModule module)
			: base(module)
		{
		}

		/// <summary>
		/// Reports the template property as a dependency only when one is named; a blank name
		/// yields nothing.
		/// </summary>
		public override IEnumerable<string> GetPropertyNames(ITaskConfiguration configuration)
		{
			if (configuration.TryGetValue("TemplatePropName", out string PropName) && !string.IsNullOrWhiteSpace(PropName))
			{
				yield return PropName;
			}
		}
	}
}
