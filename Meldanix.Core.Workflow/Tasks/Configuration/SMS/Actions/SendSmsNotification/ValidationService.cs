/*
 * Validates an SMS notification action's settings by reading typed values from the task
 * configuration and, for stored item IDs, confirming that the item still exists in the repository.
 * Each failed check adds an issue to one shared result instead of stopping, so several issues can
 * come back together. The repository lookups run one after another, in the order the settings are
 * checked.
 */
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Repository.Items;
using Meldanix.Core.Workflow.Tasks.Configuration.ValidationIssues;
using Meldanix.Configuration.Repository;
using Meldanix.Localization;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.SMS.Actions.SendSmsNotification
{
    /// <summary>
    /// Checks the profile and notification always, and the save target only when message saving is
    /// enabled.
    /// </summary>
    internal class ValidationService : ValidationServiceBase
    {
        public ValidationService(ConfigurationModule module) : base(module) { }

        public override async Task<IValidationResult> ValidateAsync(ValidationArgs args, CancellationToken cancellationToken)
        {
            // Every check below adds its issue to this single result, which is returned even when
            // no issue was found.
            IValidationResult result = Create<IValidationResult>();

            IItemID smsProfileId;
            // A missing key, a null value and ItemID.None all count as not configured.
            if (!args.Configuration.TryGetValue(PropertyNames.SmsProfileId, out smsProfileId) || smsProfileId == null || (Meldanix.Common.Core.Configuration.ItemID)smsProfileId == Meldanix.Common.Core.Configuration.ItemID.None)
            {
                result.AddIssue(new SmsProfileNotConfiguredIssue("SelectedSmsProfile"));
            }
            else if (await args.Repository.TryGetRepositoryItemAsync<IRepositoryItem>((Meldanix.Common.Core.Configuration.ItemID)smsProfileId) == null)
            {
                // An ID that is set but no longer resolves to a repository item gets the same
                // issue as an unset one, so the two cases look alike in the result.
                result.AddIssue(new SmsProfileNotConfiguredIssue("SelectedSmsProfile"));
            }

            IItemID notificationId;
            // Unlike the profile, only a missing key is checked here; a None ID goes on to the
            // repository lookup.
            if (!args.Configuration.TryGetValue(PropertyNames.Notification, out notificationId))
            {
                // The issue is attached to the notification property, and the same text is used
                // below when the stored item cannot be found.
                result.AddIssue(ValidationCategories.TaskConfigurationIssue, Strings.GetString("STR_RC_NOTIFICATION_WAS_NOT_SPECIFIED"), PropertyNames.Notification);
            }
            else if (await args.Repository.TryGetRepositoryItemAsync<IRepositoryItem>((Meldanix.Common.Core.Configuration.ItemID)notificationId) == null)
            {
                result.AddIssue(ValidationCategories.TaskConfigurationIssue, Strings.GetString("STR_RC_NOTIFICATION_WAS_NOT_SPECIFIED"), PropertyNames.Notification);
            }

            bool saveMessageId;
            // With message saving off, the keyword type and property settings are never checked.
            if (args.Configuration.TryGetValue(PropertyNames.SaveMessageId, out saveMessageId) && saveMessageId)
            {
                bool usePropertyName;
                // A missing UsePropertyName key falls through to the keyword-type branch, even
                // though the default is true.
                if (args.Configuration.TryGetValue(PropertyNames.UsePropertyName, out usePropertyName) && usePropertyName)
                {
                    string propertyNameKey;
                    // Only null or empty is reported here, so a property name made of spaces
                    // passes this check.
                    if (!args.Configuration.TryGetValue(PropertyNames.PropertyNameKey, out propertyNameKey) || string.IsNullOrEmpty(propertyNameKey))
                    {
                        result.AddIssue(new PropertyNotConfiguredIssue(PropertyNames.PropertyNameKey));
                    }
                }
                else
                {
                    IItemID keywordTypeId;
                    if (!args.Configuration.TryGetValue(PropertyNames.KeywordTypeId, out keywordTypeId) || keywordTypeId == null || (Meldanix.Common.Core.Configuration.ItemID)keywordTypeId == Meldanix.Common.Core.Configuration.ItemID.None)
                    {
                        result.AddIssue(new KeywordTypeNotConfiguredIssue(PropertyNames.KeywordTypeId));
                    }
                    else if (await args.Repository.TryGetRepositoryItemAsync<IRepositoryItem>((Meldanix.Common.Core.Configuration.ItemID)keywordTypeId) == null)
                    {
                        // For example, with SaveMessageId true and UsePropertyName false, a
                        // keyword type ID that is set but no longer in the repository ends here
                        // with one issue.
                        result.AddIssue(new KeywordTypeNotConfiguredIssue(PropertyNames.KeywordTypeId));
                    }
                }
            }

            // A configuration with no profile, no notification key and saving off returns exactly
            // two issues, one for the profile and one for the notification.
            return result;
        }
    }
}
