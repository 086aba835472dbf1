/*
 * Declares that the filter-options task supports property bags. It supplies the default attribute
 * XML when the configuration has none, which is the same fallback Configuration.ReadOverride uses
 * for blank XML.
 */
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Workflow.Tasks;
using System.Xml;
using static Meldanix.Core.Workflow.Tasks.Configuration.WorkView.SortInfo;

namespace Meldanix.Core.Workflow.Tasks.Configuration.WorkView.Actions.SetFilterOptions
{
    internal class ConfigurationService
        : WorkviewConfigurationServiceBase<Configuration>
    {
        public ConfigurationService(ConfigurationModule module, ITaskTypeService taskTypeService) 
            : base(module, taskTypeService)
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
        /// Only replaces missing XML; an existing configuration is never overwritten.
        /// </summary>
        public override void SetDefaultConfiguration(ConfigurationArgs args)
        {
            if (Meldanix.StringUtils.IsNullOrEmpty(args.Configuration.Xml))
            {
                args.Configuration.Xml = XMLAttributeConfig.DEFAULT_XML;
            }
        }
    }
}
