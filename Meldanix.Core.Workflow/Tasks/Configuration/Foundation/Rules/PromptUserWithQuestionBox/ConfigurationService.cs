/*
 * Seeds the default configuration for the question-box prompt rule: no answer keyword type, both
 * flags off, and localized Yes, No and Cancel captions. Keys come from nameof on
 * TaskConfiguration, while the report service reads the same settings through string literals, so
 * renaming a property here changes the written key but not the key the report looks up.
 */
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Rules.PromptUserWithQuestionBox;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Rules.PromptUserWithQuestionBox;

class ConfigurationService : ConfigurationServiceBase<TaskConfiguration>
{
    public ConfigurationService(ConfigurationModule module, ITaskTypeService taskTypeService)
        : base(module, taskTypeService)
    { }

    public override bool SupportsPropertyBags => true;

    public override void SetDefaultConfiguration(ConfigurationArgs args)
    {
        args.Configuration.Set(nameof(TaskConfiguration.AnswerKeywordTypeID), ItemID.None);
        args.Configuration.Set(nameof(TaskConfiguration.HideCancelButton), false);
        args.Configuration.Set(nameof(TaskConfiguration.AbortTaskListOnly), false);
        args.Configuration.Set(nameof(TaskConfiguration.AnswerKeywordTypeID), ItemID.None);
        // Captions are resolved when the defaults are set, so the stored value is text in the
        // language active at that moment.
        args.Configuration.Set(nameof(TaskConfiguration.YesButtonCaption), Meldanix.Localization.Strings.GetString("STR_RC_YES"));
        args.Configuration.Set(nameof(TaskConfiguration.NoButtonCaption), Meldanix.Localization.Strings.GetString("STR_RC_NO"));
        args.Configuration.Set(nameof(TaskConfiguration.CancelButtonCaption), Meldanix.Localization.Strings.GetString("STR_RC_CANCEL"));
    }
}
