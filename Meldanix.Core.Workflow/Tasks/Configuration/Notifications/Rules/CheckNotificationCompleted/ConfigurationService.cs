/*
 * Supplies the starting settings for a new check-notification-completed rule.
 */
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Localization;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Notifications.Rules.CheckNotificationCompleted
{
    class ConfigurationService : ConfigurationServiceBase<Configuration>
    {
        public override bool SupportsPropertyBags => true;

        public ConfigurationService(ConfigurationModule module, ITaskTypeService taskTypeService) : base(module, taskTypeService) { }

        /// <summary>
        /// Sets property-name mode with an empty PropertyNameKey and no keyword type; the empty key
        /// fails validation until it is set.
        /// </summary>
        public override void SetDefaultConfiguration(ConfigurationArgs args)
        {
            args.Configuration.Set("KeywordTypeID", (IItemID)Meldanix.Common.Core.Configuration.ItemID.None);
            args.Configuration.Set("PropertyNameKey", string.Empty);
            args.Configuration.Set("UsePropertyName", true);
        }

    }
}
