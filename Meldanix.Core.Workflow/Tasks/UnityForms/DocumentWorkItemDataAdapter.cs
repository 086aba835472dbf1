/*
 * Supplies form field and repeater values for a form that is being created from a work item. The
 * values come from a keyword record list that the constructor builds once. It resolves the form's
 * document type from the form's object type ID. It then has
 * Utility.CreateInheritedKeywordRecordList inherit keywords from the work item and add configured
 * ones. TryGetValue and TryGetRepeaterItems parse each field's FieldSourceParameter as a keyword
 * type ID and return the first non-blank keyword of that type, falling back to the field's default
 * value. The setter methods return true without storing anything, so reads keep returning the
 * inherited keywords.
 */
using System;
using System.Collections.Generic;
using Meldanix.Workflow;
using Meldanix.Common.Forms;
using Meldanix.Common.Core.Keywords;
using Meldanix.Core.Workflow.Tasks.Configuration.UnityForms.Actions.CreateForm;
using Meldanix.Workflow.PropertyBags;
using Meldanix.Core.Forms;
using Meldanix.Workflow.Core.Trace;
using Meldanix.Core.Healthcare;
using Meldanix.Common.Forms.Services;
using Meldanix.Common.Core.UnityForms.Attachments;

namespace Meldanix.Core.Workflow.Tasks.UnityForms
{
    using Configuration = Meldanix.Core.Workflow.Tasks.Configuration.UnityForms.Actions.CreateForm.Configuration;

    /// <summary>
    /// Read-side adapter: field and repeater values come from _keywordRecordList, and signature and
    /// attachment lookups return nothing.
    /// </summary>
    class DocumentWorkItemDataAdapter : UnityFormDataAdapter
    {
        /// <summary>
        /// Target document type for the inherited keyword list, resolved from the form's object
        /// type ID.
        /// </summary>
        DocumentType _documentType;
        /// <summary>
        /// Built once in the constructor; nothing in this class adds to it or removes from it
        /// afterwards.
        /// </summary>
        KeywordRecordList _keywordRecordList;
        /// <summary>
        /// Supplies the data source name used to resolve keyword types in tryGetValue.
        /// </summary>
        Session _session;
        UnityForm _unityForm;

        public DocumentWorkItemDataAdapter(Session session, UnityForm unityForm, IWorkItem workitem, Configuration configuration, IPropertyBag propertyBag)
        {
            _session = session;
            _unityForm = unityForm;
            // The form's ObjectTypeID is looked up as a document type ID in the session's data
            // source.
            _documentType = DocumentType.FromID(session.DataSourceName, unityForm.ObjectTypeID);
            // The trailing true asks Utility to assign unique record IDs, and tryGetRepeaterItems
            // uses those record IDs as repeater item IDs.
            _keywordRecordList = Utility.CreateInheritedKeywordRecordList(session, _documentType, workitem, configuration,
                propertyBag, new ResumeCreateKeywordRecordCopyCreationStrategy(), true);
        }

        #region UnityFormDataAdapter Members

        public override DataSourceIdentifier DataSourceID
        {
            get { return DataSourceIdentifier.Empty; }
        }

        public override bool IsReadOnly
        {
            get { throw new NotImplementedException(); }
        }

        public override bool PromptAfterCreate
        {
            get { return false; }
        }

        public override void Commit( string instanceID , bool initiateWorkflow)
        {
            throw new NotImplementedException();
        }

        public override StorageError ValidateAttachmentsExistOnServer(string instanceID, Dictionary<AttachmentFormField, IList<AttachedFile>> attachedFilesByField)
        {
            throw new NotImplementedException();
        }

        public override List<string> StoreAttachments(FormInstance instance, string instanceID, Dictionary<AttachmentFormField, IList<AttachedFile>> attachedFilesByField)
        {
            throw new NotImplementedException();
        }

