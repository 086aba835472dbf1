/*
 * Builds the configuration report rows for the compose-document action from its stored settings.
 * GetSettingItemsAsync reads the task configuration in args and looks up the names of referenced
 * repository items through the base class's GetRepositoryItemFromConfigItemIDAsync. It returns a
 * flat list of name-value pairs, checkboxes and one nested section in a fixed order: template
 * source, legacy flag, automation and processing type, template overrides with storage options,
 * then the meeting document type. Rows that depend on optional keys or on other flags are left out
 * when those conditions fail, so the report's length varies with the configuration.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Meldanix.Applications.AgendaMinutes.Common;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository.ConfigReport;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository.ConfigReport;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Core.Workflow.Common.Enumerations;
using Meldanix.Localization;
using Meldanix.Types;
using Meldanix.Workflow.Tasks;
using Meldanix.Common.Core.Repository;

namespace Meldanix.Core.Workflow.Tasks.Configuration.DocumentComposition.Actions.ComposeDocument
{
	internal class ConfigurationReportService : ConfigurationReportServiceBase
	{
		public ConfigurationReportService(ConfigurationModule module, ITaskTypeService taskTypeService)
			: base(module, taskTypeService)
		{
		}

		public override async Task<IEnumerable<ConfigReportSetting>> GetSettingItemsAsync(ConfigurationArgs args)
		{
			List<ConfigReportSetting> result = new List<ConfigReportSetting>();
			args.Configuration.TryGetValue("TemplateSource", out long sourceValue);

			string templateName = string.Empty;
			// The stored long is cast straight to the enum, and a value that matches none of the
			// four cases below adds no template row at all.
			DocumentCompositionTemplateSource templateSource = (DocumentCompositionTemplateSource)sourceValue;

			switch (templateSource)
			{
				case DocumentCompositionTemplateSource.Runtime:
					templateName = Strings.GetString("STR_RC_WF_SELECT_AT_RUNTIME_ANGLE");
					result.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_DOC_COMPOSITION_TEMPLATE"), templateName));
					break;
				case DocumentCompositionTemplateSource.Template:
					// If this lookup returns null, the template row is still added, with an empty
					// name.
					RepositoryItem repItem = await GetRepositoryItemFromConfigItemIDAsync(args, "DocumentTemplateID");
					if (repItem != null)
					{
						templateName = await repItem.GetNameAsync();
					}
					result.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_DOC_COMPOSITION_TEMPLATE"), templateName));
					break;
				case DocumentCompositionTemplateSource.Property:
					// Unlike the Keyword case, this row depends only on the key being present, so
					// a blank property name still produces a row.
					if (args.Configuration.TryGetValue("TemplatePropName", out string templatePropName))
					{
						result.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_TEMPLATE_FROM_PROPERTY"), templatePropName));
					}
					break;
				case DocumentCompositionTemplateSource.Keyword:
					// The keyword type row is left out entirely when the lookup returns null.
					KeywordType keyordType = await GetRepositoryItemFromConfigItemIDAsync<KeywordType>(args, "KeywordTypeID");
					if (keyordType != null)
					{
						result.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_TEMPLATE_FROM_KEYWORD"), await keyordType.GetDisplayNameAsync()));
					}
					break;
			}

			// The legacy checkbox appears only when the key exists in the configuration, whatever
			// its value.
			if (args.Configuration.TryGetValue("LegacyTemplates", out bool legacyTemplates))
			{
				result.Add(new ConfigReportSettingCheckBox(Strings.GetString("STR_RC_WF_SHOW_LEGACY_TEMPLATES"), legacyTemplates));
			}

			// The value stored under Interactive is shown negated on the automatic-generation
			// checkbox, so Interactive set to true shows it unchecked. The processing-type row
			// follows only when this read yields false.
			args.Configuration.TryGetValue("Interactive", out bool fullyAutomatic);
			result.Add(new ConfigReportSettingCheckBox(Strings.GetString("STR_RC_WF_USE_AUITO_DOC_GENERATION"), !fullyAutomatic));
			if (!fullyAutomatic)
			{
				// A missing Synchronous key is reported as asynchronous processing.
				if (!args.Configuration.TryGetValue("Synchronous", out bool synchronous))
					synchronous = false;
				result.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_PROCESSING_TYPE"), synchronous ? Strings.GetString("STR_RC_SYNCHRONOUS_PROCESSING") : Strings.GetString("STR_RC_ASYNCHRON_PROCESSING")));
			}
			
			args.Configuration.TryGetValue("OverrideTemplate", out bool overrideTemplateSettings);
			result.Add(new ConfigReportSettingCheckBox(Strings.GetString("STR_OVERRIDE_TEMPLATE_SETTINGS"), overrideTemplateSettings));
			// The preview and storage options are listed only when template settings are
			// overridden, and the storage rows are grouped in one section appended after the
			// override checkbox.
			if (overrideTemplateSettings)
			{
				args.Configuration.TryGetValue("ForcePreview", out bool forcePreview);
				result.Add(new ConfigReportSettingCheckBox(Strings.GetString("STR_RC_FORCE_PREVIEW"), forcePreview));

				ConfigReportSettingSection storageOptionsSection = new ConfigReportSettingSection(Strings.GetString("STR_RC_STORAGEOPTIONS"));

				args.Configuration.TryGetValue("ForceDocType", out bool forceDocType);
				storageOptionsSection.Items.Add(new ConfigReportSettingCheckBox(Strings.GetString("STR_RC_FORCE_DOCUMENT_TYPE"), forceDocType));
				// The document type row needs both the force flag and a stored DocumentTypeID.
				// ItemID.None is shown with the from-template label rather than being looked up.
				if (forceDocType && args.Configuration.TryGetValue("DocumentTypeID", out ItemID docTypeID))
				{
					string docTypeName = string.Empty;
					if (docTypeID == ItemID.None)
					{
						docTypeName = Strings.GetString("STR_RC_WF_DOCTYPE_FROM_TEMPLATE_ANGLE");
					}
					else
					{
						RepositoryItem docTypeItem = await GetRepositoryItemFromConfigItemIDAsync(args, "DocumentTypeID");
						// A null lookup leaves the document type name empty, but the row is still
						// added.
						if (docTypeItem != null)
						{
							docTypeName = await docTypeItem.GetNameAsync();
						}
					}
					storageOptionsSection.Items.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_DOCUMENTTYPE"), docTypeName));
				}
				
				args.Configuration.TryGetValue("InheritKeywords", out bool inheritKeywords);
				storageOptionsSection.Items.Add(new ConfigReportSettingCheckBox(Strings.GetString("STR_RC_WF_INHERIT_KWS_FROM_FIELDS"), inheritKeywords));
				args.Configuration.TryGetValue("DisableImportDlg", out bool disableImpoetDlg);
				storageOptionsSection.Items.Add(new ConfigReportSettingCheckBox(Strings.GetString("STR_RC_WF_DISABLE_IMPORT_DIALOG"), disableImpoetDlg));
				args.Configuration.TryGetValue("ViewAfterArchiving", out bool viewAfterArchiving);
				storageOptionsSection.Items.Add(new ConfigReportSettingCheckBox(Strings.GetString("STR_RC_WF_VIEW_AFTER_ARCHIVING"), viewAfterArchiving));
				result.Add(storageOptionsSection);
			}

			// The meeting document type row appears only when the scope's content type items
			// include MeetingItem.
			ItemID MeetingItem = new ItemID(RepositoryItemType.KeywordType, 25870L);
			if (args.Context.ContentTypeItems.Contains(MeetingItem))
			{
				args.Configuration.TryGetValue("MeetingDocumentType", out long documentType);
				// Only a stored value equal to DocGenType.Minutes shows the minutes label, and
				// every other value shows the agenda label.
				result.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_AM_MEETING_DOCUMENT_TYPE"),
					(int)documentType == (int)DocGenType.Minutes ? Strings.GetString("STR_AGENDA_MEETING_MINUTES") : Strings.GetString("STR_AGENDA_MEETING_AGENDA")));
			}

			return result;
		}
	}
}
