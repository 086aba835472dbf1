/*
 * Configuration service for the set-keyword-from-property task, bound to its TaskConfiguration
 * type; it turns on property bag support and seeds new configurations with defaults.
 */
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Actions.SetKeywordFromPropertyValue;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.SetKeywordFromPropertyValue
{
    internal class ConfigurationService : ConfigurationServiceBase<TaskConfiguration>
    {
        public ConfigurationService(ConfigurationModule module, ITaskTypeService taskTypeService)
            : base(module, taskTypeService)
        {
        }

        public override bool SupportsPropertyBags => true;

        public override void SetDefaultConfiguration(ConfigurationArgs args)
        {
            // New tasks start on the system document date keyword type, stored through the IItemID
            // cast.
            args.Configuration.Set("KeywordTypeID", (Meldanix.Workflow.Tasks.IItemID)SystemKeywordTypeID.DocumentDate);
            // Stored as a long because the report and validation services read SetKeywordStyle
            // into a long.
            args.Configuration.Set("SetKeywordStyle", 1L);
            // With false, a replace-style configuration takes its value from ExistingConstValue,
            // which validation then requires to be non-blank.
            args.Configuration.Set("UseExistingFromProperty", false);
            args.Configuration.Set("DeleteAllExistingValues", false);
        }
    }
}
