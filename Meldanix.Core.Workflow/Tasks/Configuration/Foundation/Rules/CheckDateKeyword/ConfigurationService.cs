/*
 * Writes the defaults for the date keyword check: D1 is the queue entry date, D2 is the current
 * date, and the relationship is Performed with a zero-day period.
 */
#region Using Directives

using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Workflow.Tasks;

#endregion

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Rules.CheckDateKeyword
{
    using Meldanix.Workflow.Tasks.Rules.CheckDateKeyword;

    internal class ConfigurationService : ConfigurationServiceBase<TaskConfiguration>
    {
        public ConfigurationService(ConfigurationModule module, ITaskTypeService taskTypeService)
            : base(module, taskTypeService)
        {
        }

        public override void SetDefaultConfiguration(ConfigurationArgs args)
        {
            args.Configuration.Set("CompareFromQueueDate", true);
            // A From keyword type ID is stored even though CompareFromQueueDate is true. The
            // report reads this ID only when that flag is false.
            args.Configuration.Set("FromKeywordTypeID", new Meldanix.Common.Core.Configuration.ItemID(RepositoryItemType.KeywordType, -7));
            // Only CompareToCurrentDate is written among the CompareTo flags; the constant and
            // keyword flags are not set here.
            args.Configuration.Set("CompareToCurrentDate", true);
            args.Configuration.Set("ComparisonType", (long) ComparisonType.Performed);
            // The period key is Period, singular, as the report for this rule reads it.
            args.Configuration.Set("Period", 0L);
            args.Configuration.Set("PeriodUnit", (long) RelationshipUnit.Days);
        }
    }
}
