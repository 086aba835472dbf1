using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Common.Core.AgendaMinutes.UnityForms;
using Meldanix.Common.Core.UnityForms;
using Meldanix.Common.Core.UnityForms.Translations;
using Meldanix.Common.Forms;
using Meldanix.Common.Forms.Security;
using Meldanix.Core.Configuration;
using Meldanix.Core.Forms.Data;
using Meldanix.Core.Signatures;
using FenteLor;

namespace Meldanix.Core.Forms {
    /// <summary>
    /// A base class for Publishing <see cref="UnityForm"/>s to the DB.
    /// </summary>
    public abstract class UnityFormPublisherBase : ILockable {
        private readonly ISignatureDataAccess _signatureDataAccess;
        private long _lockKeyID;

        /// <summary>
        /// Used for database operations
        /// </summary>
        protected UnityFormDataAccess _formDataAccess {
            get;
        }

        protected Session Session { get; }

        /// <summary>
        /// Instantiates a Form Publisher
        /// </summary>
        /// <param name="session">The user session to use when accessing the database</param>
        public UnityFormPublisherBase(Session session) {
            this.Session = session;
            _formDataAccess = new UnityFormDataAccess(session.DataSourceName);
            _signatureDataAccess = SignatureDataAccessRegistry.Instance.GetService().Create(session.DataSourceName);
        }

        /// <summary>
        /// <para>Performs preparation (validation, lock and stored DB objects retrieval) and then calls the publish/save method for the form supplied.</para>
        /// <para>After executing the given action, the form template lock is removed.</para>
        /// </summary>
        /// <param name="form">The Form to publish</param>
        /// <param name="template">The Template to publish</param>
        /// <param name="securityManager">The Form Security Manager to publish or save</param>
        /// <param name="saveForm">Flag to indicate whether to save or publish</param>
        /// <param name="unlockAfterPublish">When true, the form is unlocked after publish. Default false.</param>
        public void PublishForm(UnityForm form, Template template, FormSecurityManager securityManager, bool saveForm, bool unlockAfterPublish = false) {
            // Validation runs before any lock or insert, so an invalid design throws
            // NotSupportedException with nothing written and no lock taken.
            ValidateFormConfiguration(form, template);

            // ID is 0 for a brand-new draft or published form.
            // RevisionNum is 0 for a brand-new draft but not for a brand-new published form.

            bool isNewFormOrNewDraft;
            // A new draft needs both ID and RevisionNum at 0, while a new published form needs
            // only ID at 0, because a brand-new published form already carries a revision number.
            if(saveForm) {
                // If we're trying to save a form, then it may be a brand-new draft.
                isNewFormOrNewDraft = IsNewDraft(form);
            } else {
                // If we're trying to publish a form, then it may be a brand-new
                // published form.
                isNewFormOrNewDraft = IsNewForm(form);
            }

            // A form not yet stored has no template row for another user to edit, so the inserts
            // run without a lock.
            if(isNewFormOrNewDraft) {
                // So we don't have to use a lock.
                PublishFormInserts(form, template, securityManager, saveForm);
            } else {
                // Disposing the returned lock releases it even when an insert throws. The template
                // lock taken by Utility.LockFormTemplate stays in place unless unlockAfterPublish
                // is set.
                using(LockFormTemplate(form)) {
                    PublishFormInserts(form, template, securityManager, saveForm);
                }
                // This runs only after the inserts succeed, so a failed publish leaves the
                // template locked.
                if(unlockAfterPublish) {
                    UnlockFormTemplate(form);
                }
            }

            // Cached field app configuration would go stale once the form changes, so it is
            // dropped on every successful publish or save.
            ClearBriefcaseConfigurationDataSourceCache();
        }

