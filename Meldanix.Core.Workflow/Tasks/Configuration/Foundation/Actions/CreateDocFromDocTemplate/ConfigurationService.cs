/*
 * Seeds the defaults for create-document-from-template: no template, copy all keywords, and
 * neither document handle filling nor starting workflow.
 */
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.CreateDocFromDocTemplate
{
	internal class ConfigurationService : ConfigurationServiceBase<Configuration>
	{
		public ConfigurationService(ConfigurationModule module, global::Meldanix.Workflow.Tasks.ITaskTypeService taskTypeService)
			: base(module, taskTypeService)
		{
		}

		public override void SetDefaultConfiguration(ConfigurationArgs args)
		{
			// With ItemID.None stored here, validation reports an error until a template is
			// chosen.
			args.Configuration.Set("DocumentTemplateID", ItemID.None);
			args.Configuration.Set("CopyAllKeywords", true);
			args.Configuration.Set("FillDocumentHandle", false);
			args.Configuration.Set("AddToWorkflow", false);
		}
	}
}
