/*
 * Configures the close-object action: it reports that settings may live in property bags and, when
 * a configuration has no XML yet, fills in the shared default attribute XML.
 */
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Common.Core.Workflow.Tasks.Services;
using Meldanix.Configuration.Repository;
using Meldanix.Localization;
using Meldanix.Workflow.Tasks;
using Meldanix.WorkView;
using System.Windows.Controls;
using System.Xml;

namespace Meldanix.Core.Workflow.Tasks.Configuration.WorkView.Actions.CloseObject
{
    class ConfigurationService : WorkviewConfigurationServiceBase<Configuration>
    {
        public ConfigurationService(ConfigurationModule module, ITaskTypeService taskTypeService) : base(module, taskTypeService)
        {
        }

        public override bool SupportsPropertyBags => true;

        // Defaults the Xml to the default text for this ActionType.
        public override void SetDefaultConfiguration(Meldanix.Common.Core.Workflow.Tasks.ConfigurationArgs args)
        {
            // Only XML that StringUtils reports as null or empty is replaced, so a configuration
            // that already holds settings is left as it is.
            if (StringUtils.IsNullOrEmpty(args.Configuration.Xml))
            {
                args.Configuration.Xml = XMLAttributeConfig.DEFAULT_XML;
            }
        }
    }
}
