/*
 * Builds the configuration report for the agenda-item task as an ordered list of report settings.
 * GetSettingItemsAsync first gathers the form type, the form ID and, for a configured form, its
 * fields and name through GetKeyConfigurationParameters. It then builds the mapping table and the
 * form rows from those values, followed by the stored-property, related-document and
 * ordering-keyword rows. LoadUnityForm is called only when a positive form ID is configured.
 */
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Repository.ConfigReport;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository.ConfigReport;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Configuration.Repository.Items.Helpers;
using Meldanix.Localization;
using Meldanix.Workflow.Tasks;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Meldanix.Core.Workflow.Tasks.Configuration.AgendaManager.Actions.CreateOrUpdateAgendaItem.Models;

namespace Meldanix.Core.Workflow.Tasks.Configuration.AgendaManager.Actions.CreateOrUpdateAgendaItem;

internal class ConfigurationReportService : ConfigurationReportServiceBase
{
    /// <summary>
    /// Constructs the ConfigReport service, which provides configuration reports
    /// </summary>
    public ConfigurationReportService(ConfigurationModule module, ITaskTypeService taskTypeService)
        : base(module, taskTypeService)
    {
    }

    public override async Task<IEnumerable<ConfigReportSetting>> GetSettingItemsAsync(ConfigurationArgs args)
    {
        List<ConfigReportSetting> settings = new List<ConfigReportSetting>();

        // Get Form Type and Form Fields
        KeyConfigurationParameters configParams = await GetKeyConfigurationParameters(args);
        // The Unity form type affects both the mapping list that is built and the Unity-only rows
        // added further down.
        bool unityView = configParams.FormType == MappingInfo.AMFormTypeEnum.UnityForm;

        // show mapping configuration
        MappingContainer relatedItems = await ConfigurationService.BuildMappingList(Module.UIService, args, unityView, configParams.FormFields);
        // The mapping table has three columns (agenda item, mapping type, and name or value) and
        // one row per mapping, in the order BuildMappingList returns them.
        ConfigReportSettingTable mappingTable = new ConfigReportSettingTable("Mappings", new string[] 
        {
            Strings.GetString("STR_RC_AGENDA_ITEM"), 
            Strings.GetString("STR_RC_TYPE"),
            Strings.GetString("STR_RC_NAME_SLASH_VALUE")
        });
        foreach (MappingInfo relatedItem in relatedItems.MappingList)
        {
            mappingTable.AddRow(new string[] {
                relatedItem.AdItemTypeDisplayString,
                relatedItem.MappingTypeDisplayString,
                relatedItem.Value
            });
        }
        settings.Add(mappingTable);

        // Any form type other than UnityForm, including the LegacyForm default, is reported with
        // the legacy title.
        string formTypeStr = configParams.FormType == MappingInfo.AMFormTypeEnum.UnityForm
                                        ? Strings.GetString("STR_RC_WF_AGENDA_FORM_TYPE_TITLE_UNITY_FORM")
                                        : Strings.GetString("STR_RC_WF_AGENDA_FORM_TYPE_TITLE_LEGACY_FORM");
        settings.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_WF_AGENDA_FORM_TYPE_TITLE"), formTypeStr));

        if (unityView)
        {
            // For example, a form named "Minutes" with ID 12 is shown as "Minutes (ID: 12)". If no
            // positive ID is configured, the row shows an empty name and ID 0.
            settings.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_WF_AGENDA_FORM_TITLE"),
                    string.Format("{0} (ID: {1})", configParams.FormName, configParams.FormId)));

            // attach original document
            bool attachOriginal;
            args.Configuration.TryGetValue("AttachOriginalDocument", out attachOriginal);
            settings.Add(new ConfigReportSettingCheckBox(Strings.GetString("STR_RC_WF_AGENDA_ATTACH_ORIGINAL_TITLE"), attachOriginal));
        }

        // store related info
        string storeAgendaItemProp;
        args.Configuration.TryGetValue("StoreAgendaItemProp", out storeAgendaItemProp);
        settings.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_WF_PROP_STORING_AGENDA_PRIMARY_KEY"), storeAgendaItemProp));

        // related documents
        bool hasRelatedDocument = args.Configuration.RelatedConfiguration != null;
        // The checkbox shows only whether a related configuration object exists, not what it
        // contains.
        settings.Add(new ConfigReportSettingCheckBox(Strings.GetString("STR_ATTACH_REL_DOCUMENTS"), hasRelatedDocument));

        // The ordering-keyword row is added only when the ItemOrderKeyType setting resolves to a
        // RepositoryItem; otherwise the row is left out.
        if (await GetRepositoryItemFromConfigItemIDAsync(args, "ItemOrderKeyType") is RepositoryItem katRelatedOrder)
        {
            settings.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_WF_KEYTYPE_REL_DOC_ORDER"), await katRelatedOrder.GetNameAsync()));
        }

        return settings;
    }

    /// <summary>
    /// Loads a Unity form
    /// </summary>
    private async Task<UnityForm> LoadUnityForm(ConfigurationArgs args, long formId)
    {
        // The repository from the arguments is cast to the concrete Repository type that
        // UnityForm.FromIDAsync takes, and the raw ID is wrapped as a UnityForm ItemID.
        return await UnityForm.FromIDAsync((Meldanix.Configuration.Repository.Repository)args.Repository, new ItemID(RepositoryItemType.UnityForm, formId));
    }

    /// <summary>
    /// Returns essential filed to build the configuration
    /// </summary>
    private async Task<KeyConfigurationParameters> GetKeyConfigurationParameters(ConfigurationArgs args)
    {
        // Get Form Type and Form Fields
        KeyConfigurationParameters keyParameters = new KeyConfigurationParameters();

        // Form type
        MappingInfo.AMFormTypeEnum formType = MappingInfo.AMFormTypeEnum.LegacyForm;
        // The form type falls back to LegacyForm when AgendaFormType is absent or does not parse
        // with Enum.TryParse.
        if (args.Configuration.ContainsKey("AgendaFormType"))
        {
            MappingInfo.AMFormTypeEnum formTypeTmp;
            if (Enum.TryParse(args.Configuration["AgendaFormType"].ToString(), out formTypeTmp))
            {
                formType = formTypeTmp;
            }
        }
        keyParameters.FormType = formType;

        // UnityForm
        long formId = 0; // unity view id MUST be > 0
        long unityViewID;
        // The form ID stays 0 when AgendaFormId is absent or its text does not parse as a long.
        if (args.Configuration.ContainsKey("AgendaFormId") &&
                                long.TryParse(args.Configuration["AgendaFormId"].ToString(), out unityViewID))
        {
            formId = unityViewID;
        }

        keyParameters.FormId = formId;
        keyParameters.FormFields = null;
        keyParameters.FormName = string.Empty;
        // Only a positive ID loads the form. Zero or a negative ID leaves FormFields null and
        // FormName empty, and these values are passed on as they are to the mapping build and the
        // report rows.
        if (formId > 0)
        {
            UnityForm form = await LoadUnityForm(args, formId);

            // Only fields from the latest revision are kept: with revisions 1 to 3, only fields
            // whose FormRevisionNumber is 3 remain. The Where filter is deferred, so it runs when
            // the fields are enumerated later.
            keyParameters.FormFields = form.Fields.Where(x => x.FormRevisionNumber == form.MaxRevisionNumber);
            keyParameters.FormName = form.DisplayName;
        }

        return keyParameters;
    }
}
