/*
 * Seeds a new serialize-to-XML-message action's property bag. The message item type is stored as a
 * long 0, which ImportExportService treats as unset. The life cycle is stored as an empty item ID.
 * IncludeCurrentDocument defaults to true only when the context's content types include documents,
 * and every other include flag starts false.
 */
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;
using System.Linq;

namespace Meldanix.Core.Workflow.Tasks.Configuration.EISWorkflowMessaging.Actions.SerializeObjectToXmlMessage
{
    internal class ConfigurationService : ConfigurationServiceBase<Configuration>
    {
        public ConfigurationService(ConfigurationModule module, ITaskTypeService taskTypeService) : base(module, taskTypeService) { }

        public override bool SupportsPropertyBags => true;

        public override void SetDefaultConfiguration(ConfigurationArgs args)
        {
            args.Configuration.Set("eismsgitemtypenum", 0L);
            args.Configuration.Set("lifecycleID", (IItemID)ItemID.None);

            args.Configuration.Set("IncludeWorkflowProperties", false);
            args.Configuration.Set("IncludeCurrentDocument", args.Context.ContentTypes.Contains(WorkItemType.Document));

            args.Configuration.Set("IncludeCurrentDocPop", false);
            args.Configuration.Set("IncludeCurrentBase64", false);
            args.Configuration.Set("IncludeRelatedDocuments", false);
            args.Configuration.Set("IncludeRelatedDocPop", false);
            args.Configuration.Set("IncludeRelatedBase64", false);
        }
    }
}
