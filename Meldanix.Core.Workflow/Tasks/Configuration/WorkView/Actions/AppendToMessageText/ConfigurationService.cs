/*
 * Supplies the defaults for the append-to-message-text action. A configuration whose Xml is empty
 * is seeded with the default XML document, and one that already has XML is left unchanged.
 */
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.WorkView.Actions.AppendToMessageText
{
    internal class ConfigurationService : WorkviewConfigurationServiceBase<Configuration>
    {
        public ConfigurationService(ConfigurationModule module, ITaskTypeService taskTypeService)
            : base(module, taskTypeService)
        {
        }

        public override bool SupportsPropertyBags => true;

        public override void SetDefaultConfiguration(ConfigurationArgs args)
        {
            if (StringUtils.IsNullOrEmpty(args.Configuration.Xml))
            {
                // Only an empty configuration is overwritten, so a template that is already stored
                // survives.
                args.Configuration.Xml = XMLAttributeConfig.DEFAULT_XML;
            }
        }
    }
}