        /// <summary>
        /// Inserts all the necessary objects within the Form model into the database to publish or save the form
        /// </summary>
        /// <param name="unityForm">The Form to be inserted</param>
        /// <param name="formTemplate">The Form Template to be inserted</param>
        /// <param name="formSecurityManager">The Form Security Model to be inserted</param>
        /// <param name="saveForm">Flag to indicate whether the form is being saved as a draft or published</param>
        public void PublishFormInserts(UnityForm unityForm, Template formTemplate, FormSecurityManager formSecurityManager, bool saveForm) {
            // Insert Form Template Document
            // Insert Form Header and New Revision Row, Draft Flag, UFNum
            InsertFormHeaderAndRevision(unityForm, formTemplate, saveForm);

            // Signature definitions
            InsertSignatureDefinitions(unityForm);

            // Insert all Fields
            InsertFields(unityForm);

            // Attachments
            InsertAttachmentConfiguration(unityForm);

            // Insert all Calculated Fields associated with this Form
            InsertCalculatedFields(unityForm);

            // Insert Signature Fields (Handle auxs)
            InsertSignatureFieldConfigurations(unityForm);

            // Misc field updates - Read Only, Hidden & Tab Stop
            // Also update the Form Security. We need the template to build these
            InsertFieldVisualsAndSecurity(unityForm, formTemplate, formSecurityManager);

            // Auto Fills, Reverse Lookups, etc
            InsertSystemActions(unityForm);

            // Custom Actions, Conditions, Td Client Instructions
            InsertCustomActions(unityForm);

            // Translations
            InsertTranslations(unityForm);

            // Integrations
            // If not a draft, but supports integrations, since drafts don't have a FormUFID
            if(!saveForm) {
                // Drafts have no FormUFID, so integrated fields are written only when publishing.
                InsertIntegratedFields(unityForm);
            }
        }

        /// <summary>
        /// Inserts the system actions for the form - auto fills, reverse lookups, barcodes
        /// </summary>
        /// <param name="form"></param>
        private void InsertSystemActions(UnityForm form) {
            InsertAutoFillActions(form);
            InsertReverseLookupActions(form);
            InsertReadBarcodeActions(form);
        }

        private void InsertFieldVisualsAndSecurity(UnityForm form, Template template, FormSecurityManager formSecurityManager) {
            InsertFormFieldVisuals(form, template);
            InsertFormSecurityRecords(form, template, formSecurityManager);
        }

        /// <summary>
        /// The template document is stored first because its new document ID goes into the header
        /// and revision row.
        /// </summary>
        private void InsertFormHeaderAndRevision(UnityForm formmodel, Template template, bool saveForm = false) {
            formmodel.TemplateDocumentID = StoreTemplateIntoOnBase(formmodel, template);
            InsertFormHeaderAndRevision(formmodel, saveForm);
        }

        /// <summary>
        /// This must run before InsertSignatureFieldConfigurations, because the sig field rows are
        /// mapped from SignatureDefinition.ID and a negative ID marks a definition that is not
        /// stored yet.
        /// </summary>
        private void InsertSignatureDefinitions(UnityForm form) {
            foreach(SignatureFormField signatureField in form.Signatures) {
                if(signatureField.SignatureDefinition != null && signatureField.SignatureDefinition.ID < 0) {
                    // The sigdefnum was negative, so create a new one.
                    signaturedefinition tempSD = new signaturedefinition() {
                        itemtypenum = form.ObjectTypeID,
                        hashtype = 1,
                        signaturetypenum = 1,
                        sigdefinitionname = signatureField.SignatureDefinition.Name
                    };
                    InsertSignatureDefinition(tempSD);
                    // The definition's ID is replaced with the number the insert assigned, so
                    // later mapping points at the stored row.
                    signatureField.SignatureDefinition.ID = tempSD.sigdefnum;
                }
            }
        }

        private void InsertSignatureFieldConfigurations(UnityForm form) {
            foreach(SignatureFormField signatureField in form.Signatures) {
                foreach(ufsigfields sigfield in FormMapper.MapSignatureFormFieldConfigurationToSigFields(form, signatureField)) {
                    InsertSigFields(sigfield);
                }
            }
        }

