/*
 * Builds the configuration report rows for the Create Form action from the raw stored
 * configuration. GetSettingItemsAsync reads the flags bitmask once and uses it to decide which
 * rows appear: the form name, the keyword rows from GetKeywordsSectionAsync, the document handle
 * property, the display and discard checkboxes, and the form language. GetKeywordsSectionAsync
 * reads the same flags again. It also loads the values into a Configuration so that keyword
 * entries come from CreateFormWithKeywordCollection, which also includes the legacy single
 * keyword.
 */
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Common.Core.OnBaseStudio;
using Meldanix.Common.Core.Repository.ConfigReport;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository;
using Meldanix.Configuration.Repository.ConfigReport;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Localization;
using Meldanix.Workflow.Tasks;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.UnityForms.Actions.CreateForm
{
	internal class ConfigurationReportService : ConfigurationReportServiceBase
	{
		/// <inheritdoc cref="ConfigurationReportServiceBase" />
		public ConfigurationReportService(ConfigurationModule module, ITaskTypeService taskTypeService) :
			base(module, taskTypeService)
		{
		}

		/// <inheritdoc cref="ConfigurationReportServiceBase" />
		public override async Task<IEnumerable<ConfigReportSetting>> GetSettingItemsAsync(
			ConfigurationArgs args)
		{
			List<ConfigReportSetting> result = new List<ConfigReportSetting>();

			long flags;
			args.Configuration.TryGetValue(Configuration.FLAGSPROPERTYNAME, out flags);

			RepositoryItem formItem = await GetRepositoryItemFromConfigItemIDAsync(args,
				Configuration.FORMIDACTIONPROPERTYNAME);

			// When the stored form ID does not resolve to a repository item, the form row is still
			// added, with an empty value.
			result.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_WF_FORM_TYPE"),
				formItem == null ? string.Empty : (await formItem.GetNameAsync())));
			result.AddRange(await GetKeywordsSectionAsync(args));

			// The property name row appears only when the CopyDocHandleToProperty bit is set, and
			// the result of TryGetValue is not checked.
			if (FlagUtility.IsFlagSet(flags, CreateFormActionFlags.CopyDocHandleToProperty))
			{
				string docHandlePropertyName;
				args.Configuration.TryGetValue(Configuration.DOCHANDLEPROPERTYNAME, out docHandlePropertyName);
				result.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_COPY_DOC_HANDLE_TO_PROP"),
					docHandlePropertyName));
			}

			bool isDisplayForInput = FlagUtility.IsFlagSet(flags, CreateFormActionFlags.DisplayForInput);
			result.Add(new ConfigReportSettingCheckBox(Strings.GetString("STR_RC_WF_DISPLAY_FOR_INPUT"),
				isDisplayForInput));

			// The two discard options are listed only under a set DisplayForInput bit, so with
			// input display off they are left out of the report entirely.
			if (isDisplayForInput)
			{
				result.Add(new ConfigReportSettingCheckBox(Strings.GetString("STR_ALLOW_DISCARD_AND_CONTINUE_EXEC"),
					FlagUtility.IsFlagSet(flags, CreateFormActionFlags.AllowDiscardAndContinue)));
				result.Add(new ConfigReportSettingCheckBox(Strings.GetString("STR_ALLOW_DISCARD_AND_CANCEL_EXEC"),
					FlagUtility.IsFlagSet(flags, CreateFormActionFlags.AllowDiscardAndCancel)));
			}

			string formLanguage;
			// A language row appears only when a LanguageID value is stored.
			// CultureInfo.GetCultureInfo throws CultureNotFoundException for a name it does not
			// recognize.
			if (args.Configuration.TryGetValue(Configuration.LANGUAGEID, out formLanguage))
			{
				result.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_OS_FORM_LANGUAGE"),
					CultureInfo.GetCultureInfo(formLanguage).DisplayName));
			}
			return result;
		}

		/// <summary>
		/// Gets the keywords section configuration items including Inherit Keywords and Add Keywords
		/// </summary>
		/// <param name="args">Report service context including selected configuration</param>
		private async Task<IEnumerable<ConfigReportSetting>> GetKeywordsSectionAsync(ConfigurationArgs args)
		{
			List<ConfigReportSetting> result = new List<ConfigReportSetting>();

			// Loading a typed Configuration lets the keyword loop use CreateFormWithKeywords,
			// which merges the indexed AddKeyword entries with the legacy UnityFormKeytypeID and
			// UnityFormKWValue pair.
			Configuration configuration = new Configuration();
			configuration.ConvertFromStudioTaskConfiguration(
				TaskConfigurationSerializationContext.Instance, args.Configuration);

			ConfigReportSettingSection addKeywordsSection = new ConfigReportSettingSection(
				Strings.GetString("STR_RC_WFACTION_KEY_ADD_KEYWORDS"));

			foreach (CreateFormKeywordInfo item in configuration.CreateFormWithKeywords)
			{
				RepositoryItem keywordTypeItem = await args.Repository.TryGetRepositoryItemAsync<RepositoryItem>(
					item.KeywordTypeID);

				// Keyword types that no longer resolve in the repository are silently dropped from
				// the section.
				if (keywordTypeItem != null)
				{
					string keywordValue = item.KeywordValue;
					// For property-sourced entries, KeywordValue holds a property name, so it is
					// wrapped in the localized from-property text.
					if (item.ValueSource == KeywordValueSource.Property)
					{
						keywordValue = Strings.GetString("STR_FROM_PROPERTY_PARAM", keywordValue);
					}

					addKeywordsSection.Items.Add(new ConfigReportSettingNameValuePair(
						await keywordTypeItem.GetNameAsync(), keywordValue));
				}
			}
			// The Add Keywords section is added even when it has no items.
			result.Add(addKeywordsSection);

			// Process the inherit keywords section
			long flags;
			args.Configuration.TryGetValue(Configuration.FLAGSPROPERTYNAME, out flags);
			// This follows Configuration.InheritKeywordsAction. With InheritKeywords unset there
			// is no inherit row, with InheritSelected set the selected type names are listed, and
			// otherwise the row reads All.
			if (FlagUtility.IsFlagSet(flags, CreateFormActionFlags.InheritKeywords))
			{
				if (FlagUtility.IsFlagSet(flags, CreateFormActionFlags.InheritSelected))
				{
					RepositoryItem[] selectedKeywordTypes = await GetRepositoryItemsFromConfigItemIDAsync(args,
						Configuration.SELECTEDKEYWORDTYPESPROPERTYNAME);

					result.Add(new ConfigReportSettingList(Strings.GetString("STR_RC_WF_INHERIT_KEYWORDS"),
						await selectedKeywordTypes.SelectAsync(o => o.GetNameAsync())));
				}
				else
				{
					result.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_WF_INHERIT_KEYWORDS"),
						Strings.GetString("STR_RC_ALL")));
				}
			}

			// Fill in the Document Handle keyword section
			result.Add(new ConfigReportSettingCheckBox(Strings.GetString("STR_RC_WF_FILL_DOCHANDLE_KEYWORDS"),
				FlagUtility.IsFlagSet(flags, CreateFormActionFlags.FillDocumentHandle)));

			// The Fill Document Handle checkbox is always the last row in this section, whatever
			// the other flags are.
			return result;
		}
	}
}
