/*
 * Validates a send-notification action's configuration in a fixed sequence of independent checks:
 * attachment folder type, notification source, sender address flags, language property and
 * distribution ID storage. Each failing check adds its own issue, and no check stops the later
 * ones, so a single call can report several problems at once. The result is returned as a
 * completed task because no step awaits.
 */
namespace Meldanix.Core.Workflow.Tasks.Configuration.Notifications.Actions.SendNotification
{
    using System.Threading;
    using System.Threading.Tasks;
    using Meldanix.Common;
    using Meldanix.Common.Core;
    using Meldanix.Common.Core.Configuration;
    using Meldanix.Common.Core.Repository;
    using Meldanix.Common.Core.Workflow;
    using Meldanix.Common.Core.Workflow.Tasks;
    using Meldanix.Configuration.Repository;
    using Meldanix.Configuration.Repository.Items;
    using Meldanix.Core.Workflow.Tasks.Configuration.ValidationIssues;
    using Meldanix.Localization;
    using Meldanix.Workflow.Tasks;

    internal class ValidationService : DistIDValidationBase
    {
        public ValidationService(ConfigurationModule module) : 
                base(module)
        {
        }

        public override Task<IValidationResult> ValidateAsync(ValidationArgs args, CancellationToken cancellation)
        {
            IValidationResult result = this.Create<IValidationResult>();

            long attachType = 0;
            // With no AttachmentType stored, attachments are not validated at all. Otherwise only
            // the Folder type requires a further setting.
            if (args.Configuration.TryGetValue("AttachmentType", out attachType))
            {
                Enum_AttachmentType checkAt = (Enum_AttachmentType) attachType;
                if (checkAt != Enum_AttachmentType.None)
                {
                    if (checkAt == Enum_AttachmentType.Folder)
                    {
                        // If type is folder, foldertype needed
                        if (!args.Configuration.TryGetValue("FolderType", out ItemID folderType))
                        {
                            // A missing FolderType is mapped to ItemID.None, so the next test
                            // treats absence and an explicit None the same way.
                            folderType = ItemID.None;
                        }
                        // This fails for ItemID.None or for an item whose DatabaseID is 0.
                        if (folderType == ItemID.None || folderType != null && folderType.DatabaseID == 0)
                        {
                            result.AddIssue(
                                ValidationCategories.TaskConfigurationIssue,
                                Strings.GetString("STR_RC_FOLDER_TYPE_WAS_NOT_SPECIFIED"),
                                "FolderType");
                        }
                    }
                }
            }

            // Whatever value TryGetValue leaves decides the branch. False means a fixed
            // Notification item must be stored; true means the notification comes from a named
            // property.
            args.Configuration.TryGetValue("IsNotificationFromProp", out bool isNotificationFromProp);
            if(!isNotificationFromProp)
            {
                // Only the presence of the Notification setting is checked, not which item it
                // points to.
                if (!args.Configuration.TryGetValue(
                        "Notification",
                        out ItemID notification))
                {
                    result.AddIssue(
                        ValidationCategories.TaskConfigurationIssue,
                        Strings.GetString("STR_RC_NOTIFICATION_WAS_NOT_SPECIFIED"),
                        "Notification");
                }
            }
            else
            {
                args.Configuration.TryGetValue(
                        "NotificationPropertyName",
                        out string notificationPropertyName);
                // Blank or whitespace names count as unset.
                if(string.IsNullOrWhiteSpace(notificationPropertyName))
                {
                    result.AddIssue(new PropertyNotConfiguredIssue("NotificationPropertyName"));
                }
            }

            // Get flags
            args.Configuration.TryGetValue("Flags", out long flagsValue);

            // Check if flags are set and constraints are raised accordingly
            if(FlagUtility.IsFlagSet(flagsValue, SendNotificationFlags.EmailFromUserProperty)) 
            {
                // Each sender-address flag in Flags is tested on its own. If both
                // EmailFromUserProperty and EmailFromDocumentProperty are set, SenderAddress and
                // SenderAddressProperty must each be non-blank, and two separate issues can arise.
                args.Configuration.TryGetValue(
                        "SenderAddress",
                        out string senderAddress);

                if (string.IsNullOrWhiteSpace(senderAddress))
                {
                    result.AddIssue(new SenderAddressNotConfiguredIssue("SenderAddress"));
                }
            }

            if (FlagUtility.IsFlagSet(flagsValue, SendNotificationFlags.EmailFromDocumentProperty))
            {
                args.Configuration.TryGetValue(
                        "SenderAddressProperty",
                        out string senderAddressProperty);

                if (string.IsNullOrWhiteSpace(senderAddressProperty))
                {
                    result.AddIssue(new SenderAddressNotConfiguredIssue("SenderAddressProperty"));
                }
            }

            if (FlagUtility.IsFlagSet(flagsValue, SendNotificationFlags.EmailFromKeyword))
            {
                // This fails when SenderAddressKeyword is absent or its DatabaseID is negative. An
                // ID of 0 or above passes.
                if (
                    !args.Configuration.TryGetValue(
                        "SenderAddressKeyword",
                        out ItemID senderAddressKeyword) || (senderAddressKeyword.DatabaseID < 0))
                {
                    result.AddIssue(new SenderAddressNotConfiguredIssue("SenderAddressKeyword"));
                }
            }


            // Language validation
            args.Configuration.TryGetValue("IsLangFromProperty", out bool isLangFromProp);
            // The language property name is required only when IsLangFromProperty is true; a fixed
            // language needs no check here.
            if(isLangFromProp)
            {
                args.Configuration.TryGetValue(
                        "LangPropertyName",
                        out string langPropName);
                if(string.IsNullOrWhiteSpace(langPropName))
                {
                    result.AddIssue(new PropertyNotConfiguredIssue("LangPropertyName"));
                }
            }


            args.Configuration.TryGetValue("SaveDistributionID", out bool saveDistID);
            if (saveDistID)
            {
                // If UsePropertyName is not stored at all, neither the property branch nor the
                // keyword branch runs, so nothing more about SaveDistributionID is validated.
                if(args.Configuration.TryGetValue("UsePropertyName", out bool usePropName))
                {
                    if(usePropName)
                    {
                        // This fails when PropertyNameKey is missing or PropInvalid rejects it.
                        // Because of the short-circuit OR, PropInvalid only sees a value that was
                        // found.
                        if(!args.Configuration.TryGetValue(
                            "PropertyNameKey",
                            out string propNameKey) || PropInvalid(propNameKey))
                        {
                            result.AddIssue(new PropertyNotConfiguredIssue("PropertyNameKey"));
                        }
                    }
                    else
                    {// Using keyword
                        // A missing KeywordTypeID and one that KWInvalid rejects raise the same
                        // KeywordTypeNotConfiguredIssue, so the issue alone does not tell the two
                        // cases apart.
                        if (!args.Configuration.TryGetValue(
                                "KeywordTypeID",
                                out ItemID kwTypeID))
                        {
                            result.AddIssue(new KeywordTypeNotConfiguredIssue("KeywordTypeID"));
                        }
                        else if(KWInvalid(kwTypeID))
                        {
                            result.AddIssue(new KeywordTypeNotConfiguredIssue("KeywordTypeID"));
                        }
                    }
                }
            }

            return Task.FromResult(result);
        }
    }
}
