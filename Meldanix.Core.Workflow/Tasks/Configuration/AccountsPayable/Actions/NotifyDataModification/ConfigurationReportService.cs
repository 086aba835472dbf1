/*
 * Builds the rows of the configuration report for the data-modification notification action. It
 * reads the Idp issuer, tenant, client ID and APServiceEndpoint settings as strings, and the
 * operation type as a long. It maps the operation type to a localized label through a switch. It
 * then returns five localized name/value pairs in a fixed order, with the four string settings
 * shown as read.
 */
using Meldanix.Common.Core.Repository.ConfigReport;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository.ConfigReport;
using Meldanix.Workflow.Tasks;
using System.Collections.Generic;
using System.Threading.Tasks;
using Strings = Meldanix.Localization.Strings;

namespace Meldanix.Core.Workflow.Tasks.Configuration.AccountsPayable.Actions.NotifyDataModification
{
    internal class ConfigurationReportService : ConfigurationReportServiceBase
    {
        public ConfigurationReportService(ConfigurationModule module, ITaskTypeService taskTypeService)
            : base(module, taskTypeService) { }

        /// <summary>
        /// Marked async but never awaits, so the whole list is built synchronously and handed back
        /// in an already completed task.
        /// </summary>
        public async override Task<IEnumerable<ConfigReportSetting>> GetSettingItemsAsync(ConfigurationArgs args)
        {
            var r = new List<ConfigReportSetting>();
            args.Configuration.TryGetValue(TaskConfiguration.TaskConfigurationConstants.IdpIssuer, out string idpIssuer);
            args.Configuration.TryGetValue(TaskConfiguration.TaskConfigurationConstants.IdpTenant, out string idpTenant);
            args.Configuration.TryGetValue(TaskConfiguration.TaskConfigurationConstants.IdpClientID, out string idpClientID);
            args.Configuration.TryGetValue(TaskConfiguration.TaskConfigurationConstants.APServiceEndpoint, out string apsEndpoint);
            // Read as a long, the same type the matching configuration service writes as its 0L
            // default, so the lookup finds a value of the expected type.
            args.Configuration.TryGetValue(TaskConfiguration.TaskConfigurationConstants.OperationType, out long operatationType);

            string dispOpType;
            // An enum cast never checks the range: any long that is not a defined member still
            // casts, and then falls through to the default branch below.
            DataModificationOperationType opType = (DataModificationOperationType)operatationType;
            switch(opType)
            {
                case DataModificationOperationType.Create:
                    dispOpType = Strings.GetString("STR_RC_AP_DATA_MOD_OPTYPE_CREATE");
                    break;
                case DataModificationOperationType.Update:
                    dispOpType = Strings.GetString("STR_RC_AP_DATA_MOD_OPTYPE_UPDATE");
                    break;
                case DataModificationOperationType.Delete:
                    dispOpType = Strings.GetString("STR_RC_AP_DATA_MOD_OPTYPE_DELETE");
                    break;
                // Values outside Create, Update and Delete are shown as a localized "unknown"
                // label instead of throwing, so a bad stored number still produces a report.
                default:
                    dispOpType = Strings.GetString("STR_RC_AP_UNKNOWN");
                    break;
            }

            // Report rows appear in the order they are added here; each name is localized, and
            // each value is passed through unchanged.
            r.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_AP_SERVICE_IDP_ISSUER"), idpIssuer));
            r.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_AP_SERVICE_IDP_TENANT"), idpTenant));
            r.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_AP_SERVICE_IDP_CLIENT_ID"), idpClientID));
            r.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_AP_SERVICE_ENDPOINT"), apsEndpoint));
            r.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_AP_DATA_MOD_OPTYPE"), dispOpType));

            return r;
        }
    }
}
