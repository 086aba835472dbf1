/*
 * Configuration service for the set-entity-value action. It turns on property-bag support and
 * writes defaults for every setting the action reads.
 */
using Meldanix.Common.Core.Repository.ConfigReport;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository.ConfigReport;
using Meldanix.Types;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Entity.Actions.SetValue
{
    internal class ConfigurationService<Tconfig> : EntityConfigurationServiceBase<Tconfig> where Tconfig : Configuration
    {
        public ConfigurationService(ConfigurationModule module, ITaskTypeService taskTypeService)
            : base(module, taskTypeService)
        {
        }

        /// <summary>
        /// These defaults give a blank target field, an empty constant value, an empty property
        /// name and UseRealName off. A new task with these values fails the FieldToSet check in
        /// ValidationService.
        /// </summary>
        public override void SetDefaultConfiguration(ConfigurationArgs args)
        {
            args.Configuration.Set("FieldToSet", string.Empty);
            args.Configuration.Set("SourceType", 3L);
            args.Configuration.Set("ConstantValue", string.Empty);
            // The key comes from the base class, so it matches whatever the entity base services
            // use as the default property-name key.
            args.Configuration.Set(DEFAULT_PROPERTY_NAME_KEY, string.Empty);
            args.Configuration.Set("UseRealName", false);
        }

        public override bool SupportsPropertyBags => true;
    }
}
