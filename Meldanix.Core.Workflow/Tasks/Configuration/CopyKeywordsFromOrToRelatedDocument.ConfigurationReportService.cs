/*
 * Builds the report rows for Copy Keywords From or To Related Document. It adds a direction row,
 * then a keyword row, then, when the options apply, a keep/delete options row. The direction comes
 * from CopyToRelatedDoc and the keyword row from the SelectedKeywords bit of Flags. The options
 * row comes from CopyFlags through GetKeepOrDeleteOption, which reduces the flag bits to one
 * KeepOrDeleteOptions value. The two "common" options produce a row only when copying from this
 * item to the related item.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Meldanix.Common;
using Meldanix.Common.Core.OnBaseStudio;
using Meldanix.Common.Core.Repository.ConfigReport;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository.ConfigReport;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Localization;
using Meldanix.Workflow.DatabaseFlags;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.
    Foundation.Actions.CopyKeywordsFromOrToRelatedDocument
{
    /// <summary>
    /// Implements an <see cref="ITaskTypeConfigurationReportService"/> for the
    /// Copy Keyword From or To Document action.
    /// </summary>
    internal class ConfigurationReportService :
        ConfigurationReportServiceBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ConfigurationReportService"/> class.
        /// </summary>
        /// <param name="module">The Configuration module.</param>
        /// <param name="taskTypeService">
        /// The <see cref="ITaskTypeService"/> instance associated with this
        /// service. Can be used to get associated Task Types and Task Type Users.
        /// </param>
        public ConfigurationReportService(ConfigurationModule module,
            ITaskTypeService taskTypeService)
            : base(module, taskTypeService)
        {
        }


        /// <inheritdoc />
        public override async Task<IEnumerable<ConfigReportSetting>> 
            GetSettingItemsAsync(ConfigurationArgs args)
        {
            // Rows are appended in a fixed order: direction, then keywords, then options.
            var configList = new List<ConfigReportSetting>();
            // Flags
            args.Configuration.TryGetValue("Flags", out long flags);
            // copyToRelatedDoc is used twice: to choose the direction text and to decide whether
            // the KeepCommon and DeleteCommon options get a row.
            args.Configuration.TryGetValue("CopyToRelatedDoc", out bool copyToRelatedDoc);

            // True reads as from this item to the related item; false, including an unset value,
            // reads as the reverse.
            configList.Add(new ConfigReportSettingNameValuePair(
                Strings.GetString("STR_RC_COPY_KEYWORDS"), 
                copyToRelatedDoc ? 
                    Strings.GetString("STR_RC_WF_FROM_THISITEM_TO_RELATEDITEM") :
                    Strings.GetString("STR_RC_WF_FROM_RELATEDITEM_TO_THISITEM")));

            // Keyword types
            if (FlagUtility.IsFlagSet(flags, ActionFlags.SelectedKeywords))
            {
                // When SelectedKeywords is set, only the chosen keyword types are reported; the
                // base helper resolves them from the stored "SelectedKeywordTypes" IDs.
                var kwtTypes = await 
                    GetRepositoryItemsFromConfigItemIDAsync(args,
                    "SelectedKeywordTypes");

                // An empty selection adds no keyword row, so the report then shows neither a list
                // nor "all".
                if (kwtTypes.Length > 0)
                {
                    // Each resolved item contributes its name through GetNameAsync, and the names
                    // form a single list row.
                    configList.Add(new ConfigReportSettingList(
                        Strings.GetString("STR_RC_KEYWORDS"), 
                        await kwtTypes.SelectAsync((o) => o.GetNameAsync())));
                }
            }
            else
            {
                // Without the SelectedKeywords bit the row states that all keywords are copied.
                configList.Add(new ConfigReportSettingNameValuePair(
                    Strings.GetString("STR_RC_KEYWORDS"),
                    Strings.GetString("STR_RC_ALL")));
            }

            // Keep/Delete
            switch (GetKeepOrDeleteOption(args))
            {
                // KeepAll is also what GetKeepOrDeleteOption returns when none of the checked
                // CopyFlags bits is set.
                case KeepOrDeleteOptions.KeepAll:
                    configList.Add(new ConfigReportSettingNameValuePair(
                        Strings.GetString("STR_RC_OPTIONS"), 
                        Strings.GetString("STR_RC_WF_KEEP_ALL_EX_KW_VALUES")));
                    break;

                case KeepOrDeleteOptions.KeepCommon:
                    // When copying from the related item to this item, KeepCommon adds no options
                    // row.
                    if(copyToRelatedDoc)
                        configList.Add(new ConfigReportSettingNameValuePair(
                            Strings.GetString("STR_RC_OPTIONS"),
                            Strings.GetString("STR_RC_WF_KEEP_VALUES_FOR_COMMON_KWS")));
                    break;

                // DeleteAll is reported whichever way the copy goes.
                case KeepOrDeleteOptions.DeleteAll:
                    configList.Add(new ConfigReportSettingNameValuePair(
                        Strings.GetString("STR_RC_OPTIONS"), 
                        Strings.GetString("STR_RC_WF_DEL_ALL_EX_KW_VALUES")));
                    break;

                case KeepOrDeleteOptions.DeleteCommon:
                    // DeleteCommon, like KeepCommon, is reported only when copying to the related
                    // document.
                    if (copyToRelatedDoc)
                        configList.Add(new ConfigReportSettingNameValuePair(
                            Strings.GetString("STR_RC_OPTIONS"), 
                            Strings.GetString("STR_RC_WF_DEL_VALUES_FOR_COMMON_KWS")));
                    break;
            }
            return configList;
        }

        /// <summary>
        /// Maps CopyFlags to one option with a fixed precedence: IgnoreCommon, then DeleteAll, then
        /// DeleteCommon, else KeepAll. For example, flags with both DeleteAll and DeleteCommon set
        /// give DeleteAll, and flags with IgnoreCommon and DeleteAll set give KeepCommon.
        /// </summary>
        private KeepOrDeleteOptions GetKeepOrDeleteOption(ConfigurationArgs args)
        {
            var copyFlag = 0L;
            args.Configuration.TryGetValue("CopyFlags", out copyFlag);

            // Starts from KeepAll so that flags matching none of the checks still give a defined
            // option.
            var keepOrDeleteOption = KeepOrDeleteOptions.KeepAll;

            if (FlagUtility.IsFlagSet(copyFlag, CopyKeywordsFlags.IgnoreCommon))
                keepOrDeleteOption = KeepOrDeleteOptions.KeepCommon;
            else if (FlagUtility.IsFlagSet(copyFlag, CopyKeywordsFlags.DeleteAll))
                keepOrDeleteOption = KeepOrDeleteOptions.DeleteAll;
            else if (FlagUtility.IsFlagSet(copyFlag, CopyKeywordsFlags.DeleteCommon))
                keepOrDeleteOption = KeepOrDeleteOptions.DeleteCommon;

            return keepOrDeleteOption;
        }

        /// <summary>
        /// The keep or delete options.
        /// </summary>
        public enum KeepOrDeleteOptions
        {
            /// <summary>
            /// Keep all existing keyword values.
            /// </summary>
            KeepAll = 0,

            /// <summary>
            /// Keep common keyword values
            /// </summary>
            KeepCommon = 1,

            /// <summary>
            /// Delete all existing keyword values.
            /// </summary>
            DeleteAll = 2,

            /// <summary>
            /// Delete the common keyword values
            /// </summary>
            DeleteCommon = 3,
        }
    }
}
