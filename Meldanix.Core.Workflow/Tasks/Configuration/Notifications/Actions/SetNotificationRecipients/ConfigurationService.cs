/*
 * Supplies the starting settings for a new set-recipients action. Property-name mode is on, both
 * property names are empty, there is no keyword type and RecipProp is 0.
 */
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Localization;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Notifications.Actions.SetNotificationRecipients
{
    class ConfigurationService : ConfigurationServiceBase<Configuration>
    {
        public override bool SupportsPropertyBags => true;

        public ConfigurationService(ConfigurationModule module, ITaskTypeService taskTypeService) : base(module, taskTypeService) { }

        /// <summary>
        /// These defaults fail validation until PropertyNameKey and RecipPropName are filled in,
        /// because ValidationService rejects empty names.
        /// </summary>
        public override void SetDefaultConfiguration(ConfigurationArgs args)
        {
            args.Configuration.Set("KeywordTypeID", (IItemID)Meldanix.Common.Core.Configuration.ItemID.None);
            args.Configuration.Set("PropertyNameKey", string.Empty);
            args.Configuration.Set("UsePropertyName", true);
            args.Configuration.Set("RecipPropName", string.Empty);
            args.Configuration.Set("RecipProp", 0L);
        }

    }
}
