/*
 * Builds the name/value rows that describe a configured LOB broker operation action in a
 * configuration report. GetSettingItemsAsync resolves the request and response message item types
 * from the repository and shows their display names. It then adds one row for each string setting
 * present in the configuration. A key that is absent, or an item that does not resolve, produces
 * no row, so the list may be empty and its length varies. Row labels are localized strings fetched
 * by resource key.
 */
using Meldanix.Common.Core.Repository.ConfigReport;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository;
using Meldanix.Configuration.Repository.ConfigReport;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Core.Workflow.Tasks.Configuration.EISWorkflowMessaging.Actions.CallLOBBrokerOperation;
using Meldanix.Localization;
using System.Collections.Generic;
using System.Text;
using System.Threading.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.EISWorkflowMessaging.Actions.CallLOBBrokerOperation
{
    internal class ConfigurationReportService : ConfigurationReportServiceBase
    {
        public ConfigurationReportService(ConfigurationModule module, Meldanix.Workflow.Tasks.ITaskTypeService taskTypeService)
            : base(module, taskTypeService)
        {
        }
        public override async Task<IEnumerable<ConfigReportSetting>> GetSettingItemsAsync(ConfigurationArgs args)
        {
            var results = new List<ConfigReportSetting>();

            // GetRepositoryItemFromConfigItemIDAsync turns the ID stored under the key into a
            // repository item. When it returns null, no row is added and the method continues.
            var request = await GetRepositoryItemFromConfigItemIDAsync<EISMessageItemType>(args, Common.MessageItemTypeIDRequest);
            if (request != null)
            {
                // The request type row is added first and the response type row second, under the
                // same label.
                results.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_CATEGORY_MESSAGE_DATA_TYPE"), await request.GetDisplayNameAsync()));
            }

            var response = await GetRepositoryItemFromConfigItemIDAsync<EISMessageItemType>(args, Common.MessageItemTypeIDResponse);
            if (response != null)
            {
                results.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_CATEGORY_MESSAGE_DATA_TYPE"), await response.GetDisplayNameAsync()));
            }

            string containerItemName;
            // Each remaining setting is shown as its raw stored text, in fixed order: container
            // item name, data source, operation, retry count, error message property and status
            // property.
            if (args.Configuration.TryGetValue(Common.ReceiveContainerItemName, out containerItemName))
            {
                results.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_CONTAINER_ITEM_NAME"), containerItemName));
            }

            if (args.Configuration.TryGetValue(Common.LOBBrokerDataSourceNamePropName, out string datasourcename))
            {
                results.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_DATA_SOURCE"), datasourcename));
            }

            string operationname;
            if (args.Configuration.TryGetValue(Common.LOBBrokerOperationNamePropName, out operationname))
            {
                results.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_OS_OPERATION"), operationname));
            }

            string retryCount;
            if (args.Configuration.TryGetValue(Common.RetryCount, out retryCount))
            {
                results.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_RETRY_COUNT"), retryCount));
            }

            string err;
            if (args.Configuration.TryGetValue(Common.ErrorMessagePropName, out err))
            {
                results.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_ERROR_MSG_PROPHOLDER"), err));
            }

            string status;
            if (args.Configuration.TryGetValue(Common.Status, out status))
            {
                results.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_STATUS"), status));
            }

            return results;
        }
    }
}
