/*
 * Fills in the starting settings of a new send-SMS-notification action under the keys defined in
 * PropertyNames.
 */
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Workflow.Configuration;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.SMS.Actions.SendSmsNotification
{
    internal class ConfigurationService : ConfigurationServiceBase<Configuration>
    {
        public ConfigurationService(ConfigurationModule module, ITaskTypeService taskTypeService) : base(module, taskTypeService) { }

        /// <summary>
        /// The profile and keyword type start as ItemID.None, saving the message ID is off, the
        /// property name key is empty and UsePropertyName is on. This method writes no Notification
        /// value.
        /// </summary>
        public override void SetDefaultConfiguration(ConfigurationArgs args)
        {
            args.Configuration.Set(PropertyNames.SmsProfileId, Meldanix.Common.Core.Configuration.ItemID.None);
            args.Configuration.Set(PropertyNames.SaveMessageId, false);
            args.Configuration.Set(PropertyNames.KeywordTypeId, Meldanix.Common.Core.Configuration.ItemID.None);
            args.Configuration.Set(PropertyNames.PropertyNameKey, string.Empty);
            args.Configuration.Set(PropertyNames.UsePropertyName, true);
        }
    }
}
