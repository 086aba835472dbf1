/*
 * Produces report rows for the compose-image-document action. The template row comes first, then
 * the override checkbox. Force preview and a storage options section appear only when override is
 * on, and inside that section the document type name appears only when forcing is checked. Boolean
 * settings are read without checking TryGetValue's result, so each checkbox shows whatever the
 * call leaves in its out variable.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository.ConfigReport;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository.ConfigReport;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Localization;
using Meldanix.Types;
namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.ComposeImageDocument
{
    class ConfigurationReportService : ConfigurationReportServiceBase
    {
        public ConfigurationReportService(ConfigurationModule module, Meldanix.Workflow.Tasks.ITaskTypeService taskTypeService) : base(module, taskTypeService)
        {
        }

        public override async Task<IEnumerable<ConfigReportSetting>> GetSettingItemsAsync(ConfigurationArgs args)
        {
            var settings = new List<ConfigReportSetting>();

            /* Template */
            if (args.Configuration.TryGetValue("DocumentTemplateID", out ItemID templateID))
            {
                // The template row is written only when DocumentTemplateID is stored at all. A
                // stored ItemID.None means the template is chosen at runtime and is shown with
                // that localized text rather than a name.
                string templateName = string.Empty;
                if (templateID == ItemID.None)
                {
                    templateName = Strings.GetString("STR_RC_WF_SELECT_AT_RUNTIME_ANGLE");
                }
                else
                {
                    // The item is looked up again by key through the base helper rather than
                    // through templateID. If no item comes back, the row keeps the empty name.
                    RepositoryItem repositoryItem = await GetRepositoryItemFromConfigItemIDAsync(args, "DocumentTemplateID");
                    if (repositoryItem != null)
                    {
                        string templateName2 = await repositoryItem.GetNameAsync();
                        templateName = templateName2;
                    }
                }
                settings.Add(new ConfigReportSettingNameValuePair(Strings.GetString("Template"), templateName));
            }

            /* Override template options */
            args.Configuration.TryGetValue("OverrideTemplate", out Boolean overrideTemplateOptions);
            settings.Add(new ConfigReportSettingCheckBox(Strings.GetString("STR_OVERRIDE_TEMPLATE_SETTINGS"), overrideTemplateOptions));
            // Everything below is skipped when override is off, even if ForcePreview or
            // ForceDocType are stored as true. The report then shows only the template row and the
            // unchecked override box.
            if (overrideTemplateOptions)
            {
                /* Force document preview */
                args.Configuration.TryGetValue("ForcePreview", out Boolean forcePreview);
                settings.Add(new ConfigReportSettingCheckBox(Strings.GetString("STR_RC_FORCE_PREVIEW"), forcePreview));

                /* Storage options */
                ConfigReportSettingSection storageOptionsSecton = new ConfigReportSettingSection(Strings.GetString("STR_RC_STORAGEOPTIONS"));

                /* (Force) document type */
                args.Configuration.TryGetValue("ForceDocType", out Boolean forceDocType);
                storageOptionsSecton.Items.Add(new ConfigReportSettingCheckBox(Strings.GetString("STR_RC_FORCE_DOCUMENT_TYPE"), forceDocType));
                if (forceDocType)
                {
                    // The same lookup pattern is used for DocumentTypeID, and an absent or
                    // unresolved ID yields an empty value. ValidationService flags an absent key
                    // in this branch as a warning.
                    RepositoryItem documentType = await GetRepositoryItemFromConfigItemIDAsync(args, "DocumentTypeID");
                    storageOptionsSecton.Items.Add(new ConfigReportSettingNameValuePair(
                        Strings.GetString("STR_RC_DOCUMENTTYPE"),
                        documentType == null ? string.Empty : await documentType.GetNameAsync()));
                }

                /* Inherit keywords */
                args.Configuration.TryGetValue("InheritKeywords", out Boolean inheritKeywords);
                storageOptionsSecton.Items.Add(new ConfigReportSettingCheckBox(Strings.GetString("STR_RC_WF_INHERIT_KWS_FROM_FIELDS"), inheritKeywords));

                /* Disable import dialog */
                args.Configuration.TryGetValue("DisableImportDlg", out Boolean disableImportDialog);
                storageOptionsSecton.Items.Add(new ConfigReportSettingCheckBox(Strings.GetString("STR_RC_WF_DISABLE_IMPORT_DIALOG"), disableImportDialog));

                settings.Add(storageOptionsSecton);
            }

            return settings;
        }
    }
}