        /// <summary>
        /// Translations are carried over from the previous revision to the new one. A brand-new
        /// form has no earlier revision, so it is skipped.
        /// </summary>
        private void InsertTranslations(UnityForm form) {
            // Only update if this isn't a brand new form.
            // Current revision num is actually the revision number we are NOT going to get,
            // so subtract one to get the true current revision number.
            long lastRevision = form.MaxRevisionNum - 1;
            // For example, a MaxRevisionNum of 4 means revision 3 is read and its references are
            // rewritten to revision 4. A MaxRevisionNum of 1 or less gives a lastRevision of 0 or
            // less, so nothing is copied.
            if(lastRevision > 0) {
                // Get translations from UFString + Locales
                IList<TranslationLocale> translatedLocales = GetTranslatedLocalesForRevision(form, lastRevision);
                // If we have locales, we have translated strings in the old revision
                // Get translations + string refs
                List<FormTranslationChange> updateReferences = new List<FormTranslationChange>();
                // The delete lists are passed empty, so strings and references that are dropped
                // are left out of the copy rather than deleted.
                List<FormTranslationChange> deleteReferences = new List<FormTranslationChange>();
                List<ufstring> deleteStrings = new List<ufstring>();
                IList<uflocale> localeCopies = BuildLocaleList(translatedLocales, form);
                foreach(Tuple<ufstring, IList<ufstringref>> translation in GetTranslationTableByFormIDAndRevision(form, lastRevision)) {
                    // Determine which string references are NOT for elements
                    // Those are orphaned, no longer needed
                    // Add all other string references to be written to the database
                    // Update form rev on all of them
                    List<ufstringref> stringRefCopies = BuildNewStringReferenceList(translation.Item2, form);
                    // Mappings are irrelevant until we support custom tables
                    List<FormTranslationReferenceUpdate> stringRefMapCopies = new List<FormTranslationReferenceUpdate>();
                    FormTranslationChange stringAndRefs = new FormTranslationChange(translation.Item1, stringRefCopies, stringRefMapCopies);
                    updateReferences.Add(stringAndRefs);
                }
                FormTranslationChangeSet changeSet = new FormTranslationChangeSet(deleteReferences, updateReferences, localeCopies, deleteStrings);
                UpdateTranslationsAndReferences(changeSet);
            }
        }

        private void InsertIntegratedFields(UnityForm form) {
            // Update the form definition fields with the new values
            if(form.IntegratedTemplates != null && form.IntegratedTemplates.HasItems() && DataSourceTypeTraits.SupportsIntegrations(form.DataSourceType, FormType.InternetForm)) {
                UpdateIntegratedFormFields(form);
            }
        }

        /// <summary>
        /// The checks run in this order, and the first failure throws and stops the publish.
        /// </summary>
        private void ValidateFormConfiguration(UnityForm form, Template template) {
            ValidateFormControls(form, template);
            ValidateFormCustomActions(form);
            ValidateFields(form, template);
            ValidateFormSystemProperties(form);
            ValidateWorkflowPropertyName(form);
            ValidateAgendaItemForm(form, template);
            ValidateStoreImageCopy(form);
        }

        private static void ValidateStoreImageCopy(UnityForm form) {
            var doesDataSourceSupportStoreCopyAsImage = DataSourceTypeTraits.SupportsStoreCopyAsImage(form.DataSourceType, form.Type);
            bool storeImageCopy = form.StoreImageCopyOnSubmit;

            if(!doesDataSourceSupportStoreCopyAsImage && storeImageCopy) {
                ThrowException($"The Forms DataSourceType: {form.DataSourceType}, does not support the Store Image Copy On Submit option.");
            }
            if(storeImageCopy && form.ConvertToImageDocumentTypeID <= 0) {
                ThrowException("No Document Type is configured for the image Document to be copied");
            }
        }

        private static void ValidateWorkflowPropertyName(UnityForm form) {
            // The callback throws on the first invalid name, so only one error is reported.
            WorkflowPropertiesValidation.ValidateWorkflowPropertyNames(form.Fields, (field, errorMessage) => {
                throw new NotSupportedException("Workflow property name is not valid: '" + errorMessage + "'");
            });
        }

        private static void ValidateFields(UnityForm form, Template template) {
            FieldSourcePropertyProvider fieldSourceProvider = DataSourceTypeTraits.GetFieldSourceProvider(form.DataSourceType, FormType.InternetForm);
            CheckIfFieldSourceIsValid(form.Fields, form, template, fieldSourceProvider);
            CheckIfRepeaterSourceIsValid(form.Repeaters, form, template, fieldSourceProvider);
            CheckIfAttachmentFieldConfigurationComplete(form.AttachmentFields, form, template);
        }

