/*
 * Builds the rows of a configuration report for the approve/reject notification action.
 * GetSettingItemsAsync reads eight settings from args.Configuration, looked up by the nameof of
 * TaskConfiguration properties. It turns the stored action type number into a localized label,
 * then appends one localized name/value row per setting in a fixed order. The method contains no
 * await, so it finishes its work before returning its task, and it keeps no state between calls.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Meldanix.Common.Core.Repository.ConfigReport;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository.ConfigReport;
using Meldanix.Localization;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.AccountsPayable.Actions.NotifyApproveReject
{
    /// <summary>
    /// Lists the approve/reject settings for a report, with the action type turned into localized
    /// text.
    /// </summary>
    internal class ConfigurationReportService : ConfigurationReportServiceBase
    {
        #region Constructors

        /// <summary>
        /// Nothing is stored here; the module and task type service go straight to the base class.
        /// </summary>
        public ConfigurationReportService(ConfigurationModule module, ITaskTypeService taskTypeService)
            : base(module, taskTypeService)
        {

        }

        #endregion

        #region ConfigurationReportServiceBase overrides

        /// <summary>
        /// The result always holds eight rows. A setting whose key is missing still gets a row,
        /// with whatever value TryGetValue left in its out variable.
        /// </summary>
        public async override Task<IEnumerable<ConfigReportSetting>> GetSettingItemsAsync(ConfigurationArgs args)
        {
            var result = new List<ConfigReportSetting>();

            // The bool results of these lookups are ignored, and each lookup is independent of the
            // others, so one missing key does not stop the rest.
            args.Configuration.TryGetValue(nameof(TaskConfiguration.IdpIssuer), out string idpIssuer);
            args.Configuration.TryGetValue(nameof(TaskConfiguration.IdpTenant), out string idpTenant);
            args.Configuration.TryGetValue(nameof(TaskConfiguration.IdpClientID), out string idpClientId);
            args.Configuration.TryGetValue(nameof(TaskConfiguration.APServiceEndpoint), out string apServiceEndpoint);
            args.Configuration.TryGetValue(nameof(TaskConfiguration.UserPropertyName), out string userPropertyName);
            args.Configuration.TryGetValue(nameof(TaskConfiguration.ReasonPropertyName), out string reasonPropertyName);
            args.Configuration.TryGetValue(nameof(TaskConfiguration.CommentPropertyName), out string commentPropertyName);
            // The action type is stored as a long, so it must be read as a long and cast. If the
            // key is missing, the out value is 0.
            args.Configuration.TryGetValue(nameof(TaskConfiguration.ApprovalActionType), out long approvalActionTypeINT);

            // The cast does not check the range. A missing key gives 0, which shows as Approve or
            // Reject only if one of those members has the value 0, and otherwise shows as the
            // unknown text.
            var approvalActionType = (ApprovalActionType)approvalActionTypeINT;
            string approvalActionTypeString;

            // Any value that is neither Approve nor Reject, including a number the enum does not
            // define, is shown as the unknown text instead of a raw number.
            switch (approvalActionType)
            {
                case ApprovalActionType.Approve:
                    approvalActionTypeString = Strings.GetString(FrameworkStringKeys.RC_AP_APPROVAL_ACTION_TYPE_APPROVE);
                    break;
                case ApprovalActionType.Reject:
                    approvalActionTypeString = Strings.GetString(FrameworkStringKeys.RC_AP_APPROVAL_ACTION_TYPE_REJECT);
                    break;
                default:
                    approvalActionTypeString = Strings.GetString(FrameworkStringKeys.RC_AP_UNKNOWN);
                    break;
            }

            // The rows appear in the report in the order of these Add calls, so reordering the
            // calls reorders the report.
            result.Add(new ConfigReportSettingNameValuePair(Strings.GetString(FrameworkStringKeys.RC_AP_SERVICE_IDP_ISSUER), idpIssuer));
            result.Add(new ConfigReportSettingNameValuePair(Strings.GetString(FrameworkStringKeys.RC_AP_SERVICE_IDP_TENANT), idpTenant));
            result.Add(new ConfigReportSettingNameValuePair(Strings.GetString(FrameworkStringKeys.RC_AP_SERVICE_IDP_CLIENT_ID), idpClientId));
            result.Add(new ConfigReportSettingNameValuePair(Strings.GetString(FrameworkStringKeys.RC_AP_SERVICE_ENDPOINT), apServiceEndpoint));
            result.Add(new ConfigReportSettingNameValuePair(Strings.GetString(FrameworkStringKeys.RC_AP_USER_PROP_NAME), userPropertyName));
            result.Add(new ConfigReportSettingNameValuePair(Strings.GetString(FrameworkStringKeys.RC_AP_REASON_PROP_NAME), reasonPropertyName));
            result.Add(new ConfigReportSettingNameValuePair(Strings.GetString(FrameworkStringKeys.RC_AP_COMMENT_PROP_NAME), commentPropertyName));
            // This row shows the localized label chosen by the switch above, never the stored
            // number.
            result.Add(new ConfigReportSettingNameValuePair(Strings.GetString(FrameworkStringKeys.RC_AP_APPROVAL_ACTION_TYPE), approvalActionTypeString));

            return result;
        }

        #endregion
    }
}
