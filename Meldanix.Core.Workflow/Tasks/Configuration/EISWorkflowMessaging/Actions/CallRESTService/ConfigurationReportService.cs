/*
 * Builds the configuration-report rows for the call-REST-service action from settings stored under
 * the keys in PropertyNames. GetSettingItemsAsync first resolves the off-ramp and the request and
 * response message item types from the repository and shows their display names. It then adds a
 * row for each scalar setting that is present, turning longs and bools into text with ToString.
 * The bad status code row appears only under the break-on-status-code key, and the request timeout
 * row only under the use-request-timeout key. Absent keys and unresolved items add nothing, so the
 * result may be empty.
 */
using Meldanix.Common.Core.Repository.ConfigReport;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository;
using Meldanix.Configuration.Repository.ConfigReport;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Core.Workflow.Tasks.Configuration.EISWorkflowMessaging.Actions.CallRESTService;
using Meldanix.Localization;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.EISWorkflowMessaging.Actions.CallRESTService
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

            // The off-ramp comes first. A null result skips only this row and does not stop the
            // rows that follow.
            var offRamp = await GetRepositoryItemFromConfigItemIDAsync<EisOffRamp>(args,PropertyNames.OffRampID);
            if (offRamp != null)
            {
                results.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_CATEGORY_OFFRAMP"), await offRamp.GetDisplayNameAsync()));
            }

            // This lookup uses the request message type key and the next one uses the response
            // key. Both rows share one label, and request comes before response.
            var response = await GetRepositoryItemFromConfigItemIDAsync<EISMessageItemType>(args, PropertyNames.RequestMessageItemTypeID);
            if (response != null)
            {
                results.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_CATEGORY_MESSAGE_DATA_TYPE"), await response.GetDisplayNameAsync()));
            }

            var containerItemName = await GetRepositoryItemFromConfigItemIDAsync<EISMessageItemType>(args, PropertyNames.ResponseMessageItemTypeID);
            if (containerItemName != null)
            {
                results.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_CATEGORY_MESSAGE_DATA_TYPE"), await containerItemName.GetDisplayNameAsync()));
            }

            string opName;
            if (args.Configuration.TryGetValue(PropertyNames.OperationName, out opName))
            {
                results.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_OS_OPERATION"), opName));
            }

            long retryCount;
            // Read as a long and shown through ToString; for example, a stored 3 becomes the text
            // "3".
            if (args.Configuration.TryGetValue(PropertyNames.RetryCount, out retryCount))
            {
                results.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_RETRY_COUNT"), retryCount.ToString()));
            }
            
            string containerItemToAdd;
            if (args.Configuration.TryGetValue(PropertyNames.ResponseContainerItemName, out containerItemToAdd))
            {
                results.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_CONTAINER_ITEM_NAME"), containerItemToAdd));
            }

            string error;
            if(args.Configuration.TryGetValue(PropertyNames.ErrorMessageProperty,out error))
            {
                results.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_ERROR_MSG_PROPHOLDER"), error));
            }

            bool breakOnStatusCode;
            // Only the presence of the key is tested, so the flag is shown whether it is true or
            // false. The bad status code row is nested, so it can appear only right after this
            // flag.
            if(args.Configuration.TryGetValue(PropertyNames.BreakProcessingOnStatusCode, out breakOnStatusCode))
            {
                results.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_BREAK_PROCESSING_ON_RESPONSE_STATUSCODE"), breakOnStatusCode.ToString()));

                string badStatusCode;
                if(args.Configuration.TryGetValue(PropertyNames.BadStatusCode, out badStatusCode)) 
                {
                    results.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_BREAK_STATUSCODE"), badStatusCode));
                }
            }

            bool breakOnException;
            if(args.Configuration.TryGetValue(PropertyNames.BreakProcessingOnException, out breakOnException))
            {
                results.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_BREAK_PROCESSING_ON_FAILURE"), breakOnException.ToString()));
            }

            bool useRequestTimeout;
            // Only the presence of UseRequestTimeout is tested, not its value. The result of the
            // RequestTimeout lookup is not checked, so the row is added with whatever the out
            // parameter holds.
            if(args.Configuration.TryGetValue(PropertyNames.UseRequestTimeout, out useRequestTimeout))
            {
                string requestTimeout;
                args.Configuration.TryGetValue(PropertyNames.RequestTimeout, out requestTimeout);
                results.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_REQUEST_TIMEOUT_OBRACKET_SECONDS_CBRACKET"), requestTimeout));
            }

            string statusProperty;
            // The status and HTTP status rows show property names, the same kind of value that
            // DependencyService yields from GetPropertyNames for the status key.
            if(args.Configuration.TryGetValue(PropertyNames.StatusProperty, out statusProperty))
            {
                results.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_STATUS"), statusProperty));
            }

            string httpStatusProperty;
            if(args.Configuration.TryGetValue(PropertyNames.HTTPStatusProperty,out httpStatusProperty))
            {
                results.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_PROP_HTTP_STATUS"), httpStatusProperty));
            }

            return results;
        }
    }
}
