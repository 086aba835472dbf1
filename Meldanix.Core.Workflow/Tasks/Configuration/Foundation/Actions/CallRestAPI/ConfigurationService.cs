using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Actions.CallRestAPI;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.CallRestAPI
{
    internal class ConfigurationService : ConfigurationServiceBase<TaskConfiguration>
    {
        /// <inheritdoc/>
        public ConfigurationService(ConfigurationModule module, ITaskTypeService taskTypeService) : base(module, taskTypeService)
        { }

        /// <inheritdoc/>
        public override bool SupportsPropertyBags
        {
            get
            {
                // This task reads and writes property bags. Its configuration names properties for
                // the URL, authentication, mappings and status code.
                return true;
            }
        }

        /// <summary>
        /// Called if the task type is added to a new workflow and its configuration is required for running. In this case, the configuration data is being copied from the defaults to the workflow configuration object
        /// and needs to be set to its specific values.
        /// </summary>
        /// <param name="args">Holds the workflow configuration object and the repository context.</param>
        public override void SetDefaultConfiguration(ConfigurationArgs args)
        {
            // A new task breaks processing on failure by default. The report's first option
            // checkbox reflects this flag.
            args.Configuration.Set("BreakProcOnFail", true);
            // The whole XML is replaced with the shared default, so any XML copied from elsewhere
            // is discarded.
            args.Configuration.Xml = GetDefaultXml();
        }

        /// <summary>
        /// Returns the string representation of the default XML.
        /// </summary>
        /// <returns>The string representation of the XML.</returns>
        public static string GetDefaultXml()
        {
            return Xml.XmlConfigurationBuilder.DefaultXml;
        }
    }
}
