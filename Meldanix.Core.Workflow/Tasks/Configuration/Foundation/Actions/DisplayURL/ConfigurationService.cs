/*
 * Configuration service for the DisplayURL action that declares property bag support and seeds new
 * configurations with default XML.
 */
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Actions.DisplayURL;
using System.Xml.Schema;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.DisplayURL
{
    internal class ConfigurationService : ConfigurationServiceBase<TaskConfiguration>
    {
        public ConfigurationService(ConfigurationModule module, ITaskTypeService taskTypeService)
          : base(module, taskTypeService)
        {
        }

        public override bool SupportsPropertyBags => true;

        public override void SetDefaultConfiguration(ConfigurationArgs args) => args.Configuration.Xml = ConfigurationService.GetDefaultXml();

        /// <summary>
        /// Serializes a fresh DisplayUrlXmlConfig, whose constructor builds the Config, Settings,
        /// Parameters and empty URL elements.
        /// </summary>
        public static string GetDefaultXml() => new DisplayUrlXmlConfig().ToString();
    }
}
