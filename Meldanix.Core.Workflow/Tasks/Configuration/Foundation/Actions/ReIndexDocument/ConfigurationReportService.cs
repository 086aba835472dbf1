/*
 * Builds the configuration report entries for the re-index document action from one packed flags
 * value in the task configuration, turning selected bits into labelled check boxes. Six check
 * boxes come first at the top level. Seven more are gathered into one section, which is yielded
 * last, so report consumers always see them in that fixed order. Every label comes from the
 * localized string table by key.
 */
using System.Collections.Generic;

using Meldanix.Common;
using Meldanix.Common.Core.Repository.ConfigReport;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository.ConfigReport;
using Meldanix.Localization;
using Meldanix.Workflow.DatabaseFlags;
using Meldanix.Workflow.Tasks;
using Meldanix;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.ReIndexDocument
{
    /// <summary>
    /// Report service for the re-index document action; Service creates it and passes itself as the
    /// task type service.
    /// </summary>
    internal class ConfigurationReportService : ConfigurationReportServiceBase
    {
        #region Constructors

        public ConfigurationReportService(ConfigurationModule module, ITaskTypeService taskTypeService)
            : base(module, taskTypeService)
        {
        }

        #endregion Constructors

        #region Public methods

        public override IEnumerable<ConfigReportSetting> GetSettingItems(ConfigurationArgs args)
        {
            // The success result is ignored. Whatever flags holds after the call is what every
            // check box below is tested against.
            args.Configuration.TryGetValue("Flags", out long flags);

            // Each check box pairs a localized label with whether its bit is set in flags. Because
            // the method is an iterator, the configuration is read only when the caller starts
            // enumerating, and again on each new enumeration.
            yield return new ConfigReportSettingCheckBox(
                Strings.GetString("STR_RC_REMOVE_DOCS_FROM_CURRENT_WF_LOCATIONS"),
                FlagUtility.IsFlagSet(flags, ActionFlags.RemoveDocFromCurrWFLocations));

            yield return new ConfigReportSettingCheckBox(
                Strings.GetString("STR_RC_REINSERT_DOCUMENT_INTO_WORKFLOW"),
                FlagUtility.IsFlagSet(flags, ActionFlags.ReinsertIntoWorkflow));

            yield return new ConfigReportSettingCheckBox(
                Strings.GetString("STR_DISPLAY_DOCTYPE_READONLY"),
                FlagUtility.IsFlagSet(flags, ActionFlags.DispDocTypeReadOnly));

            yield return new ConfigReportSettingCheckBox(
                Strings.GetString("STR_RC_DISPLAY_KEYWORDS_READONLY"),
                FlagUtility.IsFlagSet(flags, ActionFlags.DispKeywordsReadOnly));

            yield return new ConfigReportSettingCheckBox(
                Strings.GetString("STR_RC_ENABLE_REVERSE_KEYSET_LOOKUP"),
                FlagUtility.IsFlagSet(flags, ActionFlags.EnableReverseLookup));

            yield return new ConfigReportSettingCheckBox(
                Strings.GetString("STR_RC_BREAK_PROC_ON_CANCEL"),
                FlagUtility.IsFlagSet(flags, ActionFlags.BreakOnCancel));

            // These options get their own heading. The section is filled with all seven check
            // boxes before it is yielded, so a caller never receives a partly built section.
            var appEnablerOptions = new ConfigReportSettingSection(Strings.GetString("STR_RC_APPENABLER_OPTIONS"));

            appEnablerOptions.Items.Add(new ConfigReportSettingCheckBox(
                Strings.GetString("STR_RC_CLEARKEYWORDS"),
                FlagUtility.IsFlagSet(flags, ActionFlags.ClearKeywords)));

            appEnablerOptions.Items.Add(new ConfigReportSettingCheckBox(
                Strings.GetString("STR_RC_REPLACE_KEYWORDS"),
                FlagUtility.IsFlagSet(flags, ActionFlags.ReplaceKeywords)));

            appEnablerOptions.Items.Add(new ConfigReportSettingCheckBox(
                Strings.GetString("STR_RC_AUTO_INDEX_DOCUMENTS"),
                FlagUtility.IsFlagSet(flags, ActionFlags.AutoIndexApp)));

            appEnablerOptions.Items.Add(new ConfigReportSettingCheckBox(
                Strings.GetString("STR_RC_USER_MUST_RESOLVE_DOCUMENT_TYPE"),
                FlagUtility.IsFlagSet(flags, ActionFlags.ResolveDocType)));

            appEnablerOptions.Items.Add(new ConfigReportSettingCheckBox(
                Strings.GetString("STR_RC_USE_ONLY_ACTIVE_KEYWORDS"),
                FlagUtility.IsFlagSet(flags, ActionFlags.UseOnlyActiveKW)));

            appEnablerOptions.Items.Add(new ConfigReportSettingCheckBox(
                Strings.GetString("STR_RC_DO_NOT_CHANGE_DOCUMENT_TYPE"),
                FlagUtility.IsFlagSet(flags, ActionFlags.DoNotChangeDocType)));

            appEnablerOptions.Items.Add(new ConfigReportSettingCheckBox(
                Strings.GetString("STR_RC_PREVENT_AUTO_FILL_EXPANSION"),
                FlagUtility.IsFlagSet(flags, ActionFlags.PreventKwAutoFillExpansion)));

            // Yielded after the six standalone check boxes, as the last item of the sequence.
            yield return appEnablerOptions;
        }

        #endregion Public methods
    }
}
