/*
 * Turns the comment notification action's stored settings into report rows. GetSettingItemsAsync
 * reads six string values keyed by TaskConfiguration property names and pairs each with a
 * localized label. It uses the same label keys as the approve/reject report but has no reason or
 * action type rows.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Meldanix.Common.Core.Repository.ConfigReport;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository.ConfigReport;
using Meldanix.Localization;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.AccountsPayable.Actions.NotifyComment
{
    /// <summary>
    /// Lists the six comment-action settings for a configuration report. Values are shown as
    /// stored, and a missing key shows as whatever TryGetValue left in its out variable.
    /// </summary>
    internal class ConfigurationReportService : ConfigurationReportServiceBase
    {
        #region Constructors

        public ConfigurationReportService(ConfigurationModule module, ITaskTypeService taskTypeService)
            : base(module, taskTypeService)
        {

        }

        #endregion

        #region ConfigurationReportServiceBase overrides

        /// <summary>
        /// The method contains no await, so the returned task is already complete, and the result
        /// always has exactly six rows.
        /// </summary>
        public async override Task<IEnumerable<ConfigReportSetting>> GetSettingItemsAsync(ConfigurationArgs args)
        {
            var result = new List<ConfigReportSetting>();

            // The key names come from nameof the TaskConfiguration properties, so they must stay
            // equal to the constants TaskConfiguration writes.
            args.Configuration.TryGetValue(nameof(TaskConfiguration.IdpIssuer), out string idpIssuer);
            // Each lookup is independent, and its success flag is ignored.
            args.Configuration.TryGetValue(nameof(TaskConfiguration.IdpTenant), out string idpTenant);
            args.Configuration.TryGetValue(nameof(TaskConfiguration.IdpClientID), out string idpClientId);
            args.Configuration.TryGetValue(nameof(TaskConfiguration.APServiceEndpoint), out string apServiceEndpoint);
            args.Configuration.TryGetValue(nameof(TaskConfiguration.UserPropertyName), out string userPropertyName);
            args.Configuration.TryGetValue(nameof(TaskConfiguration.CommentPropertyName), out string commentPropertyName);

            // The report lists rows in the order of these Add calls.
            result.Add(new ConfigReportSettingNameValuePair(Strings.GetString(FrameworkStringKeys.RC_AP_SERVICE_IDP_ISSUER), idpIssuer));
            result.Add(new ConfigReportSettingNameValuePair(Strings.GetString(FrameworkStringKeys.RC_AP_SERVICE_IDP_TENANT), idpTenant));
            result.Add(new ConfigReportSettingNameValuePair(Strings.GetString(FrameworkStringKeys.RC_AP_SERVICE_IDP_CLIENT_ID), idpClientId));
            result.Add(new ConfigReportSettingNameValuePair(Strings.GetString(FrameworkStringKeys.RC_AP_SERVICE_ENDPOINT), apServiceEndpoint));
            result.Add(new ConfigReportSettingNameValuePair(Strings.GetString(FrameworkStringKeys.RC_AP_USER_PROP_NAME), userPropertyName));
            result.Add(new ConfigReportSettingNameValuePair(Strings.GetString(FrameworkStringKeys.RC_AP_COMMENT_PROP_NAME), commentPropertyName));

            // The caller receives the list built here; nothing else holds a reference to it.
            return result;
        }

        #endregion
    }
}
