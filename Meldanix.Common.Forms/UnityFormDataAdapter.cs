/*
 * Defines what a form's data store implements. Try methods read and write field, repeater, nested
 * table and signature values and report success. Other members commit the instance and drive
 * workflow. The keyword and attachment members are virtual with do-nothing defaults. An adapter
 * that doesn't override them rejects keyword values, reports no attachment error, returns empty
 * lists from store and remove, and finds no attachments.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Meldanix;
using Meldanix.Common.Core.Keywords;
using Meldanix.Common.Forms.Services;
using Meldanix.Common.Core.UnityForms.Attachments;

namespace Meldanix.Common.Forms
{
    public abstract class UnityFormDataAdapter
    {
        public abstract DataSourceIdentifier DataSourceID { get; }
        public abstract bool PromptAfterCreate { get; }
        public abstract bool IsReadOnly { get; }
        public abstract void Commit(string instanceID, bool initiateWorkflow);
        public abstract bool TryGetSignatureValue(SignatureFormField field, out SignatureFieldValue value);
        public abstract bool TryGetRepeaterItems(RepeaterFormField repeater, out long repeaterItemKey, out IEnumerable<RepeaterItem> repeaterItems);
        public abstract bool TryGetNestedTableInstance(NestedTableFormField tableField, out NestedTableInstance instance);
        public abstract bool TryGetValue(FormField field, out FieldValue value);
        public abstract bool TrySetRepeaterValue(RepeaterFormField repeater, long repeaterItemKey, IEnumerable<RepeaterItem> repeaterItems);
        public abstract bool TrySetNestedTableInstance(NestedTableFormField nestedTable, NestedTableInstance instance);
        public abstract bool TrySetSignatureValue(SignatureFormField field, SignatureFieldValue value);
        public abstract bool TrySetValue(FormField field, FieldValue value);
        /// <summary>
        /// Applies a keyword value that the form input gives; an adapter that takes none returns false.
        /// </summary>
        public virtual bool TrySetKeywordValue(KeywordValue keywordValue)
        {
            return false;
        }
        public abstract void AddDocumentToWorkflow();
        public abstract void ExecuteWorkflowEvent(Meldanix.Workflow.WorkflowEventSource eventsource, long eventcategory, Meldanix.Common.Core.Workflow.TryGetWorkflowEventProperties callback);
        /// <summary>
        /// The default reports no error (null) and does no check.
        /// </summary>
        public virtual StorageError ValidateAttachmentsExistOnServer(string instanceID, Dictionary<AttachmentFormField, IList<AttachedFile>> attachedFilesByField)
        {
            return null;
        }
        /// <summary>
        /// The default stores nothing and returns an empty list.
        /// </summary>
        public virtual List<string> StoreAttachments(FormInstance instance, string instanceID, Dictionary<AttachmentFormField, IList<AttachedFile>> attachedFilesByField)
        {
            return new List<string>();
        }
        /// <summary>
        /// The default removes nothing and returns an empty list.
        /// </summary>
        public virtual List<string> RemoveAttachments(FormInstance instance, Dictionary<AttachmentFormField, IList<AttachedFile>> attachedFilesByField)
        {
            return new List<string>();
        }
        public virtual bool TryGetAttachments(AttachmentFormField attachmentField, out AttachmentCollection value)
        {
            // The out value is null whenever false is returned.
            value = null;
            return false;
        }
        /// <summary>
        /// The default leaves the collection as it is.
        /// </summary>
        public virtual void TryFetchMissingAttachments(AttachmentCollection collection)
        {
        }
    }
}
