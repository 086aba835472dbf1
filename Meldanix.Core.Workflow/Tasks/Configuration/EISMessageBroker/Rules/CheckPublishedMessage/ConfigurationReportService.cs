/*
 * Lists the check-published-message rule's settings as name and value rows for the configuration
 * report, reading the task configuration key by key. GetSettingItems is an iterator, so nothing is
 * read until the caller enumerates it. Rows come out in a fixed order: message ID holder, status,
 * project, message type, mapping, the life cycle rows, then the script ID. Which life cycle rows
 * appear depends on the stored LifeCycleType value.
 */
namespace Meldanix.Core.Workflow.Tasks.Configuration.EISMessageBroker.Rules.CheckPublishedMessage;

using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository.ConfigReport;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using System.Collections.Generic;
using Meldanix.Configuration.Repository.ConfigReport;
using Meldanix.Localization;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;

using static Common;
using static Enums;

internal class ConfigurationReportService : ConfigurationReportServiceBase
{
    public ConfigurationReportService(
        ConfigurationModule module,
        ITaskTypeService taskTypeService)
        : base(module, taskTypeService)
    {
    }

    /// <summary>
    /// Most keys are read without checking the TryGetValue result, so a missing key yields the out
    /// parameter's default and still produces a row.
    /// </summary>
    public override IEnumerable<ConfigReportSetting> GetSettingItems(
        ConfigurationArgs args)
    {
        args.Configuration.TryGetValue(MessageIDHolderPropName, out string messageIDPropName);
        yield return new ConfigReportSettingNameValuePair(
                                Strings.GetString("STR_OS_MSG_ID_HOLDER"),
                                messageIDPropName);

        // The stored long is cast to WfMessageStatus for display. For example, 1 prints Completed,
        // a number with no member such as 9 prints as 9, and a missing key gives 0, shown as
        // UnSent.
        args.Configuration.TryGetValue(MessageStatusPropName, out long messageStatus);
        yield return new ConfigReportSettingNameValuePair(
                                Strings.GetString("STR_RC_MSG_STATUS "),
                                ((WfMessageStatus)messageStatus).ToString());

        args.Configuration.TryGetValue(MessageProjectConfigPropName, out ItemID messageProjectID);
        yield return new ConfigReportSettingNameValuePair(
                                Strings.GetString("STR_OS_MESSAGE_PROJECT"),
                                messageProjectID.ToString());

        // A null type ID is shown as an empty string rather than converted.
        args.Configuration.TryGetValue(MessageTypeConfigPropName, out ItemID messageTypeID);
        yield return new ConfigReportSettingNameValuePair(
                                Strings.GetString("STR_RC_MESSAGETYPE_ID"),
                                messageTypeID == null ? string.Empty : messageTypeID.ToString());

        args.Configuration.TryGetValue(MessageTypeMappingConfigPropName, out ItemID messageTypeMappingID);
        yield return new ConfigReportSettingNameValuePair(
                                Strings.GetString("STR_RC_MESSAGE_TYPE_MAPPING"),
                                messageTypeMappingID == null ? string.Empty : messageTypeMappingID.ToString());

        // Value 2 shows the life cycle type and, when stored, the life cycle ID. Value 1 takes the
        // branch below instead, and any other value, including the default 3, adds neither.
        if (args.Configuration.TryGetValue(Common.LifeCycleType, out long lifeCycleType) && lifeCycleType == 2)
        {
            yield return new ConfigReportSettingNameValuePair(
                                Strings.GetString("STR_RC_LIFE_CYCLE_TYPE"),
                                ((LifeCycleType)lifeCycleType).ToString());

            if (args.Configuration.TryGetValue(LifeCycleIDPropName, out long lifeCycleID))
            {
                yield return new ConfigReportSettingNameValuePair(
                                        Strings.GetString("STR_RC_RS_WF_LIFE_CYCLE_ID"),
                                        lifeCycleID.ToString());
            }
        }

        // Value 1 shows the life cycle type plus the container item name holder and the
        // set-as-active checkbox, each only when its key is present.
        if (args.Configuration.TryGetValue(Common.LifeCycleType, out long lifeType) && lifeType == 1)
        {
            yield return new ConfigReportSettingNameValuePair(
                                Strings.GetString("STR_OS_LIFECYCLE_TYPE"),
                                ((LifeCycleType)lifeType).ToString());

            if (args.Configuration.TryGetValue(ContainerItemNameHolderPropName, out string lifeCycleContainerItemName))
            {
                yield return new ConfigReportSettingNameValuePair(
                                        Strings.GetString("STR_OS_CONTAINERITEM_NAME_HOLDER"),
                                        lifeCycleContainerItemName);
            }

            if (args.Configuration.TryGetValue(SetAsActiveItem, out bool setAsActiveItem))
            {
                yield return new ConfigReportSettingCheckBox(
                    Strings.GetString("STR_OS_SETASACTIVEITEM"),
                    setAsActiveItem);
            }
        }

        // The script ID row always comes last, whichever life cycle branch ran.
        args.Configuration.TryGetValue(EISMBUnityScriptPropName, out ItemID unityScriptID);
        yield return new ConfigReportSettingNameValuePair(
                                Strings.GetString("STR_OS_UNITYSCRIPT_ID"),
                                unityScriptID.ToString());
    }
}