        public override List<string> RemoveAttachments(FormInstance instance, Dictionary<AttachmentFormField, IList<AttachedFile>> attachedFilesByField)
        {
            throw new NotImplementedException();
        }

        public override bool TryGetAttachments(AttachmentFormField attachmentField, out AttachmentCollection value)
        {
            value = null;
            return false;
        }

        public override void TryFetchMissingAttachments(AttachmentCollection collection)
        {
        }

        public override bool TryGetRepeaterItems(RepeaterFormField repeater, out long repeaterItemKey, out IEnumerable<RepeaterItem> repeaterItems)
        {
            // Passes saveDataObjects as false, so returned items carry field values but no cloned
            // keyword objects.
            return tryGetRepeaterItems(repeater, out repeaterItemKey, out repeaterItems, false);
        }

        /// <summary>
        /// Builds one RepeaterItem per keyword record in the group named by the repeater's
        /// FieldSourceParameter. Example: a parameter of "12" whose group holds three records, on a
        /// repeater with two fields, yields three items with two field values each. It always
        /// returns true with repeaterItemKey 0, and a repeater that is not keyword-sourced gets an
        /// empty list.
        /// </summary>
        public bool tryGetRepeaterItems(RepeaterFormField repeater, out long repeaterItemKey, out IEnumerable<RepeaterItem> repeaterItems, bool saveDataObjects)
        {
            List<RepeaterItem> result = new List<RepeaterItem>();
            if (repeater.FieldSource == (long)FieldSource.Keywords)
            {
                repeaterItemKey = 0;
                if (!String.IsNullOrEmpty(repeater.FieldSourceParameter))
                {
                    // Convert.ToInt64 throws on non-numeric text, and that exception propagates to
                    // the caller.
                    long repeaterGroupID = Convert.ToInt64(repeater.FieldSourceParameter);
                    var keywordRecords = _keywordRecordList.GetRecordsForGroup(repeaterGroupID); //Get the keyword records for the form's selected structure group
                    foreach (var record in keywordRecords)
                    {
                        // Each record gets one value per repeater field, in repeater.Fields order.
                        // A field with no keyword and no default still gets an entry whose Value
                        // is unset.
                        List<RepeaterFieldValue> fieldValues = new List<RepeaterFieldValue>();
                        foreach (FormField field in repeater.Fields)
                        {
                            RepeaterFieldValue item = new RepeaterFieldValue();
                            item.Field = field;
                            // Fields that are not keyword-sourced are added with only Field set.
                            if (field.FieldSource == (long)FieldSource.Keywords)
                            {
                                Keyword matchingKeyword = null;
                                //identify the matching keyword in the group
                                foreach (Keyword k in record.Keywords)
                                {
                                    // The field's parameter is the keyword type ID; the first
                                    // non-blank keyword of that type in this record wins, and
                                    // blank ones are skipped.
                                    if (k.KeywordType.ID == Convert.ToInt64(field.FieldSourceParameter) && (!k.IsBlank))
                                    {
                                        matchingKeyword = k;
                                        break;
                                    }
                                }

                                //Initialize the value for the field to the keyword value if found
                                if (matchingKeyword != null)
                                {
                                    item.Value = field.CreateValue();
                                    item.Value.SetValue(KeywordUtility.GetUnmaskedKeywordRawValue(matchingKeyword));
                                    if (saveDataObjects)
                                    {
                                        // The keyword is cloned into the item only when the caller
                                        // asked for data objects.
                                        item.ValueDataObject = (Keyword)matchingKeyword.Clone();
                                    }
                                }

                                // if a keyword's record was not found in the selected structure group, attempt to get the default value for the field
                                else if (field.DefaultValue != null && !field.DefaultValue.IsBlank)
                                {
                                    // The field's DefaultValue object is assigned directly rather
                                    // than a new value from CreateValue.
                                    item.Value = field.DefaultValue;
                                }
                            }
                            fieldValues.Add(item);
                        }
                        // The item index is passed as -1, and the record ID string ties each item
                        // back to its keyword record.
                        RepeaterItem newRepeaterItem = new RepeaterItem(repeater, -1, record.ID.ToString(), fieldValues);
                        result.Add(newRepeaterItem);
                    }
                }
                else
                {
                    // A keyword-sourced repeater without a group parameter is treated as a
                    // template configuration error.
                    throw new ArgumentException("Failed to determine MIKG group ID.  Please check the configuration of the template.");
                }
            }
            else
            {
                repeaterItemKey = 0;
            }
            repeaterItems = result;

            return true;
        }

