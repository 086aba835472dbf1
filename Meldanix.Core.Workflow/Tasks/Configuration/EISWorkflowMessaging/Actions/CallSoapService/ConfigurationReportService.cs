/*
 * Builds the name/value rows shown in a configuration report for the SOAP call action. The
 * off-ramp and the request and response message item types are looked up in the repository from
 * their stored IDs and shown by display name. Operation name, retry count, response container
 * name, error message property and status property are taken straight from the stored
 * configuration. Each row is added only when its item is found or its key is present, and rows
 * keep this fixed order.
 */
using Meldanix.Common.Core.Repository.ConfigReport;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository.ConfigReport;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Localization;
using Meldanix.Workflow.Tasks;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.EISWorkflowMessaging.Actions.CallSoapService;


internal class ConfigurationReportService : ConfigurationReportServiceBase
{
    public ConfigurationReportService(ConfigurationModule module, ITaskTypeService taskTypeService)
		: base(module, taskTypeService) { }

    public async override Task<IEnumerable<ConfigReportSetting>> GetSettingItemsAsync(ConfigurationArgs args)
    {
        List<ConfigReportSetting> settings = new();

        //Get name and details on Offramp.
        var offrampItem = await GetRepositoryItemFromConfigItemIDAsync<EisOffRamp>(args, PropertyNames.OffRampID);
        // A stored ID that no longer resolves to a repository item gives a null here, and its row
        // is left out.
        if (offrampItem != null)
        {
            settings.Add(new ConfigReportSettingNameValuePair(
                Strings.GetString("STR_RC_CATEGORY_OFFRAMP"), await offrampItem.GetDisplayNameAsync()));
        }

        //Get Request Message Item Type Name
        var requestMsgItem = await GetRepositoryItemFromConfigItemIDAsync<EISMessageItemType>(args, PropertyNames.RequestMessageItemTypeID);
        if (requestMsgItem != null)
        {
            settings.Add(new ConfigReportSettingNameValuePair(
                Strings.GetString("STR_RC_CATEGORY_MESSAGE_DATA_TYPE"), await requestMsgItem.GetDisplayNameAsync()));
        }

        //Get Response Message Item Type Name
        var responseMsgItem = await GetRepositoryItemFromConfigItemIDAsync<EISMessageItemType>(args, PropertyNames.ResponseMessageItemTypeID);
        if (responseMsgItem != null)
        {
            // This row uses the same localized label as the request type row, so the two are told
            // apart only by their order.
            settings.Add(new ConfigReportSettingNameValuePair(
                Strings.GetString("STR_RC_CATEGORY_MESSAGE_DATA_TYPE"), await responseMsgItem.GetDisplayNameAsync()));
        }

        //Web Service Operation name
        if (args.Configuration.TryGetValue<string>(PropertyNames.OperationName, out string operationName))
        {
            settings.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_OS_OPERATION"), operationName));
        }

        //RetryCount
        if (args.Configuration.TryGetValue<long>(PropertyNames.RetryCount, out long RESTServiceRetryCount))
        {
            // The retry count is stored as a long and shown in its plain ToString form, for
            // example "3".
            settings.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_RETRY_COUNT"), RESTServiceRetryCount.ToString()));
        }

        //ResponseContainerName
        if (args.Configuration.TryGetValue<string>(PropertyNames.ResponseContainerItemName, out string responseContainerName))
        {
            // An empty stored name is still present, so it still produces a row with an empty
            // value.
            settings.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_CONTAINER_ITEM_NAME"), responseContainerName));
        }

        //ErrorMsgProperty
        if (args.Configuration.TryGetValue<string>(PropertyNames.ErrorMessageProperty, out string ErrorMsgProp))
        {
            settings.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_ERROR_MSG_PROPHOLDER"), ErrorMsgProp));
        }

        //StatusProperty
        if (args.Configuration.TryGetValue<string>(PropertyNames.StatusProperty, out string StatusProp))
        {
            settings.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_STATUS"), StatusProp));
        }

        return settings;
    }
}
