/*
 * Writes the defaults for the compose-image-document action: interactive image composition with
 * legacy templates, every override and storage option off, and no template chosen. The nested
 * TaskConfiguration adds nothing to the compose-document Configuration it derives from. It serves
 * as this action's type argument for the generic base.
 */
using System.Windows;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.OnBaseStudio;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Actions;
using Meldanix.Core.Workflow.Tasks.Configuration.DocumentComposition.Actions.ComposeDocument;
namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.ComposeImageDocument
{
    class ConfigurationService : ConfigurationServiceBase<ConfigurationService.TaskConfiguration>
    {
        public ConfigurationService(ConfigurationModule module, Meldanix.Workflow.Tasks.ITaskTypeService taskTypeService) : base(module, taskTypeService)
        {
        }

        public override void SetDefaultConfiguration(ConfigurationArgs args)
        {
            args.Configuration.Set("Interactive", true);
            args.Configuration.Set("LegacyTemplates", true);
            args.Configuration.Set("ForcePreview", false);
            args.Configuration.Set("ForceDocType", false);
            args.Configuration.Set("InheritKeywords", false);
            args.Configuration.Set("DisableImportDlg", false);
            args.Configuration.Set("OverrideTemplate", false);
            args.Configuration.Set("IsImage", true);
            args.Configuration.Set("IsAgendaManager", false);
            // ItemID.None is the value the report renders as runtime template selection, so a
            // fresh action reads that way until a template is picked.
            args.Configuration.Set("DocumentTemplateID", ItemID.None);
        }

        public class TaskConfiguration : Meldanix.Core.Workflow.Tasks.Configuration.DocumentComposition.Actions.ComposeDocument.Configuration
        {
            public TaskConfiguration()
            {
            }
        }
    }
}