        private static void CheckIfRepeaterSourceIsValid(IEnumerable<RepeaterFormField> fields,
            UnityForm form, Template template, FieldSourcePropertyProvider provider) {
            foreach(RepeaterFormField repeaterField in fields) {
                // The repeater itself is checked as a data field before its child fields.
                CheckIfFieldSourceIsValid((DataFormField)repeaterField, form, template, provider);
                CheckIfFieldSourceIsValid(repeaterField.Fields, form, template, provider);
            }
        }

        private static void CheckIfFieldSourceIsValid(IEnumerable<FormField> fields,
            UnityForm form, Template template, FieldSourcePropertyProvider provider) {
            foreach(FormField field in fields) {
                // Every field is cast to DataFormField, so a field of any other type raises
                // InvalidCastException here.
                CheckIfFieldSourceIsValid((DataFormField)field, form, template, provider);
                CheckIfFieldSourceIsFullyConfigured(field, form, template);
            }
        }

        private static void CheckIfFieldSourceIsFullyConfigured(FormField field, UnityForm form, Template template) {
            // A Workflow Property source must say what happens when the property value can't be
            // converted, so Unspecified is rejected.
            if(field.FieldSource == (long)FieldSource.WorkflowProperty && field.ConvertFallback == ConvertValueFallback.Unspecified) {
                ControlBase control = GetControlBase(field.ID, form, template);
                ThrowException("Form template '" + form.Title + "' contains a control '" + control.GetPlainTextLabel() + "' (" + control.ID +
                               ") with a field source set to Workflow Property but it doesn't have an action set for invalid property value.");
            }
        }

        private static void CheckIfFieldSourceIsValid(DataFormField field, UnityForm form, Template template, FieldSourcePropertyProvider provider) {
            if(!provider.IsFieldSourceSupported((FieldSource)field.FieldSource)) {
                ControlBase control = GetControlBase(field.ID, form, template);
                ThrowException("Unsupported field source found on control '" + control.GetPlainTextLabel() + "' (" + control.ID +
                               ") on the form template '" + form.Title + "'");
            }
        }

        private static void CheckIfAttachmentFieldConfigurationComplete(IEnumerable<AttachmentFormField> fields, UnityForm form, Template template) {
            foreach(AttachmentFormField field in fields) {
                foreach(AttachmentType attachmentType in field.AttachmentTypes) {
                    if(!attachmentType.HasSource) {
                        ControlBase control = GetControlBase(field.ID, form, template);
                        ThrowException("Attachment Type for '" + attachmentType.DisplayName + "' on control '" + control.GetPlainTextLabel() +
                                       "' (" + control.ID + ") on the form template '" + form.Title + "' has no attachment source configured.");
                    }
                }
            }
        }

        private static void ValidateFormControls(UnityForm form, Template template) {
            foreach(ControlBase control in template.Controls) {
                if(!UnityFormUtility.IsControlSupportedByTargetType(control.GetType(), form.DataSourceType)) {
                    ThrowException("Unsupported control '" + control.GetPlainTextLabel() + "' (" + control.ID + ") found on the form template '" + form.Title + "'");
                }
            }
        }

        private static void ValidateAgendaItemForm(UnityForm form, Template template) {
            if(DataSourceTypeTraits.CanCreateAgendaHtmlForms(form.DataSourceType, FormType.InternetForm)) {
                List<AgendaItemFormControlValidationError> result = AgendaFormsUtility.ValidateAgendaItemForm(template.Controls.OfType<BoundControl>(), form);
                // Only the first agenda validation error is reported.
                if(result.Count > 0) {
                    ThrowException(result[0].ErrorString);
                }
            }
        }

