/*
 * Configuration service for the obsolete UnMergeMRN action, whose configuration type is the nested
 * Configuraturation class.
 */
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Workflow.Tasks;
using Meldanix.Core.Workflow.Tasks.Configuration.WorkView;

#nullable disable

namespace Meldanix.Core.Workflow.Tasks.Configuration.HL7.Actions.UnMergeMRN
{
    internal class ConfigurationService : ConfigurationServiceBase<ConfigurationService.Configuraturation>
    {
        public ConfigurationService(ConfigurationModule module, ITaskTypeService taskTypeService) : base(module, taskTypeService)
        {
        }
        public override void SetDefaultConfiguration(ConfigurationArgs args)
        {
            // Assigning Xml replaces the whole configuration with the WorkView attribute default
            // XML rather than setting individual keys.
            args.Configuration.Xml = XMLAttributeConfig.DEFAULT_XML;
        }


        /// <summary>
        /// The generic argument of the base class refers to this nested type by this exact name.
        /// </summary>
        public class Configuraturation : GenericTaskConfigurationBase
        {
            public Configuraturation() : base()
            {

            }
        }
    }
}
