/*
 * A typed configuration service for Replace Keyword. It declares support for property bags and
 * seeds the delete-all flag and both from-property flags as false, so a new task starts in the
 * literal old-value and new-value branches.
 */
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Actions.ReplaceKeyword;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.ReplaceKeyword
{
    internal class ConfigurationService : ConfigurationServiceBase<TaskConfiguration>
    {
        public ConfigurationService(ConfigurationModule module, Meldanix.Workflow.Tasks.ITaskTypeService taskTypeService)
            : base(module, taskTypeService)
        {
        }

        /// <summary>
        /// Allows old and new values to be taken from properties.
        /// </summary>
        public override bool SupportsPropertyBags => true;

        public override void SetDefaultConfiguration(ConfigurationArgs args)
        {
            args.Configuration.Set("DeleteAllExistingValues", false);
            args.Configuration.Set("GetOldValueFromProperty", false);
            args.Configuration.Set("GetNewValueFromProperty", false);
        }
    }
}
