/*
 * Builds the configuration report rows for the question-box prompt rule. It reads each setting
 * from args.Configuration by a string key and ignores TryGetValue's result, so every row except
 * the answer keyword type is added even when its key is absent. The report lists, in order: the
 * question text, the optional answer keyword type, one section holding the Yes, No and Cancel
 * captions, then two check boxes. The method is async only because the keyword type row is built
 * through the repository.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Meldanix.Common.Core.Repository.ConfigReport;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository.ConfigReport;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Rules.PromptUserWithQuestionBox;

class ConfigurationReportService : ConfigurationReportServiceBase
{
    public ConfigurationReportService(ConfigurationModule module, ITaskTypeService taskTypeService)
        : base(module, taskTypeService)
    { }

    public override async Task<IEnumerable<ConfigReportSetting>?> GetSettingItemsAsync(ConfigurationArgs args)
    {
        List<ConfigReportSetting> settingItems = new();
        // General
        args.Configuration.TryGetValue("QuestionText", out string? questionText);
        settingItems.Add(new ConfigReportSettingNameValuePair(Meldanix.Localization.Strings.GetString("STR_RC_WF_QUESTION_TEXT"), questionText));
        // The keyword type row is the only conditional row: it appears only when the key is found.
        if (args.Configuration.TryGetValue("AnswerKeywordTypeID", out Meldanix.Common.Core.Configuration.ItemID keywordTypeID))
        {
            // CreateAsync receives the repository together with the ID, so the row is built from
            // the ID rather than from a ready-made value.
            settingItems.Add(await ConfigReportSettingNameValuePair.CreateAsync(Meldanix.Localization.Strings.GetString("STR_RC_KEYTYPE_ANSWER"), args.Repository, keywordTypeID));
        }
        // Buttons
        var buttonSection = new ConfigReportSettingSection(Meldanix.Localization.Strings.GetString("STR_RC_PROMPT_BUTTON"));
        // The three captions go into one section, and that section is added as a single item at
        // the top level.
        args.Configuration.TryGetValue<string?>("YesButtonCaption", out var yes);
        buttonSection.Items.Add(new ConfigReportSettingNameValuePair(Meldanix.Localization.Strings.GetString("STR_RC_YES"), yes));
        args.Configuration.TryGetValue<string?>("NoButtonCaption", out var no);
        buttonSection.Items.Add(new ConfigReportSettingNameValuePair(Meldanix.Localization.Strings.GetString("STR_RC_NO"), no));
        args.Configuration.TryGetValue<string?>("CancelButtonCaption", out var cancel);
        buttonSection.Items.Add(new ConfigReportSettingNameValuePair(Meldanix.Localization.Strings.GetString("STR_CANCEL"), cancel));
        settingItems.Add(buttonSection);
        // The two check boxes are added at the top level after the button section, not inside it.
        args.Configuration.TryGetValue("HideCancelButton", out bool hideCancel);
        settingItems.Add(new ConfigReportSettingCheckBox(Meldanix.Localization.Strings.GetString("STR_RC_WF_HIDE_CANCEL"), hideCancel));
        args.Configuration.TryGetValue("AbortTaskListOnly", out bool abortList);
        settingItems.Add(new ConfigReportSettingCheckBox(Meldanix.Localization.Strings.GetString("STR_RC_WF_ABORT_CURRENT_TASK_ONLY"), abortList));
        return settingItems;
    }
}