        private void ValidateFormCustomActions(UnityForm form) {
            CustomActionDesignProvider customActionProvider = DataSourceTypeTraits.GetCustomActionProvider(form.DataSourceType, FormType.InternetForm);
            foreach(Meldanix.Common.Core.UnityForms.CustomActions.IFormCustomAction iCustomAction in form.CustomActions) {
                foreach(Meldanix.Common.Core.UnityForms.CustomActions.IFormCondition iCondition in iCustomAction.AllConditions) {
                    Meldanix.Common.Core.UnityForms.CustomActions.Condition condition = (Meldanix.Common.Core.UnityForms.CustomActions.Condition)iCondition;
                    // The licence check is passed as a delegate, so the provider can call it only
                    // for conditions that need a licence.
                    if(!customActionProvider.IsConditionSupported(condition.Type, IsConditionLicensed)) {
                        ThrowException("Unsupported condition type '" + customActionProvider.GetConditionDisplayName(condition.Type) +
                                       "' found on custom action '" + iCustomAction.Name + "' on the form template '" + form.Title + "'");
                    }
                }
            }
        }

        private static void ValidateFormSystemProperties(UnityForm form) {
            SystemPropertyToolboxProvider systemPropertyProvider = DataSourceTypeTraits.GetSystemPropertyProvider(form.DataSourceType, FormType.InternetForm);
            foreach(FormField fieldOnForm in form.Fields) {
                if(systemPropertyProvider.IsSystemProperty(fieldOnForm)) {
                    // FieldSourceParameter of a system property field must hold a whole number, or
                    // long.Parse throws FormatException.
                    DocumentProperty sys = (DocumentProperty)long.Parse(fieldOnForm.FieldSourceParameter);
                    if(!systemPropertyProvider.IsSystemPropertySupported(sys)) {
                        ThrowException("Unsupported property '" + sys.GetName() + "' found on the form template '" + form.Title + "'");
                    }
                }
            }
        }

        private static ControlBase GetControlBase(string fieldID, UnityForm form, Template template) {
            ControlBase control;
            // This throws when the control is missing, so a caller always gets a non-null control
            // back.
            if(!template.TryGetControlByID(fieldID, out control)) {
                ThrowException("Unable to find control with ID '" + fieldID + "' on form template '" + form.Title + "'");
            }
            return control;
        }

        private static void ThrowException(string message) {
            throw new NotSupportedException(message);
        }

        private bool IsConditionLicensed() {
            return WorkflowServerUtils.IsWorkflowLicensed(Session.DataSourceName);
        }

        private void ClearBriefcaseConfigurationDataSourceCache() {
            DataSource.GetCache(this.Session.DataSourceName).RemoveItem(CacheKey.FieldAppConfigHashDictionary, true);
        }

        /// <summary>
        /// Defines if the given form hasn't been stored in the DB.
        /// </summary>
        /// <param name="form">The Form to test</param>
        /// <returns>True if the form doesn't have a revision nor is a draft.</returns>
        public static bool IsNewForm(UnityForm form) {
            return form.ID == 0;
        }

        private static bool IsNewDraft(UnityForm form) {
            // A published new form has a RevisionNum other than 0, so this is stricter than
            // IsNewForm.
            return form.ID == 0 && form.RevisionNum == 0;
        }

        private static List<ufstringref> BuildNewStringReferenceList(IList<ufstringref> existingStringRefs, UnityForm form) {
            List<ufstringref> copies = new List<ufstringref>();
            FormVisual visual = default(FormVisual);
            foreach(ufstringref stringRef in existingStringRefs) {
                UnityFormStringType type = (UnityFormStringType)stringRef.ufstringtype;
                // Only element references whose field key still has a visual on the form are kept.
                // Other references are dropped from the new revision.
                if(TranslationReference.GetIsElementReference(type) && form.TryGetVisual(stringRef.uffieldkey, out visual)) {
                    // We are only concerned with element references.
                    // Translated form rights aren't part of this redo
                    stringRef.formrevnum = form.MaxRevisionNum;
                    copies.Add(stringRef);
                }
            }
            return copies;
        }

