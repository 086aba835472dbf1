/*
 * Supplies defaults for the document-type-group check rule and declares property bag support. A
 * new configuration starts with an empty DocumentTypeGroup ID array.
 */
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Rules.CheckDocumentTypeGroup;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Rules.CheckDocumentTypeGroup
{
	internal class ConfigurationService : ConfigurationServiceBase<TaskConfiguration>
	{
		public override bool SupportsPropertyBags => true;

		public ConfigurationService(ConfigurationModule module, Meldanix.Workflow.Tasks.ITaskTypeService taskTypeService) : base(module, taskTypeService)
		{
		}

		public override void SetDefaultConfiguration(ConfigurationArgs args)
		{
			// An empty array is stored under the key rather than leaving the key absent, so the
			// report path has an array to resolve even before any group is chosen.
			args.Configuration.Set("DocumentTypeGroup", new ItemID[0]);
		}
	}
}
