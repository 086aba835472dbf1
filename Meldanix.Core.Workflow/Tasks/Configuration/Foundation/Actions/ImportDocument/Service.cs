/*
 * Defines how the import-document workflow action is set up, reported and checked. Service
 * registers the action type and hands out four helper services that all share the same
 * ConfigurationModule. ConfigurationService writes the starting values and hides a page for
 * non-folder content. ConfigurationReportService turns the stored flags and item IDs into report
 * sections. ValidationService flags inconsistent settings and picks the suspended task types,
 * while DependencyService reports the property name the action writes to. The option bits sit
 * together in one long under FlagsKey, which the report and validation code decode with
 * FlagUtility.IsFlagSet.
 */
using static Meldanix.Common.Core.WorkflowUtils;
using DatabaseFlags = Meldanix.Workflow.DatabaseFlags;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.ImportDocument
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.Threading;
	using System.Threading.Tasks;
	using Meldanix.Common;
	using Meldanix.Common.Core.OnBaseStudio;
	using Meldanix.Common.Core.Workflow;
	using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
	using Meldanix.Localization;
	using Meldanix.Workflow;
	using Meldanix.Workflow.Tasks;
	using Meldanix.Workflow.Tasks.Actions.ImportDocument;

	/// <summary>
	/// The three SuspendedTaskType attributes match the only values GetSuspendedTaskTypesImplAsync
	/// below can ever return; the content-type attributes allow both documents and folders, which
	/// ConfigurationService treats differently.
	/// </summary>
	[TaskTypeDocumentCategory]
	[SupportsWorkItemContentType(WorkItemType.Document)]
	[SupportsWorkItemContentType(WorkItemType.Folder)]
	[SuspendedTaskType(SuspendedTaskType.OnBaseThin)]
	[SuspendedTaskType(SuspendedTaskType.Configuration)]
	[SuspendedTaskType(SuspendedTaskType.ImportCriteria)]
	[TaskTypeOwner(TaskTypeOwner.ImportDocument)]
	internal class Service : Meldanix.Core.Workflow.Tasks.Configuration.ServiceBase
	{
		/// <summary>
		/// Holds the ID for the import document action
		/// </summary>
		public new static readonly Guid ActionTypeID = Meldanix.Common.Core.WorkflowUtils.GetActionTypeID(Meldanix.Workflow.Tasks.ActionType.ImportDocument);

		#region Initialization
		/// <summary>
		/// Passes the static ActionTypeID (declared new so it hides the base member) and the
		/// localized action name to the base, marking the task as an Action rather than another
		/// task type.
		/// </summary>
		public Service(ConfigurationModule module) : base(module, ActionTypeID, Meldanix.Localization.Strings.GetString("STR_RC_WFACTION_SYS_IMPORT_DOCUMENT"), Meldanix.Workflow.TaskType.Action)
		{
		}
		#endregion

		public override long HelpTopicID => 1052;

		/// <summary>
		/// Each factory override builds a fresh helper per call; only the configuration and report
		/// services also receive this task type service, the others get just the module.
		/// </summary>
		protected override Meldanix.Common.Core.Workflow.Tasks.ITaskTypeConfigurationService2 GetConfigurationService()
		{
			return new ConfigurationService(this.Module, this);
		}
		protected override Meldanix.Common.Core.Workflow.Tasks.ITaskTypeValidationService GetValidationService()
		{
			return new ValidationService(this.Module);
		}
		protected override Meldanix.Common.Core.Workflow.Tasks.ITaskTypeConfigurationReportService GetConfigurationReportService()
		{
			return new Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.ImportDocument.ConfigurationReportService(this.Module, this);
		}
		protected override Meldanix.Common.Core.Workflow.Tasks.ITaskTypeDependencyService GetDependencyService()
		{
			return new DependencyService(Module);
		}
	}

	/// <summary>
	/// Typed over TaskConfiguration, whose key constants name every setting the other services in
	/// this file read.
	/// </summary>
	internal class ConfigurationService : Meldanix.Core.Workflow.Tasks.Configuration.ConfigurationServiceBase<TaskConfiguration>
	{
		public ConfigurationService(ConfigurationModule module, Meldanix.Workflow.Tasks.ITaskTypeService taskTypeService) : base(module, taskTypeService)
		{
		}
		public override bool SupportsPropertyBags => true;

		/// <summary>
		/// Seeds a new action: both item IDs start as ItemID.None and the flag word holds exactly
		/// one bit, so every other import option (edit, inherit keywords and so on) starts off.
		/// </summary>
		public override void SetDefaultConfiguration(Meldanix.Common.Core.Workflow.Tasks.ConfigurationArgs args)
		{
			args.Configuration.Set(TaskConfiguration.DefaultDocumentTypeIDKey, Meldanix.Common.Core.Configuration.ItemID.None);
			args.Configuration.Set(TaskConfiguration.NewKeywordTypeIDKey, Meldanix.Common.Core.Configuration.ItemID.None);

			// With only this bit set, IMPORT_EDIT is clear, so GetSuspendedTaskTypesImplAsync
			// returns just OnBaseThin for a fresh action.
			args.Configuration.Set(TaskConfiguration.FlagsKey, (long)DatabaseFlags.ActionFlags.IMPORT_ENABLE_DOCTYPE_FILEFORMAT);

			// Only folder content gets a mapping type; -1 is also the value ValidateAsync falls
			// back to when the key is absent, so neither WorkView mapping check applies to it.
			if (args.Context.ContentTypes.Contains(WorkItemType.Folder))
			{
				args.Configuration.Set(TaskConfiguration.MappingTypeKey, -1L);
			}
		}

		/// <summary>
		/// Lazily filters the base pages, calling GetControl on each as it is enumerated; the match
		/// is on the control's type name string, so renaming that class would stop the attributes
		/// page from being hidden for document-only content.
		/// </summary>
		public override IEnumerable<Meldanix.Common.Core.Workflow.Tasks.ITaskTypeConfigurationPage> GetPages(Meldanix.Common.Core.Workflow.Tasks.ConfigurationArgs args)
		{
			foreach (var page in base.GetPages(args))
			{
				var pageType = page.GetControl().GetType().Name;

				if (!args.Context.ContentTypes.Contains(WorkItemType.Folder) && pageType == "AttributesPage")
					continue;

				yield return page;
			}
		}
	}

	internal class ConfigurationReportService : Meldanix.Core.Workflow.Tasks.Configuration.ConfigurationReportServiceBase
	{
		public ConfigurationReportService(ConfigurationModule module, Meldanix.Workflow.Tasks.ITaskTypeService taskTypeService) : base(module, taskTypeService)
		{
		}

		#region GetSettingsItemsAsync
		/// <summary>
		/// Builds the report in a fixed order: default document type, the enable checkbox, then the
		/// Keywords and Options sections, and finally the WorkView section only if it gathered an
		/// entry.
		/// </summary>
		public override async Task<IEnumerable<Meldanix.Common.Core.Repository.ConfigReport.ConfigReportSetting>> GetSettingItemsAsync(Meldanix.Common.Core.Workflow.Tasks.ConfigurationArgs args)
		{
			var results = new List<Meldanix.Common.Core.Repository.ConfigReport.ConfigReportSetting>();

			// The TryGetValue result is ignored; when no flags are stored, flags stays 0 and every
			// IsFlagSet check below reports false.
			args.Configuration.TryGetValue(TaskConfiguration.FlagsKey, out long flags);
			string settingValue;

			// Default document type
			var docTypeGroup = await GetRepositoryItemFromConfigItemIDAsync(args, TaskConfiguration.DefaultDocumentTypeIDKey);
			// An unresolved default document type is shown as the localized "none" string instead
			// of being omitted.
			results.Add(new Meldanix.Configuration.Repository.ConfigReport.ConfigReportSettingNameValuePair(
				Strings.GetString("STR_RC_DEFAULT_DOCUMENT_TYPE"),
				docTypeGroup == null ? Strings.GetString("STR_RC_WVC_NONE_ANGLE") : await docTypeGroup.GetNameAsync()));

			// Enable document type and file format combo boxes
			var enableFlag = FlagUtility.IsFlagSet(flags, DatabaseFlags.ActionFlags.IMPORT_ENABLE_DOCTYPE_FILEFORMAT);
			results.Add(new Meldanix.Configuration.Repository.ConfigReport.ConfigReportSettingCheckBox(
				Strings.GetString("STR_RC_ENABLE_DOCUMENT_AND_FILE_TYPE_COMBO_BOXES"),
				enableFlag));

			// Keywords
			var keywordsSection = new Meldanix.Configuration.Repository.ConfigReport.ConfigReportSettingSection(Strings.GetString("STR_RC_KEYWORDS"));

			// The keyword type row appears only when the ID resolves to an item; the value row
			// further needs a stored value, which is replaced by the type's localized string when
			// one exists.
			var newKeywordType = await GetRepositoryItemFromConfigItemIDAsync<Meldanix.Configuration.Repository.Items.KeywordType>(args, TaskConfiguration.NewKeywordTypeIDKey);
			if (newKeywordType != null)
			{
				keywordsSection.Items.Add(new Meldanix.Configuration.Repository.ConfigReport.ConfigReportSettingNameValuePair(
					Strings.GetString("STR_KEYWORDTYPE"),
					await newKeywordType.GetNameAsync()));

				if (args.Configuration.TryGetValue(TaskConfiguration.NewKeywordValueKey, out string keywordValue))
				{
					// Attempt to get string localization from the new keyword type
					if (newKeywordType.TryGetLocalizedString(null, keywordValue, out string localizedKeywordValue))
					{
						keywordValue = localizedKeywordValue;
					}

					keywordsSection.Items.Add(new Meldanix.Configuration.Repository.ConfigReport.ConfigReportSettingNameValuePair(
						Strings.GetString("STR_RC_KEYWORD_VALUE"),
						keywordValue));
				}
			}

			// Inherited keywords need IMPORT_INHERIT_KEYWORDS; with IMPORT_INHERIT_WF_KEYWORDS
			// also set, the names of the selected types are listed, otherwise the row simply says
			// "All".
			var inheritKeywordsFlag = FlagUtility.IsFlagSet(flags, DatabaseFlags.ActionFlags.IMPORT_INHERIT_KEYWORDS);
			if (inheritKeywordsFlag)
			{
				if (FlagUtility.IsFlagSet(flags, DatabaseFlags.ActionFlags.IMPORT_INHERIT_WF_KEYWORDS))
				{
					var inheritKeywordTypes = await GetRepositoryItemsFromConfigItemIDAsync(args, TaskConfiguration.InheritSelectedKeywordTypesKey);
					keywordsSection.Items.Add(new Meldanix.Configuration.Repository.ConfigReport.ConfigReportSettingList(
						Strings.GetString("STR_RC_WF_INHERIT_KEYWORDS"),
						await inheritKeywordTypes.SelectAsync(o => { return o.GetNameAsync(); } )));
				}
				else
				{
					keywordsSection.Items.Add(new Meldanix.Configuration.Repository.ConfigReport.ConfigReportSettingNameValuePair(
						Strings.GetString("STR_RC_WF_INHERIT_KEYWORDS"),
						Strings.GetString("STR_RC_ALL")));
				}
			}

			// Added regardless of the other keyword settings, so the Keywords section is never
			// empty.
			keywordsSection.Items.Add(new Meldanix.Configuration.Repository.ConfigReport.ConfigReportSettingCheckBox(
				Strings.GetString("STR_RC_WF_FILL_DOCHANDLE_KEYWORDS"),
				FlagUtility.IsFlagSet(flags, DatabaseFlags.ActionFlags.IMPORT_FILLDOCHANDLEKEYWORDS)));

			results.Add(keywordsSection);

			// Options
			var optionsSection = new Meldanix.Configuration.Repository.ConfigReport.ConfigReportSettingSection(Strings.GetString("STR_RC_OPTIONS"));

			// Display options are reported only when IMPORT_EDIT is set. IMPORT_SECONDARY_PANE is
			// checked first, then IMPORT_EDIT_IN_BROWSER, then a fallback label; only the
			// in-browser case adds the top-level window checkbox.
			if (FlagUtility.IsFlagSet(flags, DatabaseFlags.ActionFlags.IMPORT_EDIT))
			{
				bool hasWindowOption = false;
				if (FlagUtility.IsFlagSet(flags, DatabaseFlags.ActionFlags.IMPORT_SECONDARY_PANE))
				{
					settingValue = Strings.GetString("STR_RC_PRIMARY_PANE");
				}
				else if (FlagUtility.IsFlagSet(flags, DatabaseFlags.ActionFlags.IMPORT_EDIT_IN_BROWSER))
				{
					settingValue = Strings.GetString("STR_RC_SEPARATE_WINDOW");
					hasWindowOption = true;
				}
				else
				{
					settingValue = Strings.GetString("STR_RC_SECONDARY_PANE");
				}
				optionsSection.Items.Add(new Meldanix.Configuration.Repository.ConfigReport.ConfigReportSettingNameValuePair(
					Strings.GetString("STR_RC_DISPLAY_DOCUMENT"),
					settingValue));
				if (hasWindowOption)
				{
					optionsSection.Items.Add(new Meldanix.Configuration.Repository.ConfigReport.ConfigReportSettingCheckBox(
						Strings.GetString("STR_RC_TOP_LEVEL_WINDOW"),
						FlagUtility.IsFlagSet(flags, DatabaseFlags.ActionFlags.IMPORT_EDIT_TOP_LEVEL_WINDOW)));
				}
			}

			// If both ON and OFF bits are set, ON wins; with neither set, the label is "None".
			if (FlagUtility.IsFlagSet(flags, DatabaseFlags.ActionFlags.IMPORT_EDIT_INITIATE_WF_ON))
			{
				settingValue = Strings.GetString("STR_RC_ON2");
			}
			else if (FlagUtility.IsFlagSet(flags, DatabaseFlags.ActionFlags.IMPORT_EDIT_INITIATE_WF_OFF))
			{
				settingValue = Strings.GetString("STR_RC_OFF2");
			}
			else
			{
				settingValue = Strings.GetString("STR_RC_NONE");
			}
			optionsSection.Items.Add(new Meldanix.Configuration.Repository.ConfigReport.ConfigReportSettingNameValuePair(
				Strings.GetString("STR_RC_DEFAULT_INITIATE_WORKFLOW"),
				settingValue));

			optionsSection.Items.Add(new Meldanix.Configuration.Repository.ConfigReport.ConfigReportSettingCheckBox(
				Strings.GetString("STR_RC_ALLOW_MODIFY_KEYWORDS"),
				FlagUtility.IsFlagSet(flags, DatabaseFlags.ActionFlags.IMPORT_EDIT_SHOW_KEYWORDS_ARROWS)));

			optionsSection.Items.Add(new Meldanix.Configuration.Repository.ConfigReport.ConfigReportSettingCheckBox(
				Strings.GetString("STR_RC_ENABLE_INITIATE_WORKFLOW"),
				FlagUtility.IsFlagSet(flags, DatabaseFlags.ActionFlags.IMPORT_EDIT_SHOW_INITIATE_WF_BUTTON)));

			// Copy the document handle to a property
			settingValue = string.Empty;
			// The row depends only on a stored property name, not on the
			// SaveDocHandleToPropertyKey switch that ValidateAsync checks; TryGetValue overwrites
			// the empty string set just above.
			if (args.Configuration.TryGetValue(TaskConfiguration.SaveDocHandleToPropertyNameKey, out settingValue))
			{
				optionsSection.Items.Add(new Meldanix.Configuration.Repository.ConfigReport.ConfigReportSettingNameValuePair(
					Strings.GetString("STR_RC_COPY_DOC_HANDLE_TO_PROP2"),
					settingValue));
			}

			results.Add(optionsSection);

			// WorkView Settings
			var workviewSectionHasEntries = false;
			var workviewSection = new Meldanix.Configuration.Repository.ConfigReport.ConfigReportSettingSection(Strings.GetString("STR_RC_WORKVIEW"));

			var waApp = await GetRepositoryItemFromConfigItemIDAsync<Meldanix.Configuration.Repository.Items.WVApplication>(args, TaskConfiguration.WVApplicationIDKey);
			if (waApp != null)
			{
				workviewSectionHasEntries = true;
				workviewSection.Items.Add(new Meldanix.Configuration.Repository.ConfigReport.ConfigReportSettingNameValuePair(
					Strings.GetString("STR_RC_APPLICATION"),
					await waApp.GetNameAsync()));
			}

			var waClass = await GetRepositoryItemFromConfigItemIDAsync<Meldanix.Configuration.Repository.Items.WVClass>(args, TaskConfiguration.WVClassIDKey);
			if (waClass != null)
			{
				workviewSectionHasEntries = true;
				workviewSection.Items.Add(new Meldanix.Configuration.Repository.ConfigReport.ConfigReportSettingNameValuePair(
					Strings.GetString("STR_RC_CLASS"),
					await waClass.GetNameAsync()));
			}

			long mappingType = 0;
			// The stored long is cast to RepositoryItemType and shown with ToString; this row does
			// not set workviewSectionHasEntries, so a mapping type alone, such as the -1 written
			// for folders, never makes the section appear.
			if (args.Configuration.TryGetValue(TaskConfiguration.MappingTypeKey, out mappingType))
			{
				var mappingTypeRepositoryItemType = (Meldanix.Common.Core.Repository.RepositoryItemType)mappingType;
				workviewSection.Items.Add(new Meldanix.Configuration.Repository.ConfigReport.ConfigReportSettingNameValuePair(
					Strings.GetString("STR_RC_WV_OUTLOOKCONSTRAINTMAPPINGTYPE"),
					mappingTypeRepositoryItemType.ToString()));
			}

			var docTypeAssociation = await GetRepositoryItemFromConfigItemIDAsync<Meldanix.Configuration.Repository.Items.WVDocTypeAssociation>(args, TaskConfiguration.WVDocTypeAssociationIDKey);
			if (docTypeAssociation != null)
			{
				workviewSectionHasEntries = true;
				workviewSection.Items.Add(new Meldanix.Configuration.Repository.ConfigReport.ConfigReportSettingNameValuePair(
					Strings.GetString("STR_RC_WV_DOC_TYPE_ASSOC"),
					await docTypeAssociation.GetNameAsync()));
			}

			var attribKeyTypeMap = await GetRepositoryItemFromConfigItemIDAsync<Meldanix.Configuration.Repository.Items.WVAttributeKeyTypeMap>(args, TaskConfiguration.WVAttributeKeyTypeMapIDKey);
			if (attribKeyTypeMap != null)
			{
				workviewSectionHasEntries = true;
				workviewSection.Items.Add(new Meldanix.Configuration.Repository.ConfigReport.ConfigReportSettingNameValuePair(
					Strings.GetString("STR_WFACTION_ATTRIBUTE_KEYTYPE_MAP"),
					await attribKeyTypeMap.GetNameAsync()));
			}

			var waAutoAttach = false;
			// Read by a literal key rather than a TaskConfiguration constant; the bool is shown
			// through ToString, so the value appears unlocalized as "True" or "False".
			if (args.Configuration.TryGetValue("AutoAttachDocumentToObject", out waAutoAttach))
			{
				workviewSectionHasEntries = true;
				workviewSection.Items.Add(new Meldanix.Configuration.Repository.ConfigReport.ConfigReportSettingNameValuePair(
					Strings.GetString("STR_OS_AUTO_DASH_ATTACH"),
					waAutoAttach.ToString()));
			}

			var waAttachToAttr = false;
			if (args.Configuration.TryGetValue(TaskConfiguration.AttachDocumentToDocAttributeKey, out waAttachToAttr))
			{
				workviewSectionHasEntries = true;
				workviewSection.Items.Add(new Meldanix.Configuration.Repository.ConfigReport.ConfigReportSettingNameValuePair(
					Strings.GetString("STR_WV_DOC_ATTRIBUTE_COLON"),
					waAttachToAttr.ToString()));
			}

			var waAttachAttrAddr = string.Empty;
			if (args.Configuration.TryGetValue(TaskConfiguration.DocumentAttributeAddressKey, out waAttachAttrAddr))
			{
				workviewSectionHasEntries = true;
				workviewSection.Items.Add(new Meldanix.Configuration.Repository.ConfigReport.ConfigReportSettingNameValuePair(
					Strings.GetString("STR_RC_WVC_ATTRIBUTE"),
					waAttachAttrAddr));
			}

			// Only added when at least one WorkView item was found, so actions without WorkView
			// settings get no empty section.
			if (workviewSectionHasEntries)
			{
				results.Add(workviewSection);
			}

			return results;
		}
		#endregion
	}

	internal class ValidationService : ValidationServiceBase
	{
		public ValidationService(ConfigurationModule module) : base(module)
		{
		}

		/// <summary>
		/// Runs synchronously and returns a completed task; the cancellation token is not observed.
		/// Every check runs and adds its own issue, so one result can hold several issues.
		/// </summary>
		public override Task<Meldanix.Common.Core.Workflow.Tasks.IValidationResult> ValidateAsync(Meldanix.Common.Core.Repository.ValidationArgs args, CancellationToken cancellation)
		{
			var result = this.Create<Meldanix.Common.Core.Workflow.Tasks.IValidationResult>();

			// Only the key's presence is checked, not its value; SetDefaultConfiguration always
			// writes this key, even as ItemID.None.
			if (!args.Configuration.ContainsKey(TaskConfiguration.DefaultDocumentTypeIDKey))
			{
				result.AddIssue(new ValidationIssues.DocumentTypeIsNotConfiguredIssue(TaskConfiguration.DefaultDocumentTypeIDKey));
			}

			// Check config for "inherit keywords" flag and if "inherit selected keywords" setting holds a valid setting
			args.Configuration.TryGetValue(TaskConfiguration.FlagsKey, out long flags);
			if (FlagUtility.IsFlagSet(flags, DatabaseFlags.ActionFlags.IMPORT_INHERIT_KEYWORDS) &&
				FlagUtility.IsFlagSet(flags, DatabaseFlags.ActionFlags.IMPORT_INHERIT_WF_KEYWORDS))
			{
				// Applies only when both inherit bits are set; a missing array and an empty array
				// both count as no selection.
				if (!args.Configuration.TryGetValue(TaskConfiguration.InheritSelectedKeywordTypesKey, out Meldanix.Common.Core.Configuration.ItemID[] selectedKeywordTypes) || selectedKeywordTypes.Length == 0)
				{
					result.AddIssue(new ValidationIssues.NoKeywordTypesSelectedIssue(TaskConfiguration.InheritSelectedKeywordTypesKey));
				}
			}

			// If property name to save docxhandle to is empty, that is an issue
			var docHandleToProperty = false;
			args.Configuration.TryGetValue(TaskConfiguration.SaveDocHandleToPropertyKey, out docHandleToProperty);
			// The property name is required only while the save-to-property switch is on;
			// IsNullOrEmpty lets a whitespace-only name pass here, though DependencyService skips
			// such names.
			if (docHandleToProperty)
			{
				string propertyName = null;
				args.Configuration.TryGetValue(TaskConfiguration.SaveDocHandleToPropertyNameKey, out propertyName);
				if (StringUtils.IsNullOrEmpty(propertyName))
				{
					result.AddIssue(new ValidationIssues.PropertyNotConfiguredIssue(TaskConfiguration.SaveDocHandleToPropertyNameKey));
				}
			}

			// Check setting for attach criterion if Workview Outlook plus is turned on for this action
			// Either Doctype Association or Attribute Keytype Map is needed, depending on the criterion type
			var criterionType = (Meldanix.Common.Core.Repository.RepositoryItemType)(-1);
			// Falls back to -1 when no mapping type is stored; Convert.ToInt64 accepts whatever
			// numeric type the stored value has before the cast to RepositoryItemType.
			if (args.Configuration.ContainsKey(TaskConfiguration.MappingTypeKey))
			{
				criterionType = (Meldanix.Common.Core.Repository.RepositoryItemType)Convert.ToInt64(args.Configuration[TaskConfiguration.MappingTypeKey]);
			}

			// Example: a stored mapping type equal to WorkViewAttributeKeytypeMap skips this
			// branch and instead requires WVAttributeKeyTypeMapIDKey; for either type, only a
			// stored ItemID is needed, which is not resolved.
			if (criterionType == Meldanix.Common.Core.Repository.RepositoryItemType.WorkViewDocTypeAssociation)
			{
				// Doctype association is needed since it is the mapping type
				if (!args.Configuration.TryGetValue(TaskConfiguration.WVDocTypeAssociationIDKey, out Meldanix.Common.Core.Configuration.ItemID _))
				{
					result.AddIssue(Meldanix.Configuration.Repository.ValidationCategories.TaskConfigurationIssue,
						Strings.GetString("STR_OS_DTA_NOT_CONFIG"),
						Meldanix.Common.Core.Repository.ValidationIssueSeverity.Error,
						Meldanix.Workflow.Tasks.Actions.ImportDocument.TaskConfiguration.WVDocTypeAssociationIDKey);
				}
			}
			else if (criterionType == Meldanix.Common.Core.Repository.RepositoryItemType.WorkViewAttributeKeytypeMap)
			{
				// Attribute keytype map is needed since it is the mapping type
				if (!args.Configuration.TryGetValue(TaskConfiguration.WVAttributeKeyTypeMapIDKey, out Meldanix.Common.Core.Configuration.ItemID _))
				{
					result.AddIssue(Meldanix.Configuration.Repository.ValidationCategories.TaskConfigurationIssue,
						Strings.GetString("STR_OS_ATTRIBKEYTYPEMAP_NOT_CONFIG"),
						Meldanix.Common.Core.Repository.ValidationIssueSeverity.Error,
						Meldanix.Workflow.Tasks.Actions.ImportDocument.TaskConfiguration.WVAttributeKeyTypeMapIDKey);
				}
			}

			var waAttachDocToAttr = false;
			args.Configuration.TryGetValue(TaskConfiguration.AttachDocumentToDocAttributeKey, out waAttachDocToAttr);
			// Attaching to a document attribute needs a non-empty attribute address, otherwise an
			// Error issue is raised against that key.
			if (waAttachDocToAttr)
			{
				string waAttachDocAttrAddr = null;
				args.Configuration.TryGetValue(TaskConfiguration.DocumentAttributeAddressKey, out waAttachDocAttrAddr);
				if (StringUtils.IsNullOrEmpty(waAttachDocAttrAddr))
				{
					result.AddIssue(Meldanix.Configuration.Repository.ValidationCategories.TaskConfigurationIssue,
						Strings.GetString("STR_OS_DOCATTRIB_NOT_CONFIG"),
						Meldanix.Common.Core.Repository.ValidationIssueSeverity.Error,
						Meldanix.Workflow.Tasks.Actions.ImportDocument.TaskConfiguration.DocumentAttributeAddressKey);
				}
			}

			return Task.FromResult(result);
		}

		/// <summary>
		/// Always includes OnBaseThin. With IMPORT_EDIT set, IMPORT_EDIT_IN_BROWSER chooses
		/// Configuration and its absence chooses ImportCriteria; for example, flags holding only
		/// IMPORT_EDIT give OnBaseThin and ImportCriteria, and no stored flags gives OnBaseThin
		/// alone.
		/// </summary>
		public override Task<System.Collections.Generic.IEnumerable<SuspendedTaskType>> GetSuspendedTaskTypesImplAsync(Meldanix.Common.Core.Repository.ValidationArgs args, CancellationToken cancellation)
		{
			var list = new System.Collections.Generic.List<SuspendedTaskType>();
			list.Add(SuspendedTaskType.OnBaseThin);

			if (args.Configuration.TryGetValue(TaskConfiguration.FlagsKey, out long flags))
			{
				var isConfigEdit = FlagUtility.IsFlagSet(flags, DatabaseFlags.ActionFlags.IMPORT_EDIT);
				var isConfigEditInBrowser = FlagUtility.IsFlagSet(flags, DatabaseFlags.ActionFlags.IMPORT_EDIT_IN_BROWSER);

				if (isConfigEdit)
				{
					if (isConfigEditInBrowser)
					{
						list.Add(SuspendedTaskType.Configuration);
					}
					else
					{
						list.Add(SuspendedTaskType.ImportCriteria);
					}
				}
			}

			return Task.FromResult(list as System.Collections.Generic.IEnumerable<SuspendedTaskType>);
		}
	}

	internal class DependencyService : DependencyServiceBase
	{
		public DependencyService(ConfigurationModule module) : base(module)
		{
		}

		/// <summary>
		/// Yields at most one name, the doc-handle property name, when it is stored and not blank;
		/// it does not look at the SaveDocHandleToPropertyKey switch.
		/// </summary>
		public override System.Collections.Generic.IEnumerable<string> GetPropertyNames(Meldanix.Workflow.Tasks.ITaskConfiguration configuration)
		{
			if (configuration.TryGetValue(
				Meldanix.Workflow.Tasks.Actions.ImportDocument.TaskConfiguration.SaveDocHandleToPropertyNameKey, out string propName)
				&& !string.IsNullOrWhiteSpace(propName))
			{
				yield return propName;
			}
		}
	}
}
