/*
 * Builds the rows of the configuration report for the invoice-state-transition notification
 * action. It reads the Idp issuer, tenant, client ID, APServiceEndpoint and invoice state, all as
 * strings, using the key names from this folder's TaskConfiguration. It returns them as localized
 * name/value pairs in a fixed order. Unlike the validation service, it does not check any value
 * for blanks.
 */
using Meldanix.Common.Core.Repository.ConfigReport;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository.ConfigReport;
using Meldanix.Workflow.Tasks;
using System.Collections.Generic;
using System.Threading.Tasks;
using Strings = Meldanix.Localization.Strings;

namespace Meldanix.Core.Workflow.Tasks.Configuration.AccountsPayable.Actions.NotifyInvoiceStateTransition
{
    internal class ConfigurationReportService : ConfigurationReportServiceBase
    {
        public ConfigurationReportService(ConfigurationModule module, ITaskTypeService taskTypeService)
            : base(module, taskTypeService) { }

        /// <summary>
        /// Marked async without any await, so the list is filled synchronously and returned as a
        /// completed task.
        /// </summary>
        public async override Task<IEnumerable<ConfigReportSetting>> GetSettingItemsAsync(ConfigurationArgs args)
        {
            var r = new List<ConfigReportSetting>();
            args.Configuration.TryGetValue(TaskConfiguration.TaskConfigurationConstants.IdpIssuer, out string idpIssuer);
            args.Configuration.TryGetValue(TaskConfiguration.TaskConfigurationConstants.IdpTenant, out string idpTenant);
            args.Configuration.TryGetValue(TaskConfiguration.TaskConfigurationConstants.IdpClientID, out string idpClientID);
            args.Configuration.TryGetValue(TaskConfiguration.TaskConfigurationConstants.APServiceEndpoint, out string apsEndpoint);
            // The invoice state is kept as free text, so the report shows it exactly as stored,
            // with no label lookup.
            args.Configuration.TryGetValue(TaskConfiguration.TaskConfigurationConstants.InvoiceState, out string invoiceState);

            // The order of these Add calls is the order in which rows appear in the report.
            r.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_AP_SERVICE_IDP_ISSUER"), idpIssuer));
            r.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_AP_SERVICE_IDP_TENANT"), idpTenant));
            r.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_AP_SERVICE_IDP_CLIENT_ID"), idpClientID));
            r.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_AP_SERVICE_ENDPOINT"), apsEndpoint));
            r.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_AP_INVOICE_STATE"), invoiceState));

            return r;
        }
    }
}
