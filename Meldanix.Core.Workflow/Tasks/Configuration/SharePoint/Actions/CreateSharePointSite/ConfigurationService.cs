/*
 * Provides the default configuration for the create-subsite action. The default is an XML string
 * with one AdminInfo element whose name, username, domain, password and email attributes are all
 * empty. SetDefaultConfiguration writes that string into the configuration. All other behaviour
 * comes from ConfigurationServiceBase<Configuration>.
 */
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Workflow.Tasks;
using System.Xml;

namespace Meldanix.Core.Workflow.Tasks.Configuration.SharePoint.Actions.CreateSharePointSite
{
    internal class ConfigurationService : ConfigurationServiceBase<Configuration>
    {
        #region Constructor
        /// <summary>
        /// Class instance constructor
        /// </summary>
        public ConfigurationService(ConfigurationModule module, ITaskTypeService taskTypeService)
            : base(module, taskTypeService)
        {
        }
        #endregion

        #region ConfigurationServiceBase<Configuration> Implementation
        /// <summary>
        /// Public and static, so a caller can get the default XML without creating a service.
        /// </summary>
        public static string GetDefaultConfiguration()
        {
            return "<Config type=\"177\" version=\"1\"><AdminInfo name=\"\" username=\"\" domain=\"\" password=\"\" email=\"\" /></Config>";
        }

        /// <summary>
        /// Replaces any existing XML completely; with these empty attributes, ValidationService
        /// raises all five warnings until the values are filled in.
        /// </summary>
        public override void SetDefaultConfiguration(ConfigurationArgs args)
        {
            args.Configuration.Xml = GetDefaultConfiguration();
        }
        #endregion
    }
}
