/*
 * Supplies defaults for the document-type check rule and declares that it supports property bags.
 * A new configuration starts with an empty DocumentType ID array.
 */
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Rules.CheckDocumentType;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Rules.CheckDocumentType
{
	internal class ConfigurationService : ConfigurationServiceBase<TaskConfiguration>
	{
		public override bool SupportsPropertyBags => true;

		public ConfigurationService(ConfigurationModule module, Meldanix.Workflow.Tasks.ITaskTypeService taskTypeService) : base(module, taskTypeService)
		{
		}

		public override void SetDefaultConfiguration(ConfigurationArgs args)
		{
			// An empty array is stored rather than no key, but ValidationService still reports an
			// empty array as no document type configured.
			args.Configuration.Set("DocumentType", new ItemID[0]);
		}
	}
}
