/*
 * Supplies the starting settings for a new related-item-exists rule and declares that the rule
 * keeps its settings in property bags. The keys it seeds are the ones the rule's
 * ConfigurationReportService reads.
 */
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Rules.RelatedItemExists
{
    internal class ConfigurationService
        : ConfigurationServiceBase<Meldanix.Workflow.Tasks.Rules.RelatedItemExists.TaskConfiguration>
    {
        public ConfigurationService(ConfigurationModule module, ITaskTypeService taskTypeService)
            : base(module, taskTypeService)
        {
        }

        public override bool SupportsPropertyBags => true;

        public override void SetDefaultConfiguration(ConfigurationArgs args)
        {
            // The related configuration is attached first, before the plain values are seeded.
            args.Configuration.RelatedConfiguration = CreateRelatedTaskConfiguration(args);

            args.Configuration.Set("UseRelatedForTasks", false);
            args.Configuration.Set("AllowUserChooseItemsForTaskExec", false);
            args.Configuration.Set("Operator", 2L);
            // A Flags value of 0 leaves the property bit clear, so a new rule compares against
            // ConstantValue rather than a property.
            args.Configuration.Set("Flags", 0L);
            args.Configuration.Set("ConstantValue", 0L);
        }
    }
}
