/*
 * Ties the import action's typed configuration to the shared service base, says property bags are
 * supported, and seeds new configurations. The defaults put both the document ID and the folder ID
 * in property mode with empty property names. The import validator therefore reports both property
 * names as missing until they are filled in.
 */
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.ShareBase.Actions.ImportShareBaseDocument
{
	internal class ConfigurationService : ConfigurationServiceBase<Configuration>
	{
		public ConfigurationService(ConfigurationModule module, ITaskTypeService taskTypeService)
			: base(module, taskTypeService)
		{
		}
		public override bool SupportsPropertyBags
		{
			get
			{
				return true;
			}
		}
		public override void SetDefaultConfiguration(ConfigurationArgs args)
		{
			args.Configuration.Set("GetDocIDFromProperty", true);
			args.Configuration.Set("DocIDFromPropertyName", "");
			args.Configuration.Set("SpecifyShareBaseDocID", false);
			args.Configuration.Set("ShareBaseDocID", "");

			args.Configuration.Set("GetFolderIDFromProperty", true);
			args.Configuration.Set("FolderIDFromPropertyName", "");
			args.Configuration.Set("SpecifyShareBaseFolderID", false);
			args.Configuration.Set("ShareBaseFolderID", "");



		}
	}
}
