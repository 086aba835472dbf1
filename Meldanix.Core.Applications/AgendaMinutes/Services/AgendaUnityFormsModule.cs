/*
 * Connects agenda items, meetings and outlines to the form documents that back them: it lists the
 * form templates that can become agenda items, loads an item's form instance, and checks whether a
 * form document is still available. It also keeps supporting-document rows in step with the
 * deleted, purged and sequence state of the documents attached to the form. For a new supporting
 * document it picks an attachment field on the item's form and the keyword values to store with
 * it. A negative document ID marks a row whose document is flagged deleted, and several methods
 * flip that sign as they reconcile state. All methods share one session, and the data access and
 * template repository are created on first use.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using Meldanix;
using Meldanix.Common;
using Meldanix.Common.Core.AgendaMinutes;
using Meldanix.Common.Core.AgendaMinutes.UnityForms;
using Meldanix.Common.Core.UnityForms;
using Meldanix.Common.Core.UnityForms.Attachments;
using Meldanix.Common.Forms;
using Meldanix.Core.Applications.AgendaMinutes.Data;
using Meldanix.Core.Applications.AgendaMinutes.UnityForms;
using Meldanix.Core.Forms;
using Meldanix.Core.Forms.Data;
using FenteLor;
using Meldanix.Types;
using Meldanix.Workflow;
using Microsoft.Extensions.Logging;
using Public = Meldanix.Public;
using PlatterManagement = Meldanix.PlatterManagement;
using Meldanix.Applications.AgendaMinutes.Common;
using Localization = Meldanix.Localization;
using DataSourceType = Meldanix.Common.Forms.DataSourceType;
using Meldanix.Applications.AgendaMinutes.Common.Model;
using AgendaMinutes = Meldanix.Common.Core.AgendaMinutes;
using Meldanix.Logging;
using AgendaItem = Meldanix.Core.Applications.AgendaMinutes.Data.AgendaItem;
using AgendaText = Meldanix.Core.Applications.AgendaMinutes.Data.AgendaText;
using Meeting = Meldanix.Core.Applications.AgendaMinutes.Data.Meeting;

namespace Meldanix.Core.Applications.AgendaMinutes.Services
{
    /// <summary>
    /// Agenda Unity Contains Code common to agendas utilizing Unity Forms
    /// </summary>
    public class AgendaUnityFormsModule
    {
        #region Classes
        #region KeywordTypeToValue Class
        /// <summary>
        /// Pairs a keyword type with the form field it came from and the value to store for it. The
        /// field name is a field ID, a static value's source ID, or empty, depending on how the
        /// mapping was resolved.
        /// </summary>
        public class KeywordTypeToValue
        {
            public long KeywordTypeId { get; private set; }
            public string FieldName { get; private set; }
            public FieldValue FieldValue { get; private set; }

            public KeywordTypeToValue(long keywordTypeId, string fieldName, FieldValue fieldValue)
            {
                this.KeywordTypeId = keywordTypeId;
                this.FieldName = fieldName;
                this.FieldValue = fieldValue;
            }
        }
        #endregion KeywordTypeToValue Class

        #region KeywordTypeToValueList Class
        /// <summary>
        /// Keyed by keyword type ID, so each keyword type can appear only once. Adding a second
        /// entry with the same KeywordTypeId throws ArgumentException, as KeyedCollection requires
        /// unique keys.
        /// </summary>
        public class KeywordTypeToValueList : KeyedCollection<long, KeywordTypeToValue>
        {
            /// <summary>
            /// The key is read from the item, so KeywordTypeId must not change after an item is
            /// added. The private setter on KeywordTypeToValue keeps it fixed.
            /// </summary>
            protected override long GetKeyForItem(KeywordTypeToValue item)
            {
                return item.KeywordTypeId;
            }
        }
        #endregion KeywordTypeToValueList Class

        #region ItemAttachmentLocation Class
        /// <summary>
        /// Where a supporting document should go on an item's form: the attached document type
        /// number and display name come from the chosen attachment type, and the sequence gives its
        /// position among that field's attachments.
        /// </summary>
        public class ItemAttachmentLocation
        {
            public long AttachedDocTypeNum { get; }
            public string AttachedDocTypeName { get; }
            public long SequenceNumber { get; }
            /// <summary>
            /// Settable so that CreateAttachmentLocation can replace the whole list with the form's
            /// common keywords when the attachment type inherits them. Otherwise entries are added
            /// one by one.
            /// </summary>
            public KeywordTypeToValueList KeywordTypeValueList { get; set; } = new KeywordTypeToValueList();
            public ItemAttachmentLocation(AttachmentType attachmentType, long sequenceNumber)
            {
                AttachedDocTypeNum = attachmentType.AttachedDocTypeNum;
                AttachedDocTypeName = attachmentType.DisplayName;
                SequenceNumber = sequenceNumber;
            }
        }
        #endregion ItemAttachmentLocation Class
        #endregion Classes

        #region Private Members
        private readonly Session _session;

        /// <summary>
        /// Created on first use through the UnityFormDataAccess property. Some methods below build
        /// their own UnityFormDataAccess instead of using this one.
        /// </summary>
        private UnityFormDataAccess _unityFormDataAccess;
        private IUnityFormRepository _templateRepository;
        /// <summary>
        /// Stays null when the one-argument constructor is used, so every trace write checks for
        /// null before calling it.
        /// </summary>
        private IWorkflowTrace _workflowTrace;
        #endregion

        #region Constructors / Instance creation
        public AgendaUnityFormsModule(Session session)
        {
            _session = session;
        }
        public AgendaUnityFormsModule(Session session, IWorkflowTrace workflowTrace)
        {
            _session = session;
            _workflowTrace = workflowTrace;
        }
        #endregion

        #region Properties
        /// <summary>
        /// Created on first read and then reused for the life of this module, bound to the
        /// session's data source name.
        /// </summary>
        private UnityFormDataAccess UnityFormDataAccess => _unityFormDataAccess ?? (_unityFormDataAccess = new UnityFormDataAccess(_session.DataSourceName));
        private IUnityFormRepository TemplateRepository => _templateRepository ?? (_templateRepository = new FormTemplateRepository(_session));
        #endregion

        #region Unity Model
        /// <summary>
        /// This method will return a list of all unity forms that can be created as
        /// an agenda.
        /// </summary>
        public List<UnityForm> GetCreatableFormList()
        {
            // Stays empty and is still returned when the repository gives back null or no
            // templates, so callers never receive null.
            var availableForms = new List<UnityForm>();

            var formList = TemplateRepository.GetCreatableFormTemplatesForFormType(FormType.Item);
            if (formList != null && formList.Count > 0)
            {
                // Keeps only the Item templates whose data source type allows agenda HTML forms to
                // be created.
                availableForms.AddRange(formList.Where(f => Meldanix.Common.Forms.DataSourceTypeTraits.CanCreateAgendaHtmlForms(f.DataSourceType, FormType.Item)));
            }

            return availableForms;
        }

        /// <summary>
        /// Returns the list of all distinct form fields from the list of forms available to users
        /// </summary>
        public IEnumerable<FormField> GetDistinctListOfFormFields()
        {
            // Each creatable form is loaded again in full by ID, because the creatable list is
            // used only for its IDs. Fields from later forms that are already in the list are
            // skipped, and Contains decides what counts as a duplicate.
            var results = new List<FormField>();
            var applicableForms = GetCreatableFormList();
            foreach (var form in applicableForms)
            {
                var fullForm = TemplateRepository.GetFormTemplateByID(form.ID);
                results.AddRange(fullForm.Fields.Where(f => !results.Contains(f)));
            }

            return results;
        }

        /// <summary>
        /// Returns a list of the Document Type Id's for all the forms available to users
        /// </summary>
        public List<long> GetDocTypeIdsForAvailableAgendaUnityForms()
        {
            // Collects each item type number once, in the order first seen. For example, templates
            // with type numbers 5, 7 and 5 give [5, 7].
            var idsForAvailableAgendaUnityForms = new List<long>();

            // Uses a fresh data access object rather than the shared one, and queries templates
            // for the Item data source type rather than through the template repository.
            var unityFormDA = new UnityFormDataAccess(_session.DataSourceName);
            var unityFormTemplates = unityFormDA.GetAvailableFormsForDataSourceType(DataSourceType.Item);

            foreach(var template in unityFormTemplates)
            {
                if (!idsForAvailableAgendaUnityForms.Contains(template.FormHeader.itemtypenum))
                    idsForAvailableAgendaUnityForms.Add(template.FormHeader.itemtypenum);
            }

            return idsForAvailableAgendaUnityForms;
        }

        /// <summary>
        /// Return a dictionary of the future meeting names and dates for the given meeting type
        /// </summary>
        /// <param name="meetingTypeId">The meeting type.</param>
        public Dictionary<long, string> GetFutureMeetingDateNamesForMeetingType(long meetingTypeId)
        {
            // Keys the result by meeting ID. The value is the display text AmUtility builds from
            // the meeting's name and time, so ToDictionary throws if the list holds the same
            // meeting ID twice.
            return MeetingList
                .GetFutureMeetingsForMeetingType(_session, meetingTypeId)
                .ToDictionary(m => m.ID, m => AmUtility.GetFormattedMeetingDateAndName(m.Name, m.Time));

        }

        /// <summary>
        /// Return a dictionary of the past meeting names and dates for the given meeting type
        /// </summary>
        public Dictionary<long, string> GetPastMeetingDateNamesForMeetingType(long meetingTypeId)
        {
            return MeetingList
                .GetPastMeetingsForMeetingType(_session, meetingTypeId)
                .ToDictionary(m => m.ID, m => AmUtility.GetFormattedMeetingDateAndName(m.Name, m.Time));
        }

        /// <summary>
        /// This method will copy a document. The calling method can decide
        /// how the cloned unity form should be handled.
        /// </summary>
        /// <param name="sourceDocumentId">The Id of the document to copy.</param>
        /// <param name="document">The newly created document object</param>
        /// <returns>The Id of the new document; -1 if the document could not be copied</returns>
        public long CopyAgendaUnityFormDocument(long sourceDocumentId, out Document document)
        {
            // The 0 start value is never returned: either the clone's ID or -1 replaces it.
            var newDocId = 0L;
            var clonedDocument = CloneDocument(sourceDocumentId);
            // Set to null first so the out parameter is assigned on the failure path too.
            document = null;

            if (clonedDocument != null)
            {
                newDocId = clonedDocument.ID;
                document = clonedDocument;
            }
            else
            {
                newDocId = -1L;
            }

            return newDocId;
        }

        /// <summary>
        /// This method will retrieve the list of Unity Form fields whose FieldSource
        /// is set to support Agenda-relevant types of data. 
        /// </summary>
        public bool TryGetUnityFormFieldsOfAgendaType(long unityFormTemplateId, out ElementList formFields)
        {
            // Assigned before the template lookup, so an empty list comes back when the template
            // is missing and the method returns false.
            formFields = new ElementList("FieldList");
            var templateRepository = new FormTemplateRepository(_session);
            var unityForm = templateRepository.GetFormTemplateByID(unityFormTemplateId);
            if (unityForm != null)
            {
                foreach (var field in unityForm.Fields)
                {
                    // Only fields whose source is Custom can carry an agenda field type. Their
                    // source parameter is translated, and fields that map to NotAnAgendaFieldType
                    // are left out.
                    if (field.FieldSource == (long)FormFieldSourceType.Custom)
                    {
                        var agendaItemFieldType = AgendaFormsUtility.GetAgendaItemFormFieldTypeFromFieldSourceParameter(field.FieldSourceParameter);
                        if (agendaItemFieldType != AgendaItemFormFieldType.NotAnAgendaFieldType)
                        {
                            var fieldElement = new Element("Field");
                            fieldElement.Properties.Add("Id", field.ID);
                            // The agenda field type is written as its numeric enum value in string
                            // form, not as the enum name.
                            fieldElement.Properties.Add("FieldType", ((long)agendaItemFieldType).ToString());
                            formFields.Add(fieldElement);
                        }
                    }
                }
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Public entry point that always honours the session's document rights. A negative ID may
        /// be flipped to positive through the ref parameter when the document turns out to be live.
        /// </summary>
        public DocumentAccessibilityResult IsDocumentAccessible(ref long documentId)
        {
            return IsDocumentAccessibleInternal(ref documentId);
        }

        /// <summary>
        /// Two ID values are sentinels handled without a lookup: -1 means the document was purged
        /// and 0 means a legacy agenda form with no form document. Every other value, including
        /// other negative values, goes to CheckDocumentAvailability.
        /// </summary>
        private DocumentAccessibilityResult IsDocumentAccessibleInternal(ref long documentId,
            bool overrideDocumentSecurity = false)
        {
            // This start value is always replaced by one of the three branches below.
            var accessibilityResult = DocumentAccessibilityResult.DocumentIsUnauthorized;

            if (documentId == -1L)
            {
                accessibilityResult = DocumentAccessibilityResult.DocumentHasBeenPurged;
            }
            else if (documentId == 0L)
            {
                accessibilityResult = DocumentAccessibilityResult.LegacyFormData;
            }
            else
            {
                accessibilityResult = CheckDocumentAvailability(ref documentId, overrideDocumentSecurity);
            }

            return accessibilityResult;
        }

        private DocumentAccessibilityResult CheckDocumentAvailability(ref long documentId,
            bool overrideDocumentSecurity = false)
        {
            // Stays DocumentIsUnauthorized when the document exists but the session lacks rights
            // and no override was asked for.
            var accessibilityResult = DocumentAccessibilityResult.DocumentIsUnauthorized;
            Document unityFormDoc = null;

            //This handles if the start page because it looks at users who aren't in these groups.
            using (_session.Security.OverrideDocumentQuerySecurityChecks())
            {
                // The lookup uses the absolute value, so a negative ID finds the same document as
                // its positive form.
                unityFormDoc = Document.FromID(_session, Math.Abs(documentId));
            }
            if (unityFormDoc == null)
            {
                accessibilityResult = DocumentAccessibilityResult.DocumentHasBeenPurged;
            }
            else if (overrideDocumentSecurity ||
                      Document.VerifySessionHasRights(unityFormDoc, _session))
            {
                if (unityFormDoc.IsDeleted)
                {
                    accessibilityResult = DocumentAccessibilityResult.DocumentHasBeenFlagged;
                }
                else
                {
                    // A negative ID whose document exists and is not deleted means the stored sign
                    // is out of date. The agenda item's form document ID is flipped in the
                    // database, and the caller's variable is made positive so it can be used for
                    // the rest of the load.
                    if (documentId < 0)
                    {
                        var data = new DataAccess(_session);
                        data.FlipAgendaItemFormDocumentId(documentId);
                        documentId = Math.Abs(documentId);
                    }

                    accessibilityResult = DocumentAccessibilityResult.Available;
                }
            }
            return accessibilityResult;
        }

        private void SyncSupportingDocumentDeletedOrPurgedState(long documentId, long itemId)
        {
            // The document is looked up by absolute value under a security override, so this
            // method acts even for users without rights to the document.
            var currentlyDeletedOnUnity = false;
            var purgedFromUnity = false;
            using (_session.Security.OverrideDocumentQuerySecurityChecks())
            {
                var unityDoc = Document.FromID(_session, Math.Abs(documentId));
                if (unityDoc == null)
                {
                    purgedFromUnity = true;
                }
                else
                {
                    currentlyDeletedOnUnity = unityDoc.IsDeleted;
                }
            }

            // Purge takes priority: once the document is gone, the supporting-document row is
            // removed and the deleted and undeleted checks are not reached.
            if (purgedFromUnity)
            {
                var data = new DataAccess(_session);
                var absDocId = Math.Abs(documentId);
                data.DeleteSupportingDocument(absDocId, itemId);

                WriteTraceMessage($"Purged Supporting Document Detected. Removed Supporting Document Row with Document ID {absDocId} for Agenda Item ID {itemId}");

                return;
            }
            
            // Flagged deleted: a positive stored ID is flipped to mark the row deleted. A row that
            // is already negative is left alone, and the method returns either way so the undelete
            // branch cannot run.
            if (currentlyDeletedOnUnity)
            {
                if (documentId > 0)
                {
                    var data = new DataAccess(_session);
                    data.FlipSupportingDocumentId(documentId, itemId);

                    WriteTraceMessage($"Deleted Supporting Document Detected. Marked Supporting Document Row Deleted with Document ID {Math.Abs(documentId)} for Agenda Item ID {itemId}");
                }

                return;
            }
            
            // Reached only when the document exists and is not deleted, so this just checks
            // whether the row still carries the negative deleted mark and restores it.
            if(currentlyDeletedOnUnity == false && documentId < 0)
            {
                var data = new DataAccess(_session);
                data.UndeleteSupportingDocument(documentId, itemId);

                WriteTraceMessage($"Undeleted Supporting Document Detected. Restored Supporting Document Row with Document ID {Math.Abs(documentId)} for Agenda Item ID {itemId}");

                return;
            }
            
        }

        /// <summary>
        /// Writes the row's sequence number onto the form's attachment record, but only for a
        /// document that exists and is not flagged deleted. This lookup does not override security,
        /// unlike the other document lookups here.
        /// </summary>
        private void SyncSupportingDocumentSequence(long documentId, long attachmentTypeId, long unityFormDocumentId, long sequenceNumber)
        {
            var unityDoc = Document.FromID(_session, Math.Abs(documentId));
            if (unityDoc != null && unityDoc.IsDeleted == false)
            {
                var unityFormDA = new UnityFormDataAccess(_session.DataSourceName);
                unityFormDA.SetAttachmentsSequence(unityFormDocumentId, attachmentTypeId, documentId, sequenceNumber);
            }
        }

        public void SyncSupportingDocumentsForMeeting(long meetingId)
        {
            // Zero or negative meeting IDs are ignored. For a valid meeting, every item in both
            // agenda views is synced one at a time.
            if(meetingId > 0)
            {
                var meetingItems = Meeting.GetAgendaItemListForBothViews(_session, meetingId);
                foreach (var item in meetingItems)
                {
                    SyncSupportingDocumentAgendaItemsInternal(item.ID);
                }
            }
        }

        /// <summary>
        /// Zero or negative item IDs are ignored.
        /// </summary>
        public void SyncSuppportingDocumentsForAgendaItem(long itemId)
        {
            if (itemId > 0)
            {
                SyncSupportingDocumentAgendaItemsInternal(itemId);
            }
        }

        public void SyncSupportingDocumentsForMeetingOutline(long outlineId)
        {
            // Outline sync only reconciles the deleted and purged state. It does not touch
            // attachment sequence numbers.
            if (outlineId > 0)
            {
                SyncSupportingDocumentOutlineInternal(outlineId);
            }
        }

        private void SyncSupportingDocumentAgendaItemsInternal(long itemID)
        {
            var item = AgendaItem.GetItemByID(_session, itemID);
            // Items not backed by a form, or whose form document ID is 0 or negative, are skipped
            // entirely.
            if (item.IsBackedByUnityForm && item.UnityFormDocumentId > 0)
            {
                var dataAccess = new DataAccess(_session);
                // The row list is read once before any state sync. The ID and sequence of each row
                // are the ones read here, even if SyncSupportingDocumentDeletedOrPurgedState
                // changes that row in the database during the loop.
                var supportingDocuments = dataAccess.GetSupportingDocumentList(itemID, false, false);
                
                // GetFormInstanceForAgendaItem throws when the form document is not available to
                // this session, so one inaccessible form stops the sync for this item and, through
                // the meeting loop, for the rest of the meeting.
                var unityFormInstance = GetFormInstanceForAgendaItem(item);
                var unityForm = unityFormInstance.Form;

                var formTypeId = unityForm.ID; //should always be sent to the attachment methods...
                var formRevisionNum = unityForm.RevisionNum; //should always be sent to the attachment methods...
                var docAttachments = UnityFormDataAccess.GetAttachments(_session, unityForm, item.UnityFormDocumentId);
                
                foreach (var document in supportingDocuments)
                {
                    // State is reconciled for every row, whether or not the document appears among
                    // the form's attachments.
                    SyncSupportingDocumentDeletedOrPurgedState(document.DocumentId, document.AgendaItemId);

                    var currentAttachTypeIdNum = 0L;
                    // Scans every attachment field for an attachment with the same document ID.
                    // Each match writes the row's sequence number against that attachment's type,
                    // so a document attached in two fields is updated in both.
                    foreach (var attachmentGroup in docAttachments.Values)
                    {
                        foreach (var fieldValue in attachmentGroup)
                        {
                            if (fieldValue.DocumentID == document.DocumentId)
                            {
                                currentAttachTypeIdNum = fieldValue.AttachmentType.AttachedDocTypeNum;
                                SyncSupportingDocumentSequence(document.DocumentId, currentAttachTypeIdNum,
                                    item.UnityFormDocumentId, document.SequenceNumber);
                            }
                        }
                    }                    
                }
            }
        }

        private void SyncSupportingDocumentOutlineInternal(long outlineId)
        {
            var data = new MinutesDataAccess(_session);
            var supportingDocuments = data.GetItemDocumentListByOutlineId(outlineId);
            foreach (var document in supportingDocuments)
            {
                // Every document on the outline is loaded with its agenda item. Items that are not
                // backed by a form are passed over.
                var agendaItem = Data.AgendaItem.GetItemByID(_session, document.AgendaItemId);
                if (agendaItem.IsBackedByUnityForm)
                {
                    SyncSupportingDocumentDeletedOrPurgedState(document.DocumentId, document.AgendaItemId);
                }
            }
        }

        public string GetLongTitleFromForm(AgendaItem agendaItem)
        {
            var longTitleText = string.Empty;

            // The long title is first read from the stored text. On a miss the form is loaded
            // without attachments, the long-title field is read, and the result is saved so the
            // next call reads it directly.
            if(!AgendaText.TryGetUnityFormLongTitle(_session, agendaItem.ID, out longTitleText))
            {

                // If the form cannot be loaded, the failure is logged by the Try method, and the
                // value TryGetUnityFormLongTitle left in longTitleText is returned unchanged.
                if(TryGetFormInstanceForAgendaItem(agendaItem, out FormInstance formInstance, false))
                {
                    longTitleText = AgendaFormsUtility.GetFieldValueOfAgendaFieldType(formInstance, AgendaItemFormFieldType.LongTitle);
                    AgendaText.AddOrUpdateUnityFormLongTitle(_session, agendaItem.ID, longTitleText);
                }

            }
            return longTitleText;
        }

        /// <summary>
        /// Returns an empty dictionary when the form cannot be loaded. Otherwise it holds the
        /// values of the requested field IDs that are not agenda field types, as AgendaFormsUtility
        /// reads them.
        /// </summary>
        public Dictionary<string, string> GetFieldValuesFromForm(AgendaItem agendaItem, List<string> fieldIdList)
        {
            var fieldValueDict = new Dictionary<string, string>();
            if(TryGetFormInstanceForAgendaItem(agendaItem, out FormInstance formInstance, false))
            {
                fieldValueDict = AgendaFormsUtility.GetFieldValuesForNonAgendaFieldTypes(formInstance, fieldIdList);
            }

            return fieldValueDict;
        }

        /// <summary>
        /// Convenience overload that takes the document type number and name from the supporting
        /// document type.
        /// </summary>
        public bool TryGetFormAttachmentLocation(AgendaItem agendaItem, SupportingDocumentType supportingDocType, bool asFirstAttachment, out ItemAttachmentLocation itemAttachmentLocation)
        {
            return TryGetFormAttachmentLocation(agendaItem, supportingDocType.DocumentType, supportingDocType.Name, asFirstAttachment, out itemAttachmentLocation);
        }

        /// <summary>
        /// Returns the best place for this attachment to be stored within the agenda
        /// </summary>
        /// <param name="agendaItem">an item with an underlying unity form instance</param>
        /// <param name="supportingDocTypeId">The document type of a supporting document type configured for the agenda software</param>
        /// <param name="supportingDocTypeName">The name of the supporting document type</param>
        /// <param name="asFirstAttachment">When true, ensures that the itemAttachmentLocation's SequenceNumber is set to 0, so this will serve as the first attachment in the list</param>
        /// <returns>
        /// True if attachment should be attached or updated on the form, False otherwise
        /// </returns>
        public bool TryGetFormAttachmentLocation(AgendaItem agendaItem, long supportingDocTypeId, string supportingDocTypeName, bool asFirstAttachment, out ItemAttachmentLocation itemAttachmentLocation)
        {
            // Returns false straight away for items not backed by a form. For those items the out
            // location stays null.
            var attachmentEligibleForPersistence = false;
            itemAttachmentLocation = null;

            if (!agendaItem.IsBackedByUnityForm)
            {
                return attachmentEligibleForPersistence;
            }

            var typeAlreadyInstantiatedOnForm = false;

            var formMapper = new FormDataMapper(_session, null);
            // This load throws rather than returning null when the form document is unavailable,
            // so callers must expect an exception for deleted, purged, legacy or unauthorized
            // forms.
            var formInstance = GetFormInstanceForAgendaItem(agendaItem);
            var unityForm = formInstance.Form;
            var formTypeId = unityForm.ID; //should always be sent to the attachment methods...
            var formRevisionNum = unityForm.RevisionNum; //should always be sent to the attachment methods...
            var suppDocTypeConfigurations = UnityFormDataAccess.GetConfiguredAttachedDocuments(formTypeId, formRevisionNum).ToList();

            // Only attachment fields configured for exactly this supporting document type are
            // candidates. They are tried in the order the data access returns them.
            var usableAttachmentConfigs = suppDocTypeConfigurations.Where(c => c.itemtypenum == supportingDocTypeId);

            if (usableAttachmentConfigs.Any())
            {
                //Load the mappings, structures, and current attachments
                var attachmentMappings = UnityFormDataAccess.GetMappedAttachmentKeywords(formTypeId, formRevisionNum).ToList();
                var docAttachments = UnityFormDataAccess.GetAttachments(_session, unityForm, agendaItem.UnityFormDocumentId);

                foreach (var configuration in usableAttachmentConfigs)
                {
                    // Keyword mappings are narrowed to those of this attachment field before the
                    // attachment type is built, so each candidate carries only its own mappings.
                    var mappings = formMapper.CreateAttachmentMappingList(unityForm, attachmentMappings.FindAll(m => m.ufattachdtnum == configuration.ufattachdtnum));
                    var attachmentType = new AttachmentType(configuration.ufattachdtnum, configuration.itemtypenum, configuration.displayname, configuration.buttonlabel,
                        configuration.flags.IsFlagSet(AttachmentFieldFlags.MultipleDocuments), configuration.flags.IsFlagSet(AttachmentFieldFlags.Required),
                        configuration.flags.IsFlagSet(AttachmentFieldFlags.InheritCommonKeywordMappings), ((AttachmentFieldFlags)configuration.flags).ConvertToAttachmentSourceType(), 
                        configuration.flags.IsFlagSet(AttachmentFieldFlags.ReadOnly), mappings);
                    // With asFirstAttachment the sequence is forced to 0. Otherwise it is one past
                    // the highest sequence already used for this type in this field. For example,
                    // existing sequences 0, 1 and 3 give 4, and no attachments give 0.
                    var nextSequenceNumber = asFirstAttachment ? 0 : GetNextSequenceNumberForAttachmentType(docAttachments, configuration.uffieldkey, attachmentType);
                    // A field that allows multiple documents always accepts, so the first such
                    // candidate wins.
                    if (attachmentType.AllowMultiple)
                    {
                        itemAttachmentLocation = CreateAttachmentLocation(agendaItem.UnityFormDocumentId, supportingDocTypeName, formInstance, attachmentType, nextSequenceNumber);
                        break; //break because there's only one possible place for it.
                    }
                    else if (docAttachments.ContainsKey(configuration.uffieldkey))
                    {
                        //Attachment Container already contains something. only the first is seized upon (not ideal behavior, but we don't currently support this scenario).
                        var doesAttachmentContainerAlreadyHaveThisType = docAttachments[configuration.uffieldkey].FirstOrDefault(a => a.AttachmentType.DocumentTypeID == supportingDocTypeId) != null;
                        // A single-document field that already holds a document of this type
                        // cannot take another. The flag is set and the loop moves on to the next
                        // candidate instead of stopping.
                        if (!doesAttachmentContainerAlreadyHaveThisType)
                        {
                            itemAttachmentLocation = CreateAttachmentLocation(agendaItem.UnityFormDocumentId, supportingDocTypeName, formInstance, attachmentType, nextSequenceNumber);
                            break; //break because there's only one possible place for it.
                        }
                        else
                        {
                            //Save this scenario to throw a different trace message later
                            typeAlreadyInstantiatedOnForm = true;
                        }
                    }
                    else
                    {
                        // A single-document field with nothing attached yet is free and is taken.
                        itemAttachmentLocation = CreateAttachmentLocation(agendaItem.UnityFormDocumentId, supportingDocTypeName, formInstance, attachmentType, nextSequenceNumber);
                        break; //break because there's only one possible place for it.
                    }
                }
            }

            if (itemAttachmentLocation == null)
            {
                // When several candidates were tried, the flag records whether at least one was
                // rejected as already filled. That chooses which trace message explains the
                // failure.
                if (typeAlreadyInstantiatedOnForm)
                {
                    WriteTraceMessage("The Supporting Document cannot be attached to the form because all attachment controls already had an attachment of that type");
                }
                else
                {
                    WriteTraceMessage("The supporting document cannot be attached to the form because there were no attachment controls configured for that type");
                }
            }            

            if (itemAttachmentLocation != null) attachmentEligibleForPersistence = true;
            return attachmentEligibleForPersistence;
        }
        public bool TryGetFormAttachmentLocationForCreateOrUpdateAction(AgendaItem agendaItem, long supportingDocTypeId, string supportingDocTypeName, bool asFirstAttachment, out ItemAttachmentLocation itemAttachmentLocation)
        {
            itemAttachmentLocation = null;

            if (!agendaItem.IsBackedByUnityForm)
            {
                return false;
            }

            var formMapper = new FormDataMapper(_session, null);
            var formInstance = GetFormInstanceForAgendaItem(agendaItem);
            var unityForm = formInstance.Form;
            var formTypeId = unityForm.ID; //should always be sent to the attachment methods...
            var formRevisionNum = unityForm.RevisionNum; //should always be sent to the attachment methods...
            var suppDocTypeConfigurations = UnityFormDataAccess.GetConfiguredAttachedDocuments(formTypeId, formRevisionNum).ToList();

            // Mappings and current attachments are loaded before filtering, because the catch-all
            // fallback below needs them even when no configured field matches.
            var attachmentMappings = UnityFormDataAccess.GetMappedAttachmentKeywords(formTypeId, formRevisionNum).ToList();
            var docAttachments = UnityFormDataAccess.GetAttachments(_session, unityForm, agendaItem.UnityFormDocumentId);

            // Unlike TryGetFormAttachmentLocation, only fields flagged as catch-all and configured
            // for this document type are tried first.
            var usableAttachmentConfigs = suppDocTypeConfigurations.Where(c => c.flags.IsFlagSet(AttachmentFieldFlags.IsCatchAllAttachmentType) && c.itemtypenum == supportingDocTypeId);

            if (usableAttachmentConfigs.Any())
            {
                foreach (var configuration in usableAttachmentConfigs)
                {
                    var mappings = formMapper.CreateAttachmentMappingList(unityForm, attachmentMappings.FindAll(m => m.ufattachdtnum == configuration.ufattachdtnum));
                    var attachmentType = new AttachmentType(configuration.ufattachdtnum, configuration.itemtypenum, configuration.displayname, configuration.buttonlabel,
                        configuration.flags.IsFlagSet(AttachmentFieldFlags.MultipleDocuments), configuration.flags.IsFlagSet(AttachmentFieldFlags.Required),
                        configuration.flags.IsFlagSet(AttachmentFieldFlags.InheritCommonKeywordMappings), ((AttachmentFieldFlags)configuration.flags).ConvertToAttachmentSourceType(), configuration.flags.IsFlagSet(AttachmentFieldFlags.ReadOnly),
                        mappings);
                    var nextSequenceNumber = asFirstAttachment ? 0 : GetNextSequenceNumberForAttachmentType(docAttachments, configuration.uffieldkey, attachmentType);
                    if (attachmentType.AllowMultiple)
                    {
                        itemAttachmentLocation = CreateAttachmentLocation(agendaItem.UnityFormDocumentId, supportingDocTypeName, formInstance, attachmentType, nextSequenceNumber);
                        break; //Break because this is the only place it could possibly be stored
                    }
                    else if (docAttachments.ContainsKey(configuration.uffieldkey))
                    {
                        //Attachment Container already contains something. only the first is seized upon (not ideal behavior, but we don't currently support this scenario).
                        var doesAttachmentContainerAlreadyHaveThisType = docAttachments[configuration.uffieldkey].FirstOrDefault(a => a.AttachmentType.DocumentTypeID == supportingDocTypeId) != null;
                        // This catch-all field already has a document of this type, so the loop
                        // goes on to the next matching catch-all field.
                        if (doesAttachmentContainerAlreadyHaveThisType) continue; //We want the next potential attachment field since this one has already been used for this attachment type
                        
                        itemAttachmentLocation = CreateAttachmentLocation(agendaItem.UnityFormDocumentId, supportingDocTypeName, formInstance, attachmentType, nextSequenceNumber);
                        break; //Break because this is the only place it could possibly be stored
                    }
                    else
                    {
                        itemAttachmentLocation = CreateAttachmentLocation(agendaItem.UnityFormDocumentId, supportingDocTypeName, formInstance, attachmentType, nextSequenceNumber);
                        break; //Break because this is the only place it could possibly be stored
                    }
                }
            }

            if(itemAttachmentLocation == null)
            {
                // Fallback: the first catch-all field that is not read-only is used, whatever
                // document type it is configured for. The location then carries that field's
                // document type number and name rather than supportingDocTypeId.
                var catchAllAttachmentConfig = suppDocTypeConfigurations.Where(c => c.flags.IsFlagSet(AttachmentFieldFlags.IsCatchAllAttachmentType)
                    && c.flags.IsFlagSet(AttachmentFieldFlags.ReadOnly) == false);
                if(catchAllAttachmentConfig.Any())
                {
                    var configuration = catchAllAttachmentConfig.First();
                    var mappings = formMapper.CreateAttachmentMappingList(unityForm, attachmentMappings.FindAll(m => m.ufattachdtnum == configuration.ufattachdtnum));
                    var attachmentType = new AttachmentType(configuration.ufattachdtnum, configuration.itemtypenum, configuration.displayname, configuration.buttonlabel,
                        configuration.flags.IsFlagSet(AttachmentFieldFlags.MultipleDocuments), configuration.flags.IsFlagSet(AttachmentFieldFlags.Required),
                        configuration.flags.IsFlagSet(AttachmentFieldFlags.InheritCommonKeywordMappings), ((AttachmentFieldFlags)configuration.flags).ConvertToAttachmentSourceType(), configuration.flags.IsFlagSet(AttachmentFieldFlags.ReadOnly),
                        mappings);
                    var nextSequenceNumber = asFirstAttachment ? 0 : GetNextSequenceNumberForAttachmentType(docAttachments, configuration.uffieldkey, attachmentType);
                    // The fallback is used only if it allows multiple documents. A single-document
                    // catch-all field is never filled here, even when it is empty.
                    if (attachmentType.AllowMultiple)
                    {
                        itemAttachmentLocation = CreateAttachmentLocation(agendaItem.UnityFormDocumentId, supportingDocTypeName, formInstance, attachmentType, nextSequenceNumber);
                    }
                    else
                    {
                        WriteTraceMessage("The supporting document cannot be attached to the form because the catch-all attachment type was not configured to allow multiple attachments");
                    }
                }
            }

            if (itemAttachmentLocation != null) return true;
            return false;
        }

        /// <summary>
        /// Records an attachment on the form by passing the arguments straight to
        /// InsertDocumentAttachmentControl. The caller supplies the sequence number, usually the
        /// one from an ItemAttachmentLocation.
        /// </summary>
        public void AddAttachment(long attachDocTypeNum, long itemNum, long attachmentItemNum, long attachmentSequenceNumber)
        {
            UnityFormDataAccess.InsertDocumentAttachmentControl(attachDocTypeNum, itemNum, attachmentItemNum, attachmentSequenceNumber);
        }
        #endregion Unity Model

        #region View
        /// <summary>
        /// Tries to get the underling FormInstance for an AgendaItem object
        /// </summary>
        /// <param name="agendaItem">The Agenda Item</param>
        /// <param name="formInstance">The Form Instance if it was able to be obtained</param>
        /// <returns>True if success; False otherwise</returns>
        public bool TryGetFormInstanceForAgendaItem(AgendaItem agendaItem, out FormInstance formInstance, bool loadAttachments = true)
        {
            // Unlike GetFormInstanceForAgendaItem, this version never throws for an unavailable
            // form. It logs the reason and returns false with formInstance left null.
            var formInstanceCreationSuccess = false;

            var unityFormDocumentId = agendaItem.UnityFormDocumentId;
            formInstance = null;

            // Security is overridden here, so only a purged, deleted or legacy form blocks the
            // load. A negative stored ID can be flipped to positive during this call.
            var isAccessible = IsDocumentAccessibleInternal(ref unityFormDocumentId, true);
            if (isAccessible == DocumentAccessibilityResult.Available)
            {
                using (_session.Security.OverrideDocumentQuerySecurityChecks())
                {
                    var repo = new FormTemplateRepository(_session);
                    var formInstanceData = FormInstanceData.GetDocumentInstanceData(unityFormDocumentId);
                    var unityFormInstance = repo.GetFormInstance(formInstanceData);

                    if (unityFormInstance != null)
                    {
                        try
                        {
                            var unityForm = repo.GetFormTemplateByID(unityFormInstance.Template.ID, unityFormInstance.Template.RevisionNum, true, true);
                            // The cast assumes the repository returns the agenda item adapter for
                            // this document. Only PlatterManagementException is caught below, so
                            // any other exception, including a failed cast, reaches the caller.
                            var dataAdapter = (AgendaItemUnityFormDataAdapter)repo.GetFormDataAdapterForDocument(unityForm, unityFormDocumentId);
                            // Loading attachments can be skipped when only field values are
                            // needed, as GetLongTitleFromForm and GetFieldValuesFromForm do.
                            dataAdapter.RetrieveAttachmentsDuringInitialization = loadAttachments;
                            formInstance = FormInstance.LoadInstance(unityForm, dataAdapter);

                            if (formInstance != null)
                            {
                                formInstanceCreationSuccess = true;
                            }
                        }
                        catch (Meldanix.PlatterManagement.PlatterManagementException pme)
                        {
                            LogFormInstanceRetrievalFailure(unityFormDocumentId,
                                agendaItem.Title,
                                $"Exception: {pme}");
                        }

                    }
                    else
                    {
                        // A missing form instance record is reported as a purged form.
                        LogFormInstanceRetrievalFailure(unityFormDocumentId,
                            agendaItem.Title,
                            RetrievalResultToReasonString(DocumentAccessibilityResult.DocumentHasBeenPurged));
                    }


                }
            }
            else
            {
                LogFormInstanceRetrievalFailure(unityFormDocumentId,
                    agendaItem.Title,
                    RetrievalResultToReasonString(isAccessible));
            }

            return formInstanceCreationSuccess;
        }

        /// <summary>
        /// Get the underling FormInstance for an AgendaItem object
        /// </summary>
        /// <param name="agendaItem">The Agenda Item</param>
        /// <returns>The Form Instance</returns>
        public FormInstance GetFormInstanceForAgendaItem(AgendaItem agendaItem)
        {
            FormInstance formInstance = null;

            var unityFormDocumentId = agendaItem.UnityFormDocumentId;
            
            // Goes through the public check, so the session's own document rights apply and an
            // unauthorized user gets an exception. Every failure path ends in
            // ThrowAgendaItemRetrievalFailure.
            var isAccessible = IsDocumentAccessible(ref unityFormDocumentId);              
            if (isAccessible == DocumentAccessibilityResult.Available)
            {
                var repo = new FormTemplateRepository(_session);
                var formInstanceData = FormInstanceData.GetDocumentInstanceData(unityFormDocumentId);
                var unityFormInstance = repo.GetFormInstance(formInstanceData);

                if (unityFormInstance == null)
                {
                    ThrowAgendaItemRetrievalFailure(unityFormDocumentId,
                        agendaItem.Title,
                        RetrievalResultToReasonString(DocumentAccessibilityResult.DocumentHasBeenPurged));                    
                }
                else
                {
                    try
                    {
                        // The template is fetched at the revision the instance was saved with, so
                        // the form loads against the field layout that was used when it was saved.
                        var unityForm = repo.GetFormTemplateByID(unityFormInstance.Template.ID, unityFormInstance.Template.RevisionNum, true, true);
                        var dataAdapter = repo.GetFormDataAdapterForDocument(unityForm, unityFormDocumentId);
                        formInstance = FormInstance.LoadInstance(unityForm, dataAdapter);
                    }
                    catch (Meldanix.PlatterManagement.PlatterManagementException pme)
                    {
                        ThrowAgendaItemRetrievalFailure(unityFormDocumentId,
                            agendaItem.Title,
                            $"Exception: {pme}");
                    }
                }
            }
            else
            {
                ThrowAgendaItemRetrievalFailure(unityFormDocumentId,
                    agendaItem.Title,
                    RetrievalResultToReasonString(isAccessible));                
            }

            return formInstance;
        }

        /// <summary>
        /// Thin wrapper over the AgendaItem data layer, kept so callers can work through this
        /// module with its session.
        /// </summary>
        public AgendaItem GetAgendaItemByUnityFormDocumentId(long unityFormDocumentId)
        {
            return AgendaItem.GetItemByUnityFormDocumentId(_session, unityFormDocumentId);
        }

        public void UpdateAgendaItem(AgendaItem agendaItem)
        {
            AgendaItem.Update(_session, agendaItem);
        }

        public Dictionary<string, AttachmentCollection> GetFormAttachmentsByField(UnityForm form, long unityFormDocumentId)
        {
            // Builds its own data access object rather than using the shared one.
            UnityFormDataAccess dataAccess = new UnityFormDataAccess(_session.DataSourceName);
            return dataAccess.GetAttachments(_session, form, unityFormDocumentId);
        }

        public bool IsAgendaLicensed(string dataSourceName)
        {
            var isAgendaLicensed = false;
            // Agenda licensing is checked against the data source alone. The forms check below
            // also passes the session, through IsProductLicenseAccessible.
            var lic = Meldanix.Core.License.LicenseManager.GetLicenseManager(dataSourceName);
            if (lic.IsProductLicensed(Meldanix.ProductType.AgendaMinutesRegularProduct))
            {
                isAgendaLicensed = true;
            }

            return isAgendaLicensed;
        }

        public bool IsUnityFormsLicensed(string dataSourceName)
        {
            var isLicensed = false;
            var licenseManager = Meldanix.Core.License.LicenseManager.GetLicenseManager(dataSourceName);
            if (licenseManager.IsProductLicenseAccessible(_session, Meldanix.ProductType.UnityFormsViewRegularProduct))
            {
                isLicensed = true;
            }

            return isLicensed;
        }
        #endregion View

        #region Helper Methods
        private Document CloneDocument(long sourceDocumentId)
        {
            // The copy is committed, copies every keyword instance and the notes, and is stored
            // with the Agent, AgendaDataMngr and Terminator options combined.
            var storageProperties = new DocumentStorageProperties();
            storageProperties.DocumentProperties.CommitDocument = true;
            storageProperties.KeywordProperties.KeywordInheritStyle = DocumentStorageProperties.KeywordInheritStyle.CopyAllInstances;
            storageProperties.DocumentProperties.CopyNotes = true;
            storageProperties.StorageOptions = StorageOptions.Agent | StorageOptions.AgendaDataMngr | StorageOptions.Terminator;
            // The source is read under a security override. The copy is made inside the same
            // block, and the override ends when the method returns, because leaving the using
            // block disposes it.
            using (_session.Security.OverrideDocumentQuerySecurityChecks())
            {
                var unityFormDocument = Document.FromID(_session, sourceDocumentId);
                if (unityFormDocument != null)
                {
                    var provider = new StorageProvider(_session);
                    return provider.CopyDocument(unityFormDocument, storageProperties);
                }
            }

            // Reached only when the source document is not found. CopyAgendaUnityFormDocument
            // turns this null into -1.
            return null;
        }

        private ItemAttachmentLocation CreateAttachmentLocation(long parentDocumentId, string supportingDocTypeName, FormInstance formInstance, 
            AttachmentType attachmentType, long sequenceNumber)
        {
            var attachmentContainer = new ItemAttachmentLocation(attachmentType, sequenceNumber);

            // Inheriting replaces the mapped keywords entirely with every common keyword field
            // that has a value on the form. Otherwise each mapping is resolved on its own.
            if (attachmentType.InheritCommonKeywords)
            {
                attachmentContainer.KeywordTypeValueList = GetFormInstanceKeywords(formInstance);
            }
            else
            {
                foreach (var mappedKeyword in attachmentType.MappedKeywords)
                {
                    // A mapping whose source type matches none of the branches below, or whose
                    // field has no value, is still added with a null value.
                    FieldValue fieldValue = null;
                    if (mappedKeyword.Source.Type == AttachmentKeywordMappingType.SupportingDocumentType)
                    {
                        fieldValue = new AlphanumericFieldValue();
                        fieldValue.SetValue(supportingDocTypeName);
                    }
                    else if (mappedKeyword.Source.Type == AttachmentKeywordMappingType.UnityFormDocumentId)
                    {
                        // The parent form's document ID is stored as a small numeric value. The
                        // other constant sources, the document type name and the fixed value, are
                        // stored as alphanumeric values.
                        fieldValue = new SmallNumericFieldValue();
                        fieldValue.SetValue(parentDocumentId);
                    } 
                    else if (mappedKeyword.Source.Type == AttachmentKeywordMappingType.FixedValue)
                    {
                        fieldValue = new AlphanumericFieldValue();
                        fieldValue.SetValue(mappedKeyword.Source.StaticValue);
                    }
                    else if (mappedKeyword.Source.Type == AttachmentKeywordMappingType.Field)
                    {
                        FormFieldBase field;
                        // The result of the field lookup is not checked, so an unknown field ID
                        // passes whatever TryGetFieldByID left in field on to TryGetFieldValue.
                        formInstance.Form.TryGetFieldByID(mappedKeyword.Source.ID ,out field );
                        formInstance.TryGetFieldValue(field, out fieldValue);
                    }
                    else if (mappedKeyword.Source.Type == AttachmentKeywordMappingType.CommonKeyword)
                    {
                        // Common keyword mappings resolve through the form's keyword field for the
                        // same keyword type. When the form has no such field the value stays null.
                        var commonKeywordField = formInstance.Form.GetKeywordField(mappedKeyword.KeyTypeNum);
                        if (commonKeywordField != null)
                        {
                            formInstance.TryGetFieldValue(commonKeywordField, out fieldValue);
                        }
                    }

                    var keywordToValue = new KeywordTypeToValue(mappedKeyword.KeyTypeNum, mappedKeyword.Source.ID, fieldValue);
                    // Goes into a KeyedCollection, so two mappings with the same keyword type make
                    // Add throw.
                    attachmentContainer.KeywordTypeValueList.Add(keywordToValue);
                }
            }

            return attachmentContainer;
        }

        private KeywordTypeToValueList GetFormInstanceKeywords(FormInstance formInstance)
        {
            var keywordTypeToValueList = new KeywordTypeToValueList();

            // Only fields whose source is a common keyword are used. Their source parameter holds
            // the keyword type ID and is converted to a long.
            var commonKeywordFields = formInstance.Form.Fields.Where(f => f.FieldSource == (long)FormFieldSourceType.CommonKeyword).ToList();

            foreach (var field in commonKeywordFields)
            {
                var keywordTypeId = Convert.ToInt64(field.FieldSourceParameter);
                FieldValue fieldValue;
                formInstance.TryGetFieldValue(field, out fieldValue);

                // Fields without a value are left out, so the list may be shorter than the number
                // of keyword fields.
                if (fieldValue != null)
                {

                    var keywordToValue = new KeywordTypeToValue(keywordTypeId, field.ID, fieldValue);
                    keywordTypeToValueList.Add(keywordToValue);
                }
            }

            return keywordTypeToValueList;
        }

        private long GetNextSequenceNumberForAttachmentType(Dictionary<string, AttachmentCollection> attachmentsByField, string fieldKey, AttachmentType type)
        {
            // Starting at -1 makes the result 0 when the field has no attachments or none of this
            // type.
            var max = (long)-1;

            AttachmentCollection attachments;
            if (attachmentsByField.TryGetValue(fieldKey, out attachments))
            {
                var attachmentsForType = attachments.GetAttachmentsForType(type);
                if (attachmentsForType != null)
                {
                    foreach (var attachment in attachmentsForType)
                    {
                        max = Math.Max(attachment.SequenceNumber, max);
                    }
                }
            }

            return max + 1;
        }

        /// <summary>
        /// Maps an accessibility result to the text appended to diagnostic log entries. A value not
        /// listed gives an empty string.
        /// </summary>
        private string RetrievalResultToReasonString(DocumentAccessibilityResult retrievalResult)
        {
            var reason = string.Empty;

            switch (retrievalResult)
            {
                case DocumentAccessibilityResult.Available:
                    reason = "Available";
                    break;
                case DocumentAccessibilityResult.DocumentHasBeenFlagged:
                    reason = "Form has been flagged for deletion, but not purged.";
                    break;
                case DocumentAccessibilityResult.LegacyFormData:
                    reason = "Form is a legacy agenda form, and does not have a Unity Form.";
                    break;
                case DocumentAccessibilityResult.DocumentHasBeenPurged:
                    reason = "Form has been purged.";
                    break;
                case DocumentAccessibilityResult.DocumentIsUnauthorized:
                    reason = "User is not authorized to retrieve this form.";
                    break;
            }

            return reason;
        }

        private string GetFormRetrievalErrorMessage(long documentId, string agendaItemTitle)
        {
            // The localized message is formatted with the document ID first and the agenda item
            // title second.
            return string.Format(Localization.Strings.GetString("STR_AM_UNITY_FORM_DOC_ID_NOT_FOUND"),
                       documentId,
                       agendaItemTitle);
        }

        /// <summary>
        /// Logs the full diagnostic message, including the extended reason, but puts only the
        /// localized message on the thrown exception.
        /// </summary>
        private void ThrowAgendaItemRetrievalFailure(long documentId, string agendaItemTitle, string extendedDiagnosticMessage)
        {
            var specificMessage = GetFormRetrievalErrorMessage(documentId, agendaItemTitle);
            Meldanix.Logging.DiagnosticsLogger.WriteErrorMessage($"{specificMessage}. {extendedDiagnosticMessage}");
#pragma warning disable 618
            throw new AgendaItemFormDoesntExistException(specificMessage);
#pragma warning restore 618
        }

        /// <summary>
        /// Same message as ThrowAgendaItemRetrievalFailure, but it only logs, so Try-style callers
        /// can go on and return false.
        /// </summary>
        private void LogFormInstanceRetrievalFailure(long documentId, string agendaItemTitle, string extendedDiagnosticMessage)
        {
            var specificMessage = GetFormRetrievalErrorMessage(documentId, agendaItemTitle);
            Meldanix.Logging.DiagnosticsLogger.WriteErrorMessage($"{specificMessage}. {extendedDiagnosticMessage}");
        }

        private void WriteTraceMessage(string message, LogLevel traceLevel = LogLevel.Information, [CallerMemberName] string methodName = "")
        {
            // The calling method's name fills the Tag value through CallerMemberName, so each
            // trace shows which method wrote it.
            Meldanix.Logging.Logger.ILogger.LogWithExtraValues(traceLevel, "trace", message, new Dictionary<string, object>() { { "Context", "AgendaUnityFormsModule" }, { "Tag", methodName } });
            // The log level is cast numerically to a workflow trace level, and the trace is
            // written only when a workflow trace was passed to the constructor.
            _workflowTrace?.Write((WorkflowTraceLevel)traceLevel, message);
        }

        private void WriteErrorMessage(Exception ex, [CallerMemberName] string methodName = "")
        {
            // Only the exception's message is written, not its stack trace. The method name given
            // to this overload is passed on to the string version.
            WriteErrorMessage(ex.Message, methodName);
        }

        private void WriteErrorMessage(string message, [CallerMemberName] string methodName = "")
        {
            // Error entries are written with the fixed source name "AgendaUnityFormsModule" and
            // category "Module", and are copied to the workflow trace at error level when one is
            // present.
            Meldanix.Logging.ErrorViewerWriter.Write(0, "AgendaUnityFormsModule", "Module", methodName, message, LogLevel.Error);
            _workflowTrace?.Write(WorkflowTraceLevel.Error, message);
        }
        #endregion
    }
}
