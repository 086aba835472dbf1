/*
 * Defines the Create Note action task type and the services it hands out: Service registers the
 * task under the CreateNote action ID and creates the configuration, validation, dependency and
 * report services, each bound to the same owning module. Every service reads the same flat
 * configuration keys, such as "NoteType", "IsNoteFromProp", "NotePropertyName", "NoteContent", the
 * location and size values, "NotePageOption", "NotePageNum" and "Flags". A key renamed in one
 * class must therefore be renamed in all of them. The report and the validation both branch on
 * IsNoteFromProp: a note either comes from a configured note type or from a named property.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Repository.ConfigReport;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository;
using Meldanix.Configuration.Repository.ConfigReport;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Localization;
using Meldanix.Workflow;
using Meldanix.Workflow.DatabaseFlags;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Actions.CreateNote;
using TaskConfiguration = Meldanix.Workflow.Tasks.Actions.CreateNote.TaskConfiguration;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.CreateNote
{
    /// <summary>
    /// Defines the Create Note task type.
    /// </summary>
    [TaskTypeDocumentCategory]
    [SupportsWorkItemContentType(WorkItemType.Document)]
    [TaskTypeOwner(TaskTypeOwner.Foundation)]
    [SuspendedTaskType(SuspendedTaskType.Dialog)]
    internal class Service : ServiceBase
    {
        /// <summary>The global identifier of create note task type.</summary>
        public static readonly Guid ActionTypeID = WorkflowUtils.GetActionTypeID(ActionType.CreateNote);

        /// <summary>
        /// Constructor infused with the owning module.
        /// </summary>
        /// <param name="module"> The owning module. </param>
        public Service(ConfigurationModule module)
            : base(module, ActionTypeID, Strings.GetString("STR_RC_WFACTION_DOC_CREATENOTE"), TaskType.Action)
        {
        }

        /// <summary>
        /// The Help Topic id for the create note task type.
        /// </summary>
        public override long HelpTopicID => 1027;

        /// <summary>
        /// Returns information about related configuration items for use on the System Readiness Report.
        /// </summary>
        public override TaskTypeRelatedConfigurationInfo RelatedConfigurationInfo =>
            TaskTypeRelatedConfigurationInfo.Create(
                TaskTypeRelatedConfigurationInfoMode.MustHaveIssuesOrBeEnabled,
                this.SupportedWorkItemContentTypes);

        /// <summary>
        /// Returns an instance of <see cref="Meldanix.Common.Core.Workflow.Tasks.ITaskTypeConfigurationService"/> associated with this task type.
        /// </summary>
        /// <returns> An instance of <see cref="Meldanix.Common.Core.Workflow.Tasks.ITaskTypeConfigurationService"/>. </returns>
        protected override ITaskTypeConfigurationService2 GetConfigurationService()
        {
            // The service itself is passed as the owning task type service, so the configuration
            // service is tied back to this Create Note task type.
            return new ConfigurationService(this.Module, this);
        }

        /// <summary>
        /// Returns an instance of <see cref="Meldanix.Common.Core.Workflow.Tasks.ITaskTypeValidationService"/> associated with this task type.
        /// </summary>
        /// <returns> An instance of <see cref="Meldanix.Common.Core.Workflow.Tasks.ITaskTypeValidationService"/>. </returns>
        protected override ITaskTypeValidationService GetValidationService()
        {
            return new ValidationService(this.Module);
        }

        /// <summary>
        /// Returns a collection of task type IDs that are considered 'related' to this task type. 
        /// </summary>
        /// <returns> A task type ID collection. </returns>
        protected override IEnumerable<Guid> GetRelatedTaskTypes()
        {
            // Only the Document Properties action ID is reported as related to this task type.
            return WorkflowUtils.GetActionTypeID(ActionType.DocumentProperties).AsEnumerable();
        }

        /// <summary> Returns an instance of <see cref="Meldanix.Common.Core.Workflow.Tasks.ITaskTypeDependencyService"/> associated with this task type. </summary>
        /// <returns> An instance of <see cref="Meldanix.Common.Core.Workflow.Tasks.ITaskTypeDependencyService"/>. </returns>
        protected override ITaskTypeDependencyService GetDependencyService()
        {
            return new DependencyService(this.Module);
        }

        /// <summary>
        /// Returns an instance of <see cref="Meldanix.Common.Core.Workflow.Tasks.ITaskTypeConfigurationReportService"/> associated with this task type.
        /// </summary>
        /// <returns> An instance of <see cref="Meldanix.Common.Core.Workflow.Tasks.ITaskTypeConfigurationReportService"/>. </returns>
        protected override ITaskTypeConfigurationReportService GetConfigurationReportService()
        {
            // Like the configuration service, the report service receives this task type service
            // as its owner.
            return new ConfigurationReportService(this.Module, this);
        }
    }

    /// <summary>
    /// The service for getting configuration report settings.
    /// </summary>
    internal class ConfigurationReportService : ConfigurationReportServiceBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ConfigurationReportService"/> class.
        /// </summary>
        /// <param name="module">The owning module.</param>
        /// <param name="taskTypeService">The task service that owns this resource.</param>
        public ConfigurationReportService(ConfigurationModule module, ITaskTypeService taskTypeService)
            : base(module, taskTypeService)
        {
        }

        /// <inheritdoc/>
        public override async System.Threading.Tasks.Task<IEnumerable<ConfigReportSetting>> GetSettingItemsAsync(ConfigurationArgs args)
        {
            // These key names must match the keys that ConfigurationService writes and that the
            // dependency and validation services read. The specified page number is read below
            // under the literal key "NotePageNum".
            const string notePageItemName = "NotePageOption";
            const string noteSizeHeightItemName = "NoteSizeHeight";
            const string noteSizeWidthItemName = "NoteSizeWidth";
            const string noteLocVItemName = "NoteLocationVert";
            const string noteLocHItemName = "NoteLocationHorz";
            const string noteContentItemName = "NoteContent";
            const string noteTypeItemName = "NoteType";
            const string flagsItemName = "Flags";
            const string isNoteFromPropItemName = "IsNoteFromProp";
            const string notePropertyNameItemName = "NotePropertyName";

            var settingItems = new List<ConfigReportSetting>();

            // This stays false when the note comes from a property or when the note type can't be
            // resolved, and in both cases the width and height rows are left out of the report.
            bool isAnnotation = false;
            // A true value switches the report to the property branch, which shows the property
            // name instead of a note type.
            args.Configuration.TryGetValue(isNoteFromPropItemName, out bool isNoteFromProperty);
            if (isNoteFromProperty)
            {
                args.Configuration.TryGetValue(notePropertyNameItemName, out string propertyName);
                settingItems.Add(new ConfigReportSettingNameValuePair(
                    Strings.GetString("STR_RC_NOTETYPE"),
                    Strings.GetString("STR_FROM_PROPERTY_PARAM", propertyName)));
            }
            else
            {
                // The note type is looked up from the item ID stored under "NoteType". When the
                // lookup yields null, the row below shows an empty name rather than failing.
                var noteType = await this.GetRepositoryItemFromConfigItemIDAsync(args, noteTypeItemName);
                if (noteType != null)
                {
                    // The resolved item is cast to the repository NoteType class so its
                    // IsAnnotation flag can decide whether size rows are shown.
                    isAnnotation = ((Meldanix.Configuration.Repository.Items.NoteType)noteType).IsAnnotation;
                }

                settingItems.Add(new ConfigReportSettingNameValuePair(
                    Strings.GetString("STR_RC_NOTETYPE"),
                    noteType == null ? string.Empty : await noteType.GetNameAsync()));
            }

            // Content is listed only when the key exists and holds more than whitespace. A value
            // of "   " adds no row.
            if (args.Configuration.TryGetValue(noteContentItemName, out string noteContent) && !string.IsNullOrWhiteSpace(noteContent))
            {
                settingItems.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_NOTECONTENTS"), noteContent));
            }

            // The X and Y labels are literal rather than localized, and both rows are always
            // added, including when the stored value is 0.
            args.Configuration.TryGetValue(noteLocHItemName, out long noteLocationHorz);
            settingItems.Add(new ConfigReportSettingNameValuePair("X", Convert.ToString(noteLocationHorz)));

            args.Configuration.TryGetValue(noteLocVItemName, out long noteLocationVert);
            settingItems.Add(new ConfigReportSettingNameValuePair("Y", Convert.ToString(noteLocationVert)));

            // Width and height matter only for annotation note types. This matches
            // ValidationService, which warns about zero sizes only for those types.
            if (isAnnotation)
            {
                args.Configuration.TryGetValue(noteSizeWidthItemName, out long noteSizeWidth);
                settingItems.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_WF_NOTE_WIDTH"), Convert.ToString(noteSizeWidth)));

                args.Configuration.TryGetValue(noteSizeHeightItemName, out long noteSizeHeight);
                settingItems.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_NOTE_HEIGHT"), Convert.ToString(noteSizeHeight)));
            }

            long notePageOption = 1;
            args.Configuration.TryGetValue(notePageItemName, out notePageOption);

            // The stored long is cast directly to the enum. A number with no matching member still
            // casts, and ConvertNotePageOptionToString then falls back to the first-page text.
            var opt = (TaskConfiguration.NotePageOptionEnum)notePageOption;

            var notePageOptString = ConvertNotePageOptionToString(opt);

            // For a specified page, the page number is appended to the option text. For example,
            // NotePageNum 3 produces "<specified-page text>: 3".
            if (opt == TaskConfiguration.NotePageOptionEnum.SpecifiedPage)
            {
                long specificPage = 1;
                args.Configuration.TryGetValue("NotePageNum", out specificPage);

                notePageOptString = $"{notePageOptString}: {Convert.ToString(specificPage)}";
            }

            // Exactly one page-placement row is added, whichever option is set.
            settingItems.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_PLACE_NOTE_ON_PAGE"), notePageOptString));

            // "Flags" is a bit field. The two checkboxes below test the PresentForEdits and
            // AllowCancel bits of the same value, and these are also two of the bits that make
            // ValidationService report a dialog.
            args.Configuration.TryGetValue(flagsItemName, out long flags);
            settingItems.Add(new ConfigReportSettingCheckBox(
                Strings.GetString("STR_RC_WF_DISPLAY_NOTE_TEXT_FOR_EDIT"),
                FlagUtility.IsFlagSet(flags, ActionFlags.PresentForEdits)));

            settingItems.Add(new ConfigReportSettingCheckBox(
                Strings.GetString("STR_OS_WF_ALLOW_USER_TO_CANCEL"),
                FlagUtility.IsFlagSet(flags, ActionFlags.AllowCancel)));

            // The order of rows is fixed: note type, optional content, X, Y, optional width and
            // height, page placement, then the two flag checkboxes.
            return settingItems;
        }

        /// <summary>
        /// Maps each page option to its localized label for the report.
        /// </summary>
        private string ConvertNotePageOptionToString(TaskConfiguration.NotePageOptionEnum opt)
        {
            switch (opt)
            {
                case TaskConfiguration.NotePageOptionEnum.First:
                    return Strings.GetString("STR_WF_FIRST_PAGE");
                case TaskConfiguration.NotePageOptionEnum.Current:
                    return Strings.GetString("STR_WF_CURRENT_PAGE");
                case TaskConfiguration.NotePageOptionEnum.FirstNonBlank:
                    return Strings.GetString("STR_WF_FIRST_NONBLANK_PAGE");
                case TaskConfiguration.NotePageOptionEnum.Last:
                    return Strings.GetString("STR_WF_LAST_PAGE");
                case TaskConfiguration.NotePageOptionEnum.Prompt:
                    return Strings.GetString("STR_WF_PROMPT_FOR_PAGE");
                case TaskConfiguration.NotePageOptionEnum.SpecifiedPage:
                    return Strings.GetString("STR_WF_SPECIFIED_PAGE");
            }

            // Reached for any value that matches none of the cases above, so an out-of-range
            // stored option is shown as first page.
            return Strings.GetString("STR_WF_FIRST_PAGE");
        }
    }

    /// <summary>
    /// The service for getting/settings configuration for a <see cref="TaskConfiguration"/>.
    /// </summary>
    internal class ConfigurationService : ConfigurationServiceBase<TaskConfiguration>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ConfigurationService"/> class.
        /// </summary>
        /// <param name="module">The owning module.</param>
        /// <param name="taskTypeService">The task service that owns this resource.</param>
        public ConfigurationService(ConfigurationModule module, ITaskTypeService taskTypeService)
            : base(module, taskTypeService)
        {
        }

        /// <inheritdoc/>
        public override bool SupportsPropertyBags => true;

        /// <inheritdoc/>
        public override void SetDefaultConfiguration(ConfigurationArgs args)
        {
            // Location and size values are stored as long (0L) because the report and validation
            // read them back as long. Zero width or height makes validation warn for annotation
            // note types until real sizes are set.
            args.Configuration.Set("NoteLocationHorz", 0L);
            args.Configuration.Set("NoteLocationVert", 0L);
            args.Configuration.Set("NoteSizeWidth", 0L);
            args.Configuration.Set("NoteSizeHeight", 0L);

            // The page option default is stored as 0L. What it means depends on which
            // NotePageOptionEnum member has the value 0.
            args.Configuration.Set("NotePageOption", 0L);
        }
    }

    /// <summary>
    /// Dependency service for the create note task type.
    /// </summary>
    internal class DependencyService : DependencyServiceBase
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="module"> The owning module. </param>
        public DependencyService(ConfigurationModule module) : base(module)
        {
        }

        /// <inheritdoc />
        public override System.Threading.Tasks.Task<IEnumerable<ItemID>> GetDependenciesAsync(IRepository repository, ITaskConfiguration configuration, CancellationToken cancellation)
        {
            // Dependencies come only from tokens inside the note content. The note type and the
            // property name are not reported as dependencies here.
            const string noteContentItemName = "NoteContent";

            // Content that is present is parsed for tokens by the base class helper, and the
            // helper's result is returned as a completed task.
            if (configuration.TryGetValue(noteContentItemName, out string noteContent))
            {
                var dependencies = DependencyServiceBase.GetDependenciesFromTokens(noteContent);
                return System.Threading.Tasks.Task.FromResult(dependencies);
            }
            else
            {
                // Without a "NoteContent" key, the task reports no dependencies.
                return System.Threading.Tasks.Task.FromResult(Enumerable.Empty<ItemID>());
            }
        }

        /// <inheritdoc/>
        public override IEnumerable<string> GetPropertyNames(ITaskConfiguration configuration)
        {
            // Property names come from two sources: the explicit NotePropertyName, if it isn't
            // blank, then the names found in content tokens. This method doesn't remove duplicates
            // between the two sources.
            const string notePropertyName = "NotePropertyName";
            const string noteContentItemName = "NoteContent";
            if (configuration.TryGetValue(notePropertyName, out string value) && !string.IsNullOrWhiteSpace(value))
            {
                // This is an iterator, so the configuration is read only when the caller
                // enumerates the result, not when the method is called.
                yield return value;
            }

            if (configuration.TryGetValue(noteContentItemName, out string noteContent))
            {
                // Each property name referenced by a token in the note content is yielded after
                // the explicit property name.
                foreach (var propName in GetPropertyNamesFromTokens(noteContent))
                {
                    yield return propName;
                }
            }
        }
    }

    /// <summary>
    /// Validation service for the create note task type.
    /// </summary>
    internal class ValidationService : ValidationServiceBase
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="module"> The owning module. </param>
        public ValidationService(ConfigurationModule module) : base(module)
        {
        }

        /// <inheritdoc />
        public override async System.Threading.Tasks.Task<IValidationResult> ValidateAsync(ValidationArgs args, CancellationToken cancellation)
        {
            const string noteTypeItemName = "NoteType";
            const string noteWidthItemName = "NoteSizeWidth";
            const string noteHeightItemName = "NoteSizeHeight";
            const string noteProperyItemName = "NotePropertyName";
            const string isNoteFromPropItemName = "IsNoteFromProp";

            // The result is created through the base class factory. Issues are added to it below,
            // and it may be returned with none.
            var result = this.Create<IValidationResult>();

            args.Configuration.TryGetValue(isNoteFromPropItemName, out bool isFromProp);
            if (!isFromProp)
            {
                // A missing NoteType key and a DatabaseID of 0 are treated the same way. Both
                // produce an error, and the method returns at once, so the annotation size checks
                // never run.
                if (!args.Configuration.TryGetValue(noteTypeItemName, out ItemID noteTypeID) || noteTypeID.DatabaseID == 0)
                {
                    result.AddIssue(ValidationCategories.TaskConfigurationIssue, Strings.GetString("STR_RC_WF_NO_NOTE_TYPE"), ValidationIssueSeverity.Error, noteTypeItemName);
                    return result;
                }
                else
                {
                    // The repository is cast to the concrete Repository type so the typed NoteType
                    // lookup can be used with the cancellation token.
                    var noteType = await ((Meldanix.Configuration.Repository.Repository)args.Repository).TryGetRepositoryItemAsync<Meldanix.Configuration.Repository.Items.NoteType>(noteTypeID, cancellation);

                    // When the note type can't be found, the size checks are skipped without
                    // adding an issue.
                    if (noteType != null && noteType.IsAnnotation)
                    {
                        args.Configuration.TryGetValue(noteWidthItemName, out long noteWidth);

                        // Width and height are checked separately, so an annotation type
                        // configured with neither can collect two warnings.
                        if (noteWidth == 0)
                        {
                            result.AddIssue(ValidationCategories.TaskConfigurationIssue, Strings.GetString("STR_NOTE_WIDTH_NOT_CONFIGURED"), ValidationIssueSeverity.Warning, "NoteWidth");
                        }

                        args.Configuration.TryGetValue(noteHeightItemName, out long noteHeight);

                        if (noteHeight == 0)
                        {
                            // These are warnings rather than errors, so a zero size doesn't block
                            // the configuration the way a missing note type does.
                            result.AddIssue(ValidationCategories.TaskConfigurationIssue, Strings.GetString("STR_NOTE_HEIGHT_NOT_CONFIGURED"), ValidationIssueSeverity.Warning, "NoteHeight");
                        }
                    }
                }
            }
            else
            {
                // In property mode, only the property name is checked. A null, empty or whitespace
                // name adds a PropertyNotConfiguredIssue keyed on "NotePropertyName".
                args.Configuration.TryGetValue(noteProperyItemName, out string prop);
                if (string.IsNullOrWhiteSpace(prop))
                {
                    result.AddIssue(new ValidationIssues.PropertyNotConfiguredIssue(noteProperyItemName));
                }
            }

            // At most one error can be present, because the missing-note-type case returns early.
            // Otherwise the result holds zero to two warnings, or at most one property issue.
            return result;
        }

        /// <inheritdoc />
        public override System.Threading.Tasks.Task<IEnumerable<SuspendedTaskType>> GetSuspendedTaskTypesImplAsync(ValidationArgs args, CancellationToken cancellation)
        {
            // Decides whether the task needs a dialog when it runs. The list holds either nothing
            // or a single Dialog entry.
            var renderedTags = new List<SuspendedTaskType>();

            long notePageOption = 1;
            args.Configuration.TryGetValue("NotePageOption", out notePageOption);

            long opt = notePageOption;

            // Prompting for a page and placing the note on the current page are the two page
            // options that lead to a dialog. Other page options don't.
            bool promptForPage = opt == (long)TaskConfiguration.NotePageOptionEnum.Prompt;
            bool currentPage = opt == (long)TaskConfiguration.NotePageOptionEnum.Current;
            args.Configuration.TryGetValue("Flags", out long flags);
            bool presentForEdits = FlagUtility.IsFlagSet(flags, ActionFlags.PresentForEdits);
            bool allowCancel = FlagUtility.IsFlagSet(flags, ActionFlags.AllowCancel);

            // Any one of the four conditions is enough, and Dialog is added only once. For
            // example, the First page option with only the AllowCancel bit set yields [Dialog],
            // while no matching option and no matching bits yield an empty list.
            if (promptForPage || currentPage || presentForEdits || allowCancel)
            {
                renderedTags.Add(SuspendedTaskType.Dialog);
            }

            // The list is cast to IEnumerable so that Task.FromResult produces
            // Task<IEnumerable<SuspendedTaskType>>. Task isn't covariant, so a Task<List<...>>
            // wouldn't match the return type.
            return System.Threading.Tasks.Task.FromResult((IEnumerable<SuspendedTaskType>)renderedTags);
        }
    }
}
