/*
 * Seeds a new send-notification configuration with defaults: no attachment, normal priority,
 * language not taken from a property, empty sender values and distribution ID saving off. Enum
 * values are stored as long, the form the report service reads them back in.
 */
using System;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Notifications;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Core.Workflow.Common.Enumerations;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Notifications.Actions.SendNotification {
	internal class ConfigurationService : ConfigurationServiceBase<Configuration> {
		public ConfigurationService (ConfigurationModule module, ITaskTypeService taskTypeService) : base (module, taskTypeService) {
		}

		public override bool SupportsPropertyBags => true;

		public override void SetDefaultConfiguration(ConfigurationArgs args) {
			args.Configuration.Set("IncludeThisDocument", false);
			args.Configuration.Set("AttachmentType",
				(long) NotificationAttachmentType.None);
			args.Configuration.Set("IsDistributionServiceDefAddressUsed", true);
			args.Configuration.Set("Priority",
				(long) NotificationPriority.Normal);
			args.Configuration.Set("IsLangFromProperty", false);
			args.Configuration.Set("SenderAddress", String.Empty);
			args.Configuration.Set("SenderAddressProperty", String.Empty);
			args.Configuration.Set("SenderAddressKeyword", 0L);
			args.Configuration.Set("SaveDistributionID", false);
			// The cast makes the stored value typed as the IItemID interface rather than the
			// concrete ItemID.
			args.Configuration.Set("KeywordTypeID", (IItemID)ItemID.None);
			args.Configuration.Set("PropertyNameKey", string.Empty);
			args.Configuration.Set("UsePropertyName", true);
		}
	}
}
