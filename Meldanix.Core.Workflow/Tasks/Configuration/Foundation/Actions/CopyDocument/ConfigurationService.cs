/*
 * Supplies the copy-document action's default configuration and declares that the action supports
 * property bags.
 */
using System;
using System.Windows;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.OnBaseStudio;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Actions;
using Meldanix.Workflow.Tasks.Actions.CopyDocument;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.CopyDocument
{
    class ConfigurationService : ConfigurationServiceBase<TaskConfiguration>
    {
        public ConfigurationService(ConfigurationModule module, ITaskTypeService taskTypeService) : base(module, taskTypeService)
        {
        }

        public override Boolean SupportsPropertyBags
        {
            get { return true; }
        }

        public override void SetDefaultConfiguration(ConfigurationArgs args)
        {
            // The defaults copy all keywords with every other option off, so SelectedKeywordTypes
            // and DocumentHandlePropertyName stay unset. Both validation rules pass with these
            // values, because each inspects its key only when its flag demands it.
            args.Configuration.Set("CopyAllKeywords", true);
            args.Configuration.Set("FillDocumentHandle", false);
            args.Configuration.Set("CopyNotes", false);
            args.Configuration.Set("AddToWorkflow", false);
            args.Configuration.Set("CopyDocumentHandleToProperty", false);
        }
    }
}
