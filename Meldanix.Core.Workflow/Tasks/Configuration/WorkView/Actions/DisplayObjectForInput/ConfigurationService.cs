/*
 * Binds the Display Object For Input Configuration type to the shared WorkView configuration
 * service base and reports that the action supports property bags. It also seeds a blank
 * configuration with a default XML document, so a new action starts from known settings instead of
 * an empty string.
 */
using Meldanix.Common;
using Meldanix.Workflow;
using Meldanix.Workflow.Configuration;
using Meldanix.Workflow.Tasks;
using Meldanix.WorkView;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Core.Workflow.Tasks.Configuration.WorkView;

namespace Meldanix.Core.Workflow.Tasks.Configuration.WorkView.Actions.DisplayObjectForInput
{
    internal class ConfigurationService : WorkviewConfigurationServiceBase<Configuration>
    {
        public ConfigurationService(ConfigurationModule module, ITaskTypeService taskTypeService)
            : base(module, taskTypeService)
        {

        }

        public override bool SupportsPropertyBags
        {
            get { return true; }
        }

        /// <summary>
        /// The default xml is assigned if it is blank
        /// </summary>
        /// <param name="args">ConfigurationArgs</param>
        public override void SetDefaultConfiguration(ConfigurationArgs args)
        {
            // Only a null or empty XML string is replaced. Existing XML is kept as is, even when
            // it lacks some keys.
            if (StringUtils.IsNullOrEmpty(args.Configuration.Xml))
                args.Configuration.Xml = XMLAttributeConfig.DEFAULT_XML;
        }
    }
}
