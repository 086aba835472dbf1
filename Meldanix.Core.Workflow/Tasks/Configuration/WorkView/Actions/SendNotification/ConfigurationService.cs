/*
 * Configuration service for the notification action: it declares that it supports property bags
 * and seeds a default XML for the configuration dialog.
 */
using Meldanix.Common;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository;
using Meldanix.Localization;
using FenteLor;
using Meldanix.Workflow;
using Meldanix.Workflow.Configuration;
using Meldanix.Workflow.Tasks;
using Meldanix.WorkView;
using Meldanix.WorkView.Enumerations;

namespace Meldanix.Core.Workflow.Tasks.Configuration.WorkView.Actions.SendNotification
{
    internal class ConfigurationService : WorkviewConfigurationServiceBase<Configuration> 
    {
        public ConfigurationService(ConfigurationModule module, ITaskTypeService taskTypeService) : base(module, taskTypeService)
        {

        }

        public override bool SupportsPropertyBags
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Only null or empty XML is replaced with XMLAttributeConfig.DEFAULT_XML. Whitespace-only
        /// XML is kept here, although Configuration.ReadOverride treats it as blank and falls back
        /// to the same default.
        /// </summary>
        public override void SetDefaultConfiguration(ConfigurationArgs args)
        {
            // setting the default xml data for the configuration dialog to use
            if (StringUtils.IsNullOrEmpty(args.Configuration.Xml))
            {
                args.Configuration.Xml = XMLAttributeConfig.DEFAULT_XML;
            }
        }
    }
}
