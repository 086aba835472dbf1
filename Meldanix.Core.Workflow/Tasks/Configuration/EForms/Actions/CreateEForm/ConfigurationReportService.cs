/*
 * Builds the configuration report rows for the create-e-form action. GetSettingItemsAsync first
 * adds one row describing where the form type comes from, then appends the rows from
 * GetKeywordsSectionAsync, then adds rows driven by the action flags. Both methods read the
 * "Flags" value on their own, so a missing value counts as 0 in each of them. The order of rows in
 * the returned list is the order in which they are added.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Meldanix.Common.Core.Repository.ConfigReport;
using Meldanix.Common.Core.Workflow.Enumerations;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository.ConfigReport;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Localization;
using Meldanix.Workflow;
using Meldanix.Workflow.DatabaseFlags;
using Meldanix.Workflow.Tasks;
using FlagUtility = Meldanix.Common.FlagUtility;


namespace Meldanix.Core.Workflow.Tasks.Configuration.EForms.Actions.CreateEForm
{
	class ConfigurationReportService : ConfigurationReportServiceBase
	{
		public ConfigurationReportService( ConfigurationModule module, ITaskTypeService taskTypeService )
				: base( module, taskTypeService )
		{
		}

		/// <inheritdoc />
		public override async Task<IEnumerable<ConfigReportSetting>> GetSettingItemsAsync( ConfigurationArgs args )
		{
			var returnList = new List<ConfigReportSetting>();

			// The TryGetValue result is ignored. If the key is missing, formTypeSrc stays 0, and
			// the cast selects whichever enum member has that value; if no case matches, no
			// form-type row is added.
			args.Configuration.TryGetValue( "GetFormTypeFrom", out long formTypeSrc );
			var fromSrc = (FormSourceEnum)formTypeSrc;
			switch( fromSrc )
			{
				case FormSourceEnum.TemplateType:
					// The row is still added when the template type cannot be resolved, with an
					// empty string as its value.
					var templateTypeItem = await GetRepositoryItemFromConfigItemIDAsync( args, "DocumentTypeID" );
					returnList.Add( new ConfigReportSettingNameValuePair( Strings.GetString( "STR_RC_WF_FORM_TYPE" ),
							templateTypeItem == null ? string.Empty : await templateTypeItem.GetNameAsync() ) );
					break;
				case FormSourceEnum.Property:
					// Unlike the other two cases, no row is added when the property name is
					// missing.
					if( args.Configuration.TryGetValue( "FormTypePropertyName", out string propName ) )
					{
						returnList.Add( new ConfigReportSettingNameValuePair( Strings.GetString( "STR_WF_FORMTYPE_FROM_PROPERTY" ), propName ) );
					}

					break;
				case FormSourceEnum.Keyword:
					var keywordItem = await GetRepositoryItemFromConfigItemIDAsync( args, "FormTypeKeyTypeID" );
					returnList.Add( new ConfigReportSettingNameValuePair( Strings.GetString( "STR_WF_FORMTYPE_FROM_KEYWORD" ),
							keywordItem == null ? string.Empty : await keywordItem.GetDisplayNameAsync() ) );
					break;
			}


			// The keyword rows come after the form-type row and before the flag rows.
			var keywordSectionItems = await GetKeywordsSectionAsync( args );

			returnList.AddRange( keywordSectionItems );

			// With no stored flags, every IsFlagSet check below is false. The report then shows
			// only an unchecked display-for-input box, plus the keyword-section rows.
			args.Configuration.TryGetValue( "Flags", out long flags );

			// Advanced & Misc
			if( FlagUtility.IsFlagSet( flags, ActionFlags.CopyDocumentHandleToProperty ) )
			{
				args.Configuration.TryGetValue( "DocHandleProperty", out string propertyName );
				returnList.Add( new ConfigReportSettingNameValuePair( Strings.GetString( "STR_RC_COPY_DOC_HANDLE_TO_PROP" ),
						propertyName ) );
			}

			var isDisplayEForm = FlagUtility.IsFlagSet( flags, ActionFlags.DisplayEFormForInput );
			returnList.Add( new ConfigReportSettingCheckBox( Strings.GetString( "STR_RC_WF_DISPLAY_FOR_INPUT" ), isDisplayEForm ) );
			// The save-on-submit and init-on-submit boxes appear only when the form is displayed
			// for input. Otherwise they are left out of the report entirely, not shown unchecked.
			if( isDisplayEForm )
			{
				returnList.Add( new ConfigReportSettingCheckBox( Strings.GetString( "STR_RC_WF_SAVE_ON_SUBMIT" ),
						FlagUtility.IsFlagSet( flags, ActionFlags.SaveOnSubmit ) ) );
				returnList.Add( new ConfigReportSettingCheckBox( Strings.GetString( "STR_RC_WF_INIT_WF_ON_SUBMIT" ),
						FlagUtility.IsFlagSet( flags, ActionFlags.InitForm ) ) );
			}


			return returnList;
		}

		/// <summary>
		/// Always returns the added-keywords section, even when it is empty. After it may come an
		/// inherit-keywords row, and last always comes the fill-document-handle checkbox.
		/// </summary>
		private async Task<IEnumerable<ConfigReportSetting>> GetKeywordsSectionAsync( ConfigurationArgs args )
		{
			var returnList = new List<ConfigReportSetting>();

			var keywordsList = new CreateEFormConfiguration( args.Configuration );
			var unorderedKeywords = new List<ConfigReportSetting>();
			foreach( var keyword in keywordsList.CreateFormWithKeywords )
			{
				// Keywords whose type ID does not resolve to a repository item are skipped without
				// any row.
				var keywordRepoItem = await args.Repository.TryGetRepositoryItemAsync<RepositoryItem>( keyword.KeywordTypeID );
				if( keywordRepoItem != null )
				{
					var keywordValue = keyword.KeywordValue;
					if( keyword.ValueSource == KeywordValueSource.Property )
					{
						// A property-sourced value holds a property name, so it is wrapped in the
						// localized "from property" text. A constant value is shown as it is.
						keywordValue = Strings.GetString( "STR_FROM_PROPERTY_PARAM", keywordValue );
					}

					unorderedKeywords.Add( new ConfigReportSettingNameValuePair( await keywordRepoItem.GetNameAsync(), keywordValue ) );
				}
			}

			var keywordsSection = new ConfigReportSettingSection( Strings.GetString( "STR_RC_WFACTION_KEY_ADD_KEYWORDS" ) );
			// Rows are sorted by their Name, which is the resolved keyword type name. This makes
			// the report order independent of the order in which the keywords were configured.
			keywordsSection.Items.AddRange( unorderedKeywords.OrderBy( keyword => keyword.Name ) );
			returnList.Add( keywordsSection );

			args.Configuration.TryGetValue( "Flags", out long flags );
			if( FlagUtility.IsFlagSet( flags, ActionFlags.InheritKeywords ) )
			{
				// With specific inheritance, the selected keyword types are listed by display name
				// in sorted order. Otherwise a single "all" row is shown.
				if( FlagUtility.IsFlagSet( flags, ActionFlags.SpecificInheritKeywords ) )
				{
					var inheritKeywordTypeList = await GetRepositoryItemsFromConfigItemIDAsync( args, "InheritSelectedKeywordTypes" );
					var inheritedKeywordNames = new string[inheritKeywordTypeList.Length];
					for( var i = 0; i < inheritedKeywordNames.Length; i++ )
					{
						inheritedKeywordNames[i] = await inheritKeywordTypeList[i].GetDisplayNameAsync();
					}

					returnList.Add( new ConfigReportSettingList( Strings.GetString( "STR_RC_WF_INHERIT_KEYWORDS" ),
							inheritedKeywordNames.OrderBy( name => name ) ) );
				}
				else
				{
					returnList.Add( new ConfigReportSettingNameValuePair( Strings.GetString( "STR_RC_WF_INHERIT_KEYWORDS" ),
							Strings.GetString( "STR_RC_ALL" ) ) );
				}
			}

			// This checkbox is added whether or not any keyword inheritance flag is set.
			returnList.Add( new ConfigReportSettingCheckBox( Strings.GetString( "STR_RC_WF_FILL_DOCHANDLE_KEYWORDS" ),
					FlagUtility.IsFlagSet( flags, ActionFlags.FillDocHandles ) ) );


			return returnList;
		}
	}
}