        public override bool TryGetNestedTableInstance(NestedTableFormField tableField, out NestedTableInstance instance)
        {
            instance = null;
            return true;
        }

        /// <summary>
        /// The matching keyword is discarded; only the value and success flag reach the caller.
        /// </summary>
        public override bool TryGetValue(FormField field, out FieldValue value)
        {
            Keyword valueKeyword = null;
            return tryGetValue(field, out value, out valueKeyword);
        }

        /// <summary>
        /// Returns true when a non-blank keyword of the field's type exists or when the field has a
        /// non-blank default. Example: keywords [blank, "A"] give "A"; only blanks plus default "X"
        /// give "X" with valueKeyword null. Otherwise it returns false with the empty value from
        /// CreateValue.
        /// </summary>
        private bool tryGetValue(FormField field, out FieldValue value, out Keyword valueKeyword)
        {
            bool result = false;

            value = field.CreateValue();

            valueKeyword = null;
            if (field.FieldSource == (long)FieldSource.Keywords)
            {
                long kwType = Convert.ToInt64(field.FieldSourceParameter);
                // The keyword type is resolved in the session's data source before the list is
                // searched.
                KeywordType kt = KeywordType.FromID(_session.DataSourceName, kwType);

                // The first non-blank keyword in enumeration order is used; any later ones of the
                // same type are ignored.
                foreach (var kw in _keywordRecordList.Keywords.GetKeywordsOfType( kt ))
                {
                    if (!kw.IsBlank)
                    {
                        result = true;
                        value.SetValue(KeywordUtility.GetUnmaskedKeywordRawValue(kw));
                        valueKeyword = kw;
                        break;
                    }
                }
            }

            // if a keyword was not found or the keyword is blank, attempt to get the default value for the field
            if (!result && field.DefaultValue != null && !field.DefaultValue.IsBlank)
            {
                // The default replaces the created value, and valueKeyword stays null, which tells
                // a default apart from a found keyword.
                value = field.DefaultValue;
                result = true;
            }
        
            return result;
        }

        /// <summary>
        /// Writes are accepted and dropped: the setters return true without touching
        /// _keywordRecordList, so later reads still see the inherited values.
        /// </summary>
        public override bool TrySetKeywordValue(KeywordValue keywordValue)
        {
            return true;
        }

        public override bool TrySetRepeaterValue(RepeaterFormField repeater, long repeaterItemKey, IEnumerable<RepeaterItem> repeaterItems)
        {
            return true;
        }

        public override bool TrySetNestedTableInstance(NestedTableFormField nestedTable, NestedTableInstance instance)
        {
            return true;
        }

        public override bool TrySetValue(FormField field, FieldValue value)
        {
           return true;
        }

        public override bool TrySetSignatureValue(SignatureFormField field, SignatureFieldValue signature)
        {
            return true;
        }

        /// <summary>
        /// No stored signatures exist here, so the lookup reports failure with a null value.
        /// </summary>
        public override bool TryGetSignatureValue(SignatureFormField field, out SignatureFieldValue value)
        {
            value = null;
            return false;
        }

        public override void AddDocumentToWorkflow()
        {
            //not implemented
        }

        public override void ExecuteWorkflowEvent(Meldanix.Workflow.WorkflowEventSource eventsource, long eventcategory, Meldanix.Common.Core.Workflow.TryGetWorkflowEventProperties callback)
        {
            //not implemented
        }
        #endregion

    }
}
