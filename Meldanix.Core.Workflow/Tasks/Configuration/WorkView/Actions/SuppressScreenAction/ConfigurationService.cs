/*
 * Configuration service for the suppress-screen-action task, typed over the Configuration class in
 * this namespace. It turns on property bags and gives a configuration with no XML the default
 * attribute XML.
 */
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Workflow;
using Meldanix.Workflow.Configuration;
using Meldanix.Workflow.Tasks;
using Meldanix.Common;
using Meldanix.Common.Core.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.WorkView.Actions.SuppressScreenAction
{
    class ConfigurationService : WorkviewConfigurationServiceBase<Configuration>
    {
        public
        ConfigurationService(ConfigurationModule module, ITaskTypeService taskTypeService)
            : base(module, taskTypeService)
        {
        }

        /// <inheritdoc />
        public 
        override bool SupportsPropertyBags {
        get { return true; }
        }

        ///<inheritdoc/>
        public
        override void SetDefaultConfiguration(ConfigurationArgs args)
        {
            // Existing XML is left untouched; only null or empty XML is replaced.
            if (StringUtils.IsNullOrEmpty(args.Configuration.Xml))
            {
                args.Configuration.Xml = XMLAttributeConfig.DEFAULT_XML;
            }
        }
    }
}
