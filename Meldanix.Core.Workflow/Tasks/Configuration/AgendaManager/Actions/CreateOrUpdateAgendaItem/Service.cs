/*
 * Defines the workflow action type that creates or updates an agenda item from a document, and
 * checks its saved configuration. Service declares the type through its attributes and
 * constructor, then builds a separate service for each concern. It gives the configuration and
 * report services itself as well as the module. ValidationService reads the form-type setting from
 * the configuration and runs either the legacy key checks or the form-based checks. Each problem
 * is recorded as a MustFix issue through one helper, and the same form-type reading decides
 * whether the data-capture suspended type is reported.
 */
using static Meldanix.Common.Core.WorkflowUtils;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using LocalizationStrings = Meldanix.Localization.Strings;
using CommonTaskTypeAttributes = Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using WorkflowTaskTypeAttributes = Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.AgendaManager.Actions.CreateOrUpdateAgendaItem {
    /// <summary>
    /// The attributes place the type in the document category, allow only document work items, mark
    /// it as an application-data-capture suspended type and assign it to the agenda-minutes owner.
    /// The suspended types reported by ValidationService at run time can still be empty for
    /// form-based configurations.
    /// </summary>
    [CommonTaskTypeAttributes.TaskTypeDocumentCategory]
    [CommonTaskTypeAttributes.SupportsWorkItemContentType( Meldanix.Workflow.WorkItemType.Document )]
    [WorkflowTaskTypeAttributes.SuspendedTaskType( WorkflowTaskTypeAttributes.SuspendedTaskType.ApplicationDataCapture )]
    [WorkflowTaskTypeAttributes.TaskTypeOwner( WorkflowTaskTypeAttributes.TaskTypeOwner.AgendaMinutes )]
    class Service : ServiceBase {
        /// <summary>
        /// Passes the module, the shared ActionTypeID, the localized display name and the Action
        /// task kind to the base; the constructor body adds nothing.
        /// </summary>
        public Service( ConfigurationModule module ) : base( module, ActionTypeID, LocalizationStrings.GetString( "STR_RC_WFACTION_SYS_CREATE_UPDATE_AGENDA_ITEM" ), Meldanix.Workflow.TaskType.Action ) {

        }

        /// <summary>
        /// Computed once by the static initializer from the agenda-item create/update action type,
        /// so every instance uses the same Guid.
        /// </summary>
        public static readonly Guid ActionTypeID = Meldanix.Common.Core.WorkflowUtils.GetActionTypeID( WorkflowTaskTypeAttributes.ActionType.WFActionAgendaItemCreateUpdate );

        public override long HelpTopicID {
            get {
                return 1028;
            }
        }

        /// <summary>
        /// Reports related configuration in dataset-category mode, scoped to the content types this
        /// instance exposes through SupportedWorkItemContentTypes.
        /// </summary>
        public override Meldanix.Common.Core.Workflow.Tasks.TaskTypeRelatedConfigurationInfo RelatedConfigurationInfo {
            get {
                return Meldanix.Common.Core.Workflow.Tasks.TaskTypeRelatedConfigurationInfo.Create( WorkflowTaskTypeAttributes.TaskTypeRelatedConfigurationInfoMode.DatasetCategory, this.SupportedWorkItemContentTypes );
            }
        }

        /// <summary>
        /// Each call builds a new service. The configuration and report services receive this
        /// instance as well as the module, while the validation, dependency and license services
        /// get only the module.
        /// </summary>
        protected override Meldanix.Common.Core.Workflow.Tasks.ITaskTypeConfigurationService2 GetConfigurationService() {
            return new ConfigurationService( Module, this );
        }

        protected override Meldanix.Common.Core.Workflow.Tasks.ITaskTypeValidationService GetValidationService() {
            return new ValidationService( Module );
        }

        protected override Meldanix.Common.Core.Workflow.Tasks.ITaskTypeDependencyService GetDependencyService() {
            return new DependencyService( Module );
        }

        protected override Meldanix.Common.Core.Workflow.Tasks.ITaskTypeLicenseService GetLicenseService() {
            return new LicenseService( Module );
        }

        protected override Meldanix.Common.Core.Workflow.Tasks.ITaskTypeConfigurationReportService GetConfigurationReportService() {
            return new ConfigurationReportService( Module, this );
        }
    }

    /// <summary>
    /// Every check adds to one shared result and mostly keeps going after a failure, so a single
    /// run can list several problems.
    /// </summary>
    class ValidationService : ValidationServiceBase {

        public ValidationService( ConfigurationModule module ) : base( module ) {
        }

        public override async Task<Meldanix.Common.Core.Workflow.Tasks.IValidationResult> ValidateAsync( Meldanix.Common.Core.Repository.ValidationArgs args, CancellationToken cancellation ) {
            
            Meldanix.Common.Core.Workflow.Tasks.IValidationResult result = Create<Meldanix.Common.Core.Workflow.Tasks.IValidationResult>();
            // Configurations without the form-type key are treated as legacy, so older setups keep
            // validating.
            var amFormType = MappingInfo.AMFormTypeEnum.LegacyForm;
            if (args.Configuration.ContainsKey( MappingInfo.AMFormType )) {
                // The TryParse result is ignored; after a failed parse amFormType holds
                // default(AMFormTypeEnum), which is UnityForm, and not LegacyForm.
                Enum<MappingInfo.AMFormTypeEnum>.TryParse( args.Configuration[MappingInfo.AMFormType].ToString(), out amFormType );
            }

            // For example, a value that parses to UnityForm goes to the async form checks, and a
            // configuration without the key gets the four legacy key checks.
            if (amFormType == MappingInfo.AMFormTypeEnum.LegacyForm) {
                this.ValidateLegacyForm( args, result );
            } else if (amFormType == MappingInfo.AMFormTypeEnum.UnityForm) {
                await this.ValidateUnityForm( args, result );
            } else {
                // Reached for any parsed value other than the two handled members, and the result
                // then holds only this error.
                AddErrorToValidationResult( LocalizationStrings.GetString( "STR_FORM_TYPE_NOT_CONFIGURED" ), result );
            }

            return result;
        }

        /// <summary>
        /// Uses the same key and the same legacy default as ValidateAsync, so the suspended type
        /// reported here follows the branch that validation takes.
        /// </summary>
        public override async Task<IEnumerable<Meldanix.Workflow.Tasks.SuspendedTaskType>> GetSuspendedTaskTypesImplAsync( Meldanix.Common.Core.Repository.ValidationArgs args, CancellationToken cancellation ) {
            List<Meldanix.Workflow.Tasks.SuspendedTaskType> result = new List<Meldanix.Workflow.Tasks.SuspendedTaskType>();

            var amFormType = MappingInfo.AMFormTypeEnum.LegacyForm;
            var argsValue = string.Empty;
            if ( args.Configuration.TryGetValue( MappingInfo.AMFormType, out argsValue ) ) {
                // Same parse as in ValidateAsync, here through TryGetValue; a failed parse leaves
                // amFormType at UnityForm.
                Enum<MappingInfo.AMFormTypeEnum>.TryParse( argsValue, out amFormType );
            }

            // Only the legacy form reports the data-capture suspended type; a form-based setup
            // gives an empty list.
            if (amFormType == MappingInfo.AMFormTypeEnum.LegacyForm) {
                result.Add( Meldanix.Workflow.Tasks.SuspendedTaskType.ApplicationDataCapture );
            }

            return result;
        }
        
        private void ValidateLegacyForm( Meldanix.Common.Core.Repository.ValidationArgs args, Meldanix.Common.Core.Workflow.Tasks.IValidationResult result ) {
            // An item passes if either a constant value or a keyword type is configured; the four
            // checks add their errors independently.
            if ( !args.Configuration.ContainsKey( MappingInfo.AMItemTypeValue ) && !args.Configuration.ContainsKey( MappingInfo.AMItemTypeKeyType ) ) {
                // A configuration with none of these keys therefore collects all four errors, in
                // this order.
                AddErrorToValidationResult( LocalizationStrings.GetString( "STR_ADGENDA_ITEM_TYPE_NOT_CONFIGURED" ), result );
            }

            if ( !args.Configuration.ContainsKey( MappingInfo.AMItemIDValue ) && !args.Configuration.ContainsKey( MappingInfo.AMItemIDKeyType ) ) {
                AddErrorToValidationResult( LocalizationStrings.GetString( "STR_ADGENDA_ITEM_PRIKEY_NOT_CONFIGURED" ), result );
            }

            if ( !args.Configuration.ContainsKey( MappingInfo.AMMeetingTypeValue ) && !args.Configuration.ContainsKey( MappingInfo.AMMeetingTypeKeyType ) ) {
                AddErrorToValidationResult( LocalizationStrings.GetString( "STR_MEETING_TYPE_NOT_CONFIGURED" ), result );
            }

            if ( !args.Configuration.ContainsKey( MappingInfo.AMItemTitleValue ) && !args.Configuration.ContainsKey( MappingInfo.AMItemTitleKeyType ) ) {
                AddErrorToValidationResult( LocalizationStrings.GetString( "STR_AGENDA_ITEM_TITLE_NOT_CONFIGURED" ), result );
            }
        }

        /// <summary>
        /// args.Repository is cast to the concrete configuration Repository before loading. A
        /// repository of another type makes the cast throw InvalidCastException instead of adding
        /// an issue.
        /// </summary>
        private async Task ValidateUnityForm( Meldanix.Common.Core.Repository.ValidationArgs args, Meldanix.Common.Core.Workflow.Tasks.IValidationResult result ) {
            var unityFormNotConfigured = false;
            // The form id is read as an IItemID, and only its numeric ID is used to load the form;
            // with no id, no form-specific check runs.
            if ( !args.Configuration.TryGetValue( MappingInfo.AMFormId, out Meldanix.Workflow.Tasks.IItemID formIdObject ) ) {
                unityFormNotConfigured = true;
            } else {
                // A missing form and a missing form id give the same "not configured" error.
                var form = await this.LoadUnityForm( formIdObject.ID, (Meldanix.Configuration.Repository.Repository)args.Repository );
                if ( form != null ) {
                    // Both checks run, so one pass can report every missing field.
                    this.ValidateRequiredFormFields( args, form, result );
                    this.ValidateAttachmentFormFields( args, form, result );
                } else {
                    unityFormNotConfigured = true;
                }
            }

            if ( unityFormNotConfigured ) {
                AddErrorToValidationResult( LocalizationStrings.GetString( "STR_AM_UNITY_FORM_NOT_CONFIGURED" ), result );
            }
        }

        /// <summary>
        /// Wraps the numeric id in an ItemID typed as UnityForm before loading. The caller treats a
        /// null result as a missing form.
        /// </summary>
        private async Task<Meldanix.Configuration.Repository.Items.UnityForm> LoadUnityForm( long formId, Meldanix.Configuration.Repository.Repository repository ) {
            return await Meldanix.Configuration.Repository.Items.UnityForm.FromIDAsync( repository, new Meldanix.Common.Core.Configuration.ItemID( Meldanix.Common.Core.Repository.RepositoryItemType.UnityForm, formId ) );
        }

        /// <summary>
        /// Example: a required keyword field on revision 3 of a form whose MaxRevisionNumber is 3,
        /// sourced from an e-form field, is checked. The same field on revision 2, an optional one,
        /// or one with another source is not.
        /// </summary>
        private void ValidateRequiredFormFields( Meldanix.Common.Core.Repository.ValidationArgs args, Meldanix.Configuration.Repository.Items.UnityForm form, Meldanix.Common.Core.Workflow.Tasks.IValidationResult result ) {

            // Only required keyword fields of the newest revision whose source is a form field
            // need a mapping; earlier revisions are ignored.
            var toValidate = form.Fields
                .Where( x => 
                    x.RevisionID == form.MaxRevisionNumber
                    && x.IsRequired
                    && x.Type == (long)Meldanix.Configuration.Repository.Items.Helpers.UnityFormField.FieldType.Keyword
                    && ( x.Source == (long)Meldanix.Configuration.Repository.Items.Helpers.UnityFormField.KeywordFieldSource.AgendaTypeFromEFormField
                    || x.Source == (long)Meldanix.Configuration.Repository.Items.Helpers.UnityFormField.KeywordFieldSource.EFormField ) )
                .ToList();
            
            foreach(var field in toValidate) {
                // The field's source parameter decides which agenda-item field type it stands for,
                // and that picks the configuration keys checked below.
                var filterParameter = Meldanix.Common.Core.AgendaMinutes.UnityForms.AgendaFormsUtility.GetAgendaItemFormFieldTypeFromFieldSourceParameter( field.FieldSourceParameter );
                string mapToKey;
                string mapToValue;
                // The three known field types use fixed keys; any other field uses per-field keys
                // built from its Key.
                switch (filterParameter) {
                    // Because these keys are fixed, two required fields resolving to the same type
                    // are both satisfied by one mapping.
                    case Meldanix.Common.Core.AgendaMinutes.UnityForms.AgendaItemFormFieldType.AgendaItemType:
                        mapToKey = MappingInfo.AMUnityItemTypeKeyType;
                        mapToValue = MappingInfo.AMUnityItemTypeValue;
                        break;
                    case Meldanix.Common.Core.AgendaMinutes.UnityForms.AgendaItemFormFieldType.MeetingType:
                        mapToKey = MappingInfo.AMUnityMeetingTypeKeyType;
                        mapToValue = MappingInfo.AMUnityMeetingTypeValue;
                        break;
                    case Meldanix.Common.Core.AgendaMinutes.UnityForms.AgendaItemFormFieldType.OwnerGroup:
                        mapToKey = MappingInfo.AMUnityOwnerGroupKeyType;
                        mapToValue = MappingInfo.AMUnityOwnerGroupValue;
                        break;
                    default: 
                        // Example: a field with Key Budget is satisfied by either
                        // AMUnityFieldKeyType followed by Budget or AMUnityFieldValue followed by
                        // Budget. The Key is appended with no separator.
                        mapToKey = MappingInfo.AMUnityFieldKeyType + field.Key;
                        mapToValue = MappingInfo.AMUnityFieldValue + field.Key;
                        break;
                }

                // Either the keyword-type key or the value key satisfies the field.
                if ( !args.Configuration.ContainsKey( mapToKey ) && !args.Configuration.ContainsKey( mapToValue ) ) {
                    // The message names the field by its Key, so each unmapped field produces its
                    // own issue.
                    var errorString = string.Format( LocalizationStrings.GetString( "STR_AM_REQUIRED_FORM_FIELD_NOT_CONFIGURED_FORMAT" ), field.Key );
                    AddErrorToValidationResult( errorString, result );
                }
            }

        }

        /// <summary>
        /// Unlike the required-field check, attachment fields count whether or not they are marked
        /// required. Their doc types are also filtered to the form's newest revision.
        /// </summary>
        private void ValidateAttachmentFormFields(  Meldanix.Common.Core.Repository.ValidationArgs args, Meldanix.Configuration.Repository.Items.UnityForm form, Meldanix.Common.Core.Workflow.Tasks.IValidationResult result ) {
            var attachmentFormFields = form.Fields
                .Where( x => x.RevisionID == form.MaxRevisionNumber && x.Type == (long)Meldanix.Configuration.Repository.Items.Helpers.UnityFormField.FieldType.Attachment )
                .ToList();

            // A form with no attachment field fails at once; the doc-type check below is skipped.
            if ( attachmentFormFields.Count < 1 ) {
                AddErrorToValidationResult( LocalizationStrings.GetString( "STR_AM_NO_FORM_ATTACHMENT_FIELD" ), result );
                return;
            }

            // Starts false, so the error below is added unless some doc type qualifies. For
            // example, a form whose first attachment field allows source documents but restricts
            // types, and whose second field has no newest-revision doc types, still fails.
            var foundUnrestrictedDocTypes = false;
            foreach (var field in attachmentFormFields ) {

                foreach (var docType in field.ConfiguredDocTypes.Where( x => x.RevisionID == form.MaxRevisionNumber ).ToList() ) {
                    // One newest-revision doc type that allows source documents and does not
                    // restrict types is enough for the whole form.
                    if ( docType.AllowSourceOnBase && !docType.RestrictDocumentTypes ) {
                        foundUnrestrictedDocTypes = true;
                        break;
                    }
                }

                // The inner break leaves only the doc-type loop; this stops the field loop as
                // well.
                if ( foundUnrestrictedDocTypes ) {
                    break;
                }
            }

            if (!foundUnrestrictedDocTypes) {
                AddErrorToValidationResult( LocalizationStrings.GetString( "STR_AM_NO_UNRESTRICTED_FORM_ATTACHMENT_FIELD" ), result );
            }
        }

        /// <summary>
        /// All issues share the task-configuration category and the same localized context text,
        /// and differ only in message.
        /// </summary>
        private void AddErrorToValidationResult( string message, Meldanix.Common.Core.Workflow.Tasks.IValidationResult validationResult ) {
            // Every issue is MustFix, so any message added here fails validation.
            validationResult.AddIssue( Meldanix.Configuration.Repository.ValidationCategories.TaskConfigurationIssue, message, Meldanix.Common.Core.Repository.ValidationIssueSeverity.MustFix, LocalizationStrings.GetString( "STR_AM_WORKFLOW_DOCTOR_CONTEXT" ) );
        }
    }
}
