/*
 * Builds the rows of the configuration report for the updated-approvers notification action. It
 * reads the Idp issuer, tenant, client ID, APServiceEndpoint and approver list property name, all
 * as strings, using this folder's TaskConfiguration key names. It returns them as localized
 * name/value pairs in a fixed order, with no validation of the values.
 */
using Meldanix.Common.Core.Repository.ConfigReport;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository.ConfigReport;
using Meldanix.Workflow.Tasks;
using System.Collections.Generic;
using System.Threading.Tasks;
using Strings = Meldanix.Localization.Strings;

namespace Meldanix.Core.Workflow.Tasks.Configuration.AccountsPayable.Actions.NotifyUpdatedApprovers
{
    internal class ConfigurationReportService : ConfigurationReportServiceBase
    {
        public ConfigurationReportService(ConfigurationModule module, ITaskTypeService taskTypeService)
            : base(module, taskTypeService) { }

        /// <summary>
        /// Marked async without any await, so the rows are built synchronously and returned as a
        /// completed task.
        /// </summary>
        public async override Task<IEnumerable<ConfigReportSetting>> GetSettingItemsAsync(ConfigurationArgs args)
        {
            var r = new List<ConfigReportSetting>();
            args.Configuration.TryGetValue(TaskConfiguration.TaskConfigurationConstants.IdpIssuer, out string idpIssuer);
            args.Configuration.TryGetValue(TaskConfiguration.TaskConfigurationConstants.IdpTenant, out string idpTenant);
            args.Configuration.TryGetValue(TaskConfiguration.TaskConfigurationConstants.IdpClientID, out string idpClientID);
            args.Configuration.TryGetValue(TaskConfiguration.TaskConfigurationConstants.APServiceEndpoint, out string apsEndpoint);
            // The approver list property name is reported as stored text, with no lookup of the
            // property it names.
            args.Configuration.TryGetValue(TaskConfiguration.TaskConfigurationConstants.ApproverListPropertyName, out string approverListPropName);

            // Rows appear in the report in the order of these Add calls.
            r.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_AP_SERVICE_IDP_ISSUER"), idpIssuer));
            r.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_AP_SERVICE_IDP_TENANT"), idpTenant));
            r.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_AP_SERVICE_IDP_CLIENT_ID"), idpClientID));
            r.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_AP_SERVICE_ENDPOINT"), apsEndpoint));
            r.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_AP_APPROVER_LIST_PROP_NAME"), approverListPropName));

            return r;
        }
    }
}