        private static List<uflocale> BuildLocaleList(IList<TranslationLocale> translatedLocales, UnityForm form) {
            List<uflocale> copies = new List<uflocale>();
            foreach(TranslationLocale locale in translatedLocales) {
                uflocale copy = new uflocale() {
                    lcid = locale.LCID,
                    ufformnum = locale.FormID,
                    formrevnum = form.MaxRevisionNum,
                    localename = locale.LocaleName
                };
                copies.Add(copy);
            }
            return copies;
        }

        #region ILockable Implementation

        long ILockable.LockKeyID {
            get { return _lockKeyID; }
        }

        LockType ILockable.LockType {
            get { return LockType.UnityFormTemplate; }
        }

        DateTime ILockable.LockTime {
            // This reports the current time on every read instead of when the lock was taken.
            get { return DateTime.Now; }
        }

        #endregion ILockable Implementation

        #region Database interaction methods

        /// <summary>
        /// Inserts the calculated fields for a form
        /// </summary>
        /// <param name="form">Form to insert into the database</param>
        protected virtual void InsertCalculatedFields(UnityForm form) {
            _formDataAccess.InsertCalculatedFieldsAndExpressions(FormMapper.GetCalculatedFieldsDataObjectList(form));
        }

        /// <summary>
        /// Inserts the read barcode actions for a form
        /// </summary>
        /// <param name="form">Form to insert into the database</param>
        protected virtual void InsertReadBarcodeActions(UnityForm form) {
            _formDataAccess.InsertReadBarcodeActions(form);
        }

        /// <summary>
        /// Inserts the reverse lookup actions for a form
        /// </summary>
        /// <param name="form">Form to insert into the database</param>
        protected virtual void InsertReverseLookupActions(UnityForm form) {
            _formDataAccess.InsertReverseLookupActions(form);
        }

        /// <summary>
        /// Inserts the auto fill actions for a form
        /// </summary>
        /// <param name="form">Form to insert into the database</param>
        protected virtual void InsertAutoFillActions(UnityForm form) {
            _formDataAccess.InsertAutoFillActions(form);
        }

        /// <summary>
        /// Inserts the Form Security records
        /// </summary>
        /// <param name="form">Form to insert the security records for</param>
        /// <param name="template">Form Template that contains the controls</param>
        /// <param name="formSecurityManager">Form Security Model for Translation Library</param>
        protected virtual void InsertFormSecurityRecords(UnityForm form, Template template, FormSecurityManager formSecurityManager) {
            _formDataAccess.InsertFormSecurityRecords(form, template, formSecurityManager);
        }

        /// <summary>
        /// Inserts the Read Only, Hidden and Tab Stop property for colors on the forms
        /// </summary>
        /// <param name="form">Form Model to get colors and property overrides from</param>
        /// <param name="template">Form Template that contains the controls</param>
        protected virtual void InsertFormFieldVisuals(UnityForm form, Template template) {
            _formDataAccess.InsertFormFieldVisuals(form, template);
        }

        /// <summary>
        /// Insert all Field records currently defined on a form
        /// </summary>
        /// <param name="form">The Form</param>
        protected virtual void InsertFields(UnityForm form) {
            _formDataAccess.InsertFormFields(FormMapper.GetFieldDataObjectList(form));
        }

        /// <summary>
        /// Stores the Template into the Database
        /// </summary>
        /// <param name="formmodel">The Form to store record in the document table of DLL table</param>
        /// <param name="template">The Template</param>
        /// <returns>A newly created DocumentID</returns>
        protected virtual long StoreTemplateIntoOnBase(UnityForm formmodel, Template template) {
            StorageProvider storageProvider = new StorageProvider(Session);
            DocumentStorageProperties docstoreprops = new DocumentStorageProperties();

            docstoreprops.DocumentProperties.DocumentType = DocumentType.GetSystemDocumentType(Session.DataSourceName, SystemDocumentTypes.FormTemplate);
            docstoreprops.SystemProperties.FileType = FileType.FromID(Session.DataSourceName, formmodel.FileType);
            docstoreprops.SystemProperties.DocumentDate = DataSource.GetDataSourceTime(Session.DataSourceName);

            // Disposing the StreamWriter also disposes templatestream, so the document has to be
            // stored inside both using blocks.
            using(Stream templatestream = new MemoryStream()) {
                using(StreamWriter templatestreamwriter = new StreamWriter(templatestream, Encoding.UTF8)) {
                    TemplateWriter.WriteFormTemplateXml(templatestreamwriter, template);
                    // This rewind happens without an explicit Flush, so it relies on
                    // TemplateWriter having flushed the writer, or the stored XML may be cut
                    // short.
                    templatestream.Seek(0, SeekOrigin.Begin);
                    using(PageData pagedata = PageData.CreatePageDataOnStream(templatestream, "xml")) {
                        return storageProvider.StoreNewDocument(pagedata, docstoreprops).ID;
                    }
                }
            }
        }

