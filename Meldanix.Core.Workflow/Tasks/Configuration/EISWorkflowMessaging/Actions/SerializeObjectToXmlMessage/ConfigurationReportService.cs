/*
 * Builds the configuration report rows for the serialize-to-XML-message action, in a fixed order.
 * The message data type and life cycle rows appear only when their configured item IDs resolve to
 * repository items. The include-workflow-properties checkbox always appears. The current-document
 * group appears only when the context allows documents and a life cycle is present, and each
 * document group's URL and bytes checkboxes appear only when that group's include box is checked.
 * The TryGetValue results are ignored, so each checkbox shows whatever value the call leaves in
 * its out variable.
 */
using Meldanix.Common.Core.Repository.ConfigReport;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository.ConfigReport;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Localization;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.EISWorkflowMessaging.Actions.SerializeObjectToXmlMessage
{
    internal class ConfigurationReportService : ConfigurationReportServiceBase
    {
        public ConfigurationReportService(ConfigurationModule module, ITaskTypeService taskTypeService) : base(module, taskTypeService) { }

        public override async Task<IEnumerable<ConfigReportSetting>> GetSettingItemsAsync(ConfigurationArgs args)
        {
            var retVal = new List<ConfigReportSetting>();

            //Message Data Type
            EISMessageItemType msgDataItemType = await GetRepositoryItemFromConfigItemIDAsync<EISMessageItemType>(args, "eismsgitemtypenum");
            // A null result means the item ID did not resolve, and the row is then left out.
            if (msgDataItemType != null)
            {
                retVal.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_CATEGORY_MESSAGE_DATA_TYPE"), await msgDataItemType.GetDisplayNameAsync()));
            }

            //LifeCycle
            WFLifeCycle life = await GetRepositoryItemFromConfigItemIDAsync<WFLifeCycle>(args, "lifecycleID");
            if (life != null)
            {
                retVal.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_LIFECYCLE"), await life.GetDisplayNameAsync()));
            }

            //IncludeWorkflowProperties 
            args.Configuration.TryGetValue("IncludeWorkflowProperties", out bool showPropBag);
            retVal.Add(new ConfigReportSettingCheckBox(Strings.GetString("STR_OS_INCLUDE_WORKFLOW_PROPERTIES"), showPropBag));

            //IncludeCurrentDocument
            if (args.Context.ContentTypes.Contains(WorkItemType.Document) && args.LifeCycle != null)
            {
                args.Configuration.TryGetValue("IncludeCurrentDocument", out bool hasCurrent);
                retVal.Add(new ConfigReportSettingCheckBox(Strings.GetString("STR_RC_INCL_CURRENT_DOCUMENT"), hasCurrent));

                // The sub-options are shown only when current documents are included, even if
                // their keys hold true.
                if (hasCurrent)
                {
                    args.Configuration.TryGetValue("IncludeCurrentDocPop", out bool hasPop);
                    retVal.Add(new ConfigReportSettingCheckBox(Strings.GetString("STR_RC_INCL_CURRENTDOC_URL"), hasPop));

                    args.Configuration.TryGetValue("IncludeCurrentBase64", out bool hasBase64);
                    retVal.Add(new ConfigReportSettingCheckBox(Strings.GetString("STR_RC_INCL_CURRENTDOC_BYTES"), hasBase64));
                }
            }

            //IncludeRelatedDocuments
            args.Configuration.TryGetValue("IncludeRelatedDocuments", out bool hasRelated);
            retVal.Add(new ConfigReportSettingCheckBox(Strings.GetString("STR_RC_INCL_RELATED_DOCUMENTS"), hasRelated));

            // As with current documents, the related URL and bytes rows depend on the parent
            // checkbox.
            if (hasRelated)
            {
                args.Configuration.TryGetValue("IncludeRelatedDocPop", out bool hasPop);
                retVal.Add(new ConfigReportSettingCheckBox(Strings.GetString("STR_RC_INCL_RELATEDDOCUMENTS_URL"), hasPop));

                args.Configuration.TryGetValue("IncludeRelatedBase64", out bool hasBase64);
                retVal.Add(new ConfigReportSettingCheckBox(Strings.GetString("STR_RC_INCL_RELATEDDOC_BYTES"), hasBase64));
            }

            return retVal;
        }
    }
}
