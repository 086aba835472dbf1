/*
 * Writes the defaults for the autofill date check: D2 is a constant value, the comparison type is
 * Performed and the period is zero days.
 */
#region Using Directives

using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository;
using Meldanix.Workflow.Tasks;

#endregion

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Rules.CheckDateAutoFillValue
{
    using Meldanix.Workflow.Tasks.Rules.CheckDateAutoFillValue;

    internal class ConfigurationService : ConfigurationServiceBase<TaskConfiguration>
    {
        public ConfigurationService(ConfigurationModule module, ITaskTypeService taskTypeService)
            : base(module, taskTypeService)
        {
        }

        public override void SetDefaultConfiguration(ConfigurationArgs args)
        {
            args.Configuration.Set("CompareToCurrentDate", false);
            // Of the three CompareTo flags, only the constant flag is true, so the report shows a
            // constant-value D2 row.
            args.Configuration.Set("CompareToConstValue", true);
            args.Configuration.Set("CompareToKeyword", false);
            // The period count and unit are stored as longs under the Periods and PeriodUnit keys
            // that the report reads.
            args.Configuration.Set("Periods", 0L);
            args.Configuration.Set("ComparisonType", (long) ComparisonType.Performed);
            args.Configuration.Set("PeriodUnit", (long) RelationshipUnit.Days);
        }
    }
}
