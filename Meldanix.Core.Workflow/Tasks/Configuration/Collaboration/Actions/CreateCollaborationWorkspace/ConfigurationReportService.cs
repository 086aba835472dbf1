/*
 * Builds the report for the create-collaboration-workspace action asynchronously, as a flat list.
 * It adds the template's display name, then an add-document-to-workspace check box, then a section
 * that groups seven inheritance check boxes. Every check box reads bits of one
 * "InheritanceOptions" long. ConfigurationService seeds that same value with all of these flags
 * set.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Meldanix.Common;
using Meldanix.Common.Core.Repository.ConfigReport;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository.ConfigReport;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Localization;
using Meldanix.Workflow;
using Meldanix.Workflow.DatabaseFlags;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Collaboration.Actions.CreateCollaborationWorkspace
{
    /// <summary>
    /// <see cref="IConfigurationReportService"/> service for Create Collaboration Workspace task configuration.
    /// </summary>
    internal class ConfigurationReportService : ConfigurationReportServiceBase
    {
        public ConfigurationReportService(
            ConfigurationModule module,
            ITaskTypeService taskTypeService)
            : base(module, taskTypeService)
        {
        }

        public override async Task<IEnumerable<ConfigReportSetting>> GetSettingItemsAsync(ConfigurationArgs args)
        {
            List<ConfigReportSetting> settingItems = new List<ConfigReportSetting>();

            // Resolves the "TemplateID" item through the base class. A null item is reported as an
            // empty template name, and the display name is awaited only when an item exists.
            RepositoryItem repositoryItem = await GetRepositoryItemFromConfigItemIDAsync(args, "TemplateID");
            settingItems.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_COLLABORATION_TEMPLATE"), repositoryItem != null ? await repositoryItem.GetDisplayNameAsync() : string.Empty));

            // The out variable is declared inline, and the bool result is not checked, so every
            // flag test below uses whatever value TryGetValue assigns.
            args.Configuration.TryGetValue("InheritanceOptions", out long inheritanceOption);
            // This flag lives in the same InheritanceOptions value as the inheritance flags, but
            // it is reported at top level, outside the section.
            settingItems.Add(new ConfigReportSettingCheckBox(Strings.GetString("STR_RC_WF_ADD_DOC_TO_WORKSPACE"), FlagUtility.IsFlagSet(inheritanceOption, ActionFlags.CollaborationAddDocumentToWorkspace)));

            // Items added to the section's Items collection appear nested under its heading. The
            // section is appended after the two top-level items, so the report order is template,
            // add-document, then the section.
            ConfigReportSettingSection inheritanceSetting = new ConfigReportSettingSection(Strings.GetString("STR_RC_INHERITTEMPLATESETTINGS"));

            inheritanceSetting.Items.Add(new ConfigReportSettingCheckBox(Strings.GetString("STR_RC_NOTIFICATION_OPTIONS"), FlagUtility.IsFlagSet(inheritanceOption, ActionFlags.InheritanceOptionsNotifications)));
            inheritanceSetting.Items.Add(new ConfigReportSettingCheckBox(Strings.GetString("STR_RC_USERS"), FlagUtility.IsFlagSet(inheritanceOption, ActionFlags.InheritanceOptionsUsers)));
            inheritanceSetting.Items.Add(new ConfigReportSettingCheckBox(Strings.GetString("STR_RC_DOCUMENT_RIGHTS"), FlagUtility.IsFlagSet(inheritanceOption, ActionFlags.InheritanceOptionsDocumentRights)));
            inheritanceSetting.Items.Add(new ConfigReportSettingCheckBox(Strings.GetString("STR_RC_WORKVIEW_RIGHTS"), FlagUtility.IsFlagSet(inheritanceOption, ActionFlags.InheritanceOptionsWorkViewRights)));
            inheritanceSetting.Items.Add(new ConfigReportSettingCheckBox(Strings.GetString("STR_RC_THREADRIGHTS"), FlagUtility.IsFlagSet(inheritanceOption, ActionFlags.InheritanceOptionsThreadRights)));
            inheritanceSetting.Items.Add(new ConfigReportSettingCheckBox(Strings.GetString("STR_RC_MEETING_RIGHTS"), FlagUtility.IsFlagSet(inheritanceOption, ActionFlags.InheritanceOptionsMeetingRights)));
            // The administration-rights check box is driven by the InheritanceOptionsMetaRights
            // flag.
            inheritanceSetting.Items.Add(new ConfigReportSettingCheckBox(Strings.GetString("STR_RC_ADMINISTRATION_RIGHTS"), FlagUtility.IsFlagSet(inheritanceOption, ActionFlags.InheritanceOptionsMetaRights)));

            settingItems.Add(inheritanceSetting);

            return settingItems;
        }
    }
}
