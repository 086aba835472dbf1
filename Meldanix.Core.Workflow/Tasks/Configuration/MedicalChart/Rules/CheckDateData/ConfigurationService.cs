/*
 * Fills a new date-check rule with defaults after the base defaults are applied: the Flags value
 * 256, an Operator of NotNull combined with Days, and a unit count of zero.
 */
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Core.Workflow.Common.Enumerations;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.MedicalChart.Rules.CheckDateData
{
    internal class ConfigurationService : ConfigurationServiceBase<Configuration>
    {
        public ConfigurationService(ConfigurationModule module, ITaskTypeService taskTypeService)
            : base(module, taskTypeService)
        { }

        public override void SetDefaultConfiguration(ConfigurationArgs args)
        {
            base.SetDefaultConfiguration(args);

            args.Configuration.Set("Flags", 256L);

            // NotNull is not an ordering operator, so with this default the write path leaves
            // Count out and the report shows ValueExists.
            args.Configuration.Set("Operator",
                (long)ComparisonOperatorFlag.NotNull | (long)Meldanix.Workflow.Shared.Tasks.PeriodUnitFlag.Days);

            args.Configuration.Set("UnitCount", 0L);
        }
    }
}