        /// <summary>
        /// Inserts or Updates the Unity Form Header
        /// Inserts a new Unity Form Revision Record
        /// </summary>
        /// <param name="formmodel">The form to insert</param>
        /// <param name="saveForm">Flag representing whether to save the form as a draft or publish the form</param>
        protected virtual void InsertFormHeaderAndRevision(UnityForm formmodel, bool saveForm) {
            var ufform = _formDataAccess.GetForm(formmodel.ID, false);
            if(ufform != null) {
                // When a header already exists, its translation flag and primary language are
                // copied onto the model so the header update keeps them.
                formmodel.IsTranslated = FlagUtility.IsFlagSet(ufform.flags, UnityFormFlags.HasTranslations);
                formmodel.PrimaryLanguageName = ufform.localename;
                formmodel.PrimaryLanguage = ufform.primarylcid;
            }
            _formDataAccess.InsertFormHeaderAndRevision(formmodel, Session, saveForm);
        }

        /// <summary>
        /// Obtains an exclusive lock for a form template and returns a reference to that lock. You must use the returned value in a using statement
        /// or the lock will never be released
        /// </summary>
        /// <param name="form">The form</param>
        /// <returns>An IDisposable representing the lock that will release it when disposed.</returns>
        protected virtual IDisposable LockFormTemplate(UnityForm form) {
            Utility.LockFormTemplate(Session, form.ID);
            LockManager locker = new LockManager(Session);
            // This must be set before ObtainLock, because the lock reads LockKeyID through
            // ILockable.
            _lockKeyID = form.ID;
            return locker.ObtainLock(new LockableItem(Session, this));
        }

        protected virtual void UnlockFormTemplate(UnityForm form) {
            Utility.UnlockFormTemplate(Session, form.ID);
        }

        /// <summary>
        /// Inserts the Custom Actions into the form
        /// </summary>
        /// <param name="unityForm">The unityForm</param>
        protected virtual void InsertCustomActions(UnityForm unityForm) {
            _formDataAccess.InsertCustomActions(unityForm);
        }

        protected virtual void InsertSigFields(ufsigfields sigfield) {
            _formDataAccess.Insert(sigfield);
        }

        protected virtual void InsertSignatureDefinition(signaturedefinition signatureDefinition) {
            _signatureDataAccess.Insert(signatureDefinition);
        }

        protected virtual void InsertAttachmentConfiguration(UnityForm form) {
            _formDataAccess.InsertAttachmentConfiguration(form);
        }

        protected virtual void UpdateTranslationsAndReferences(FormTranslationChangeSet changeSet) {
            _formDataAccess.UpdateTranslationsAndReferences(changeSet);
        }

        protected virtual IList<Tuple<ufstring, IList<ufstringref>>> GetTranslationTableByFormIDAndRevision(UnityForm form, long previousMaxRevision) {
            return _formDataAccess.GetTranslationTableByFormIDAndRevision(form.ID, previousMaxRevision);
        }

        protected virtual IList<TranslationLocale> GetTranslatedLocalesForRevision(UnityForm form, long previousMaxRevision) {
            return _formDataAccess.GetTranslatedLocalesForRevision(form.ID, previousMaxRevision);
        }

        protected virtual void UpdateIntegratedFormFields(UnityForm form) {
            IntegrationDataAccess integrationDataAccessObj = new IntegrationDataAccess(Session.DataSourceName);
            integrationDataAccessObj.UpdateIntegratedFormFields(form.IntegratedTemplates);
        }

        #endregion Database interaction methods
    }
}
