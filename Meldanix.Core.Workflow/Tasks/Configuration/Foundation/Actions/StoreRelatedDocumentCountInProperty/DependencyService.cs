/*
 * Reports the destination property as the only property this action depends on. It reads the
 * property by its field name from the configuration, so the result holds zero names or one.
 */
using System.Collections.Generic;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Actions.StoreRelatedDocumentCountInProperty;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.StoreRelatedDocumentCountInProperty
{
	internal class DependencyService : DependencyServiceBase
	{
		public DependencyService(ConfigurationModule module) : base(module) { }

		override public IEnumerable<string> GetPropertyNames(ITaskConfiguration configuration)
		{
			string destPropertyV;
			// Blank names are skipped so no empty dependency is recorded.
			if (configuration.TryGetValue(TaskConfiguration.DestProperty_FieldName, out destPropertyV) && !string.IsNullOrWhiteSpace(destPropertyV))
			{
				yield return destPropertyV;
			}
		}
	}
}
