/*
 * Supplies the configuration service for the discussion-thread action, declaring property-bag
 * support and seeding new configurations with an empty subject and body.
 */
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Collaboration.Actions.CreateDiscussionThread
{
    internal class ConfigurationService : ConfigurationServiceBase<Configuration>
    {
        public ConfigurationService(ConfigurationModule module, ITaskTypeService taskTypeService)
            : base(module, taskTypeService)
        {
        }

        public override bool SupportsPropertyBags => true;

        public override void SetDefaultConfiguration(ConfigurationArgs args)
        {
            // Empty strings make both keys present, so readers that use TryGetValue find them.
            args.Configuration.Set(PropertyName.SubjectProperty, string.Empty);
            args.Configuration.Set(PropertyName.BodyProperty, string.Empty);
        }
    }
}
