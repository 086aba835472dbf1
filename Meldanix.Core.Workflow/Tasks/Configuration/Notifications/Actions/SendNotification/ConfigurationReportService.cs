/*
 * Builds the configuration report rows for the send-notification action by reading values from
 * args.Configuration and turning each one into a localized name/value pair or check box. The steps
 * run in a fixed order: attachment, notification, send-if-empty, priority, sender address,
 * language and distribution ID. The returned list keeps that order and ends with the rows produced
 * by DistIDConfigurationReportService. Two repository lookups turn stored item IDs into display
 * names, and an item that resolves to null gives an empty value rather than an error.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Meldanix.Common;
using Meldanix.Common.Core.Repository.ConfigReport;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Core.Workflow.Common.Enumerations;
using Meldanix.Core.Workflow.Common.Flags;
using Meldanix.Workflow.Tasks;
using ClientStrings = Meldanix.Localization.Strings;
using ConfigurationItems = Meldanix.Common.Core.Configuration; 
using Meldanix.Common.Core.Notifications;
using Meldanix.Common.Core.Utility;
using Meldanix.Configuration;
using Meldanix.Configuration.Repository.ConfigReport;
using Meldanix.Configuration.Repository.Items;
using System;
using System.Globalization;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Notifications.Actions.SendNotification {
	internal class ConfigurationReportService : ConfigurationReportServiceBase {

		public ConfigurationReportService (ConfigurationModule module, ITaskTypeService taskTypeService)
			: base (module, taskTypeService) {

		}

		public override async Task<IEnumerable<ConfigReportSetting>> GetSettingItemsAsync( ConfigurationArgs args ) {

			List<ConfigReportSetting> configSettings = new List<ConfigReportSetting>();

			bool isSubInUse = false;
			long flags;
			long flags2;

			// The TryGetValue results are ignored for these two keys. Flags later picks the sender
			// address row, and Flags2 supplies the SendToSub bit.
			args.Configuration.TryGetValue("Flags", out flags);
			args.Configuration.TryGetValue("Flags2", out flags2);


			long attInt = -1;
			args.Configuration.TryGetValue ("AttachmentType", out attInt);
			// The stored long is cast straight to the enum, so a value that matches none of the
			// four cases adds no attachment row.
			NotificationAttachmentType att = (NotificationAttachmentType)attInt;
			switch (att) {
				case NotificationAttachmentType.None:
					configSettings.Add (new ConfigReportSettingNameValuePair (ClientStrings.GetString ("STR_RC_OI_ATTACHMENT"), ClientStrings.GetString ("STR_RC_NONE")));
					break;
				case NotificationAttachmentType.ThisDoc:
					configSettings.Add (new ConfigReportSettingNameValuePair (ClientStrings.GetString ("STR_RC_OI_ATTACHMENT"), ClientStrings.GetString ("STR_OS_THIS_DOCUMENT")));
					break;
				case NotificationAttachmentType.RelatedDocs:
					// Only RelatedDocs and Batch set isSubInUse. That flag later decides whether
					// the send-if-no-documents check box is reported.
					isSubInUse = true;
					configSettings.Add (new ConfigReportSettingNameValuePair (ClientStrings.GetString ("STR_RC_OI_ATTACHMENT"), ClientStrings.GetString ("STR_RC_RELATEDDOCUMENTS")));
					bool relatedDocIsAtt = false;
					args.Configuration.TryGetValue ("IncludeThisDocument", out relatedDocIsAtt);
					configSettings.Add (new ConfigReportSettingCheckBox (ClientStrings.GetString ("STR_RC_INCLUDE_CURRENT_DOCUMENT"), relatedDocIsAtt));
					break;
				case NotificationAttachmentType.Batch:
					isSubInUse = true;
					configSettings.Add (new ConfigReportSettingNameValuePair (ClientStrings.GetString ("STR_RC_OI_ATTACHMENT"), ClientStrings.GetString ("STR_OS_BATCH")));
					// The folder type is stored as an item ID and resolved through the base
					// helper. If it resolves to null, the value column is an empty string.
					RepositoryItem folderType = await GetRepositoryItemFromConfigItemIDAsync (args, "FolderType");
					configSettings.Add (new ConfigReportSettingNameValuePair (ClientStrings.GetString ("STR_RC_FOLDERTYPE"), folderType != null ? await folderType.GetNameAsync(): string.Empty));

					bool batchIsAtt = false;
					args.Configuration.TryGetValue ("IncludeThisDocument", out batchIsAtt);
					configSettings.Add (new ConfigReportSettingCheckBox (ClientStrings.GetString ("STR_RC_INCLUDE_CURRENT_DOCUMENT"), batchIsAtt));
					break;
			}

			bool propNotification = false;
			args.Configuration.TryGetValue ("IsNotificationFromProp", out propNotification);
			// When the notification comes from a property, only the property name is shown,
			// formatted into STR_FROM_PROPERTY_PARAM. Otherwise the stored Notification item ID is
			// resolved to the item's name.
			if (propNotification == true) {
				string notificationPropName;
				args.Configuration.TryGetValue ("NotificationPropertyName", out notificationPropName);
				configSettings.Add (new ConfigReportSettingNameValuePair (ClientStrings.GetString ("STR_RC_NOTIFICATION"), ClientStrings.GetString ("STR_FROM_PROPERTY_PARAM", notificationPropName)));
			}
			else {

				RepositoryItem notification = await GetRepositoryItemFromConfigItemIDAsync (args, "Notification");
				configSettings.Add (new ConfigReportSettingNameValuePair (ClientStrings.GetString ("STR_RC_NOTIFICATION"), notification != null ? await notification.GetNameAsync() : string.Empty));
			}

			if (isSubInUse) {
				// SendToSubtype flag.
				bool sendToSub = FlagUtility.IsFlagSet (flags2, ActionFlags2.SendToSub);

				configSettings.Add (new ConfigReportSettingCheckBox (ClientStrings.GetString ("STR_RC_SEND_NOTIF_IF_NO_DOCUMENTS"), sendToSub));
			}

			// priority name/value pair
			long priorityValue;
			args.Configuration.TryGetValue ("Priority", out priorityValue);
			// Priority is stored as a long and narrowed to int before the enum cast. Values other
			// than High, Normal and Low produce no priority row.
			var priority = (NotificationPriority)(int)priorityValue;
			switch (priority)
			{
				case NotificationPriority.High:
					{
						configSettings.Add(new ConfigReportSettingNameValuePair(ClientStrings.GetString("STR_RC_PRIORITY"), ClientStrings.GetString("STR_WF_HIGH")));
						break;
					}
				case NotificationPriority.Normal:
					{
						configSettings.Add(new ConfigReportSettingNameValuePair(ClientStrings.GetString("STR_RC_PRIORITY"), ClientStrings.GetString("STR_WF_NORMAL")));
						break;
					}
				case NotificationPriority.Low:
					{
						configSettings.Add(new ConfigReportSettingNameValuePair(ClientStrings.GetString("STR_RC_PRIORITY"), ClientStrings.GetString("STR_WF_LOW")));
						break;
					}
			}

			// The sender flags are tested in a fixed order: address, user, property, keyword. Only
			// the first set flag is reported, so a configuration with several bits set shows just
			// one sender. With none of them set, the distribution services default address is
			// shown.
			if (FlagUtility.IsFlagSet(flags, SendNotificationFlags.SendNotification_senderAddress)) {
				// This is the value
				string sendersAddress;
				args.Configuration.TryGetValue("SenderAddress", out sendersAddress);
				configSettings.Add (new ConfigReportSettingNameValuePair (ClientStrings.GetString ("STR_RC_SENDER_ADDRESS"), sendersAddress));

			}else if (FlagUtility.IsFlagSet(flags, SendNotificationFlags.SendNotification_senderUser)) {
				configSettings.Add (new ConfigReportSettingNameValuePair (ClientStrings.GetString ("STR_RC_SENDER_ADDRESS"), ClientStrings.GetString ("STR_RC_USE_THE_USERS_EMAIL_ADDRESS")));

			}else if (FlagUtility.IsFlagSet(flags, SendNotificationFlags.SendNotification_senderProp)) {

				// This is the property name of the property that has the value.
				string propName;
				args.Configuration.TryGetValue("SenderAddressProperty", out propName);
				configSettings.Add (new ConfigReportSettingNameValuePair (ClientStrings.GetString ("STR_RC_SENDER_ADDRESS"), propName));

			}else if (FlagUtility.IsFlagSet(flags, SendNotificationFlags.SendNotification_senderKeyword)) {
				// ID of distribution address keyword.
				IItemID id;
				// The keyword row is added only when the key exists and holds a non-null ID. The
				// cast requires the stored object to be a ConfigurationItems.ItemID, and
				// CreateAsync resolves it against args.Repository.
				if (args.Configuration.TryGetValue ("SenderAddressKeyword", out id)) {
					ConfigurationItems.ItemID repoID = (ConfigurationItems.ItemID)id;
					if (repoID != null) {
						configSettings.Add (await ConfigReportSettingNameValuePair.CreateAsync (ClientStrings.GetString ("STR_RC_SENDER_ADDRESS"), args.Repository, repoID));
					}
				}
			} else {
				configSettings.Add (new ConfigReportSettingNameValuePair (ClientStrings.GetString ("STR_RC_SENDER_ADDRESS"), ClientStrings.GetString ("STR_RC_USE_DIST_SERVICES_DEFAULT_ADDRESS")));	
			}		
				
			#region LCID

			args.Configuration.TryGetValue("IsLangFromProperty", out bool isLangFromPropName);
			if (isLangFromPropName) {
				//using property for lang
				string propName;
				args.Configuration.TryGetValue("LangPropertyName", out propName);

				configSettings.Add (new ConfigReportSettingNameValuePair (ClientStrings.GetString ("STR_OS_LANGUAGE"), ClientStrings.GetString ("STR_FROM_PROPERTY_PARAM", propName)));
			}
			else {
				string lang;
				try {
					// An LCID of 0 maps to the invariant culture, and any other value goes through
					// CultureInfo.GetCultureInfo. That call throws for IDs it does not know; the
					// exception is logged and becomes an empty language value, so the report still
					// completes. STR_OS_PRIM_SYS_LANG is passed along to the display-name helper.
					args.Configuration.TryGetValue("LCID", out long lcid);
					lang = LocaleUtility.GetDisplayAndSortNameForCultureInfo(lcid == 0 ? CultureInfo.InvariantCulture : CultureInfo.GetCultureInfo((int)lcid),
																		ClientStrings.GetString("STR_OS_PRIM_SYS_LANG"));
				}
				catch (Exception ex) {
					ConfigurationLog.Write (ex);
					lang = string.Empty;
				}
				configSettings.Add (new ConfigReportSettingNameValuePair (ClientStrings.GetString ("STR_OS_LANGUAGE"), lang));
			}

			// add check if the ID should be saved and if so its level/place.
			args.Configuration.TryGetValue("SaveDistributionID", out bool distIDIsAttribute);
			configSettings.Add (new ConfigReportSettingCheckBox (ClientStrings.GetString ("STR_OS_NOTI_SAVE_DISTRIBUTION_ID"), distIDIsAttribute));

			// A new DistIDConfigurationReportService reads the same args. Its rows are appended
			// after the save check box, so they come last in the returned list.
			var distSettings = new DistIDConfigurationReportService();
			configSettings.AddRange(await distSettings.GetSettingItemsAsync(args));
			
			#endregion

			return configSettings;
		}
	}
}
