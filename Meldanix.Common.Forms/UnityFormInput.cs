/*
 * Declares the abstract source of a form's submitted data, with field, signature, repeater and
 * nested-table values read through Try-pattern methods that pair a bool result with an out value.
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
    public abstract class UnityFormInput
    {
        /// <summary>
        /// Attachments are asked for one attachment field at a time, while keyword values come for
        /// the whole input at once.
        /// </summary>
        public abstract IEnumerable<AttachedFile> GetAttachments(AttachmentFormField attachmentField);
        public abstract IEnumerable<KeywordValue> GetKeywordValues();
        /// <summary>
        /// A repeater yields a long item key alongside its list of items.
        /// </summary>
        public abstract bool TryGetRepeaterValues(RepeaterFormField repeater, out long repeaterItemKey, out List<RepeaterItem> items);
        public abstract bool TryGetSignatureValue(SignatureFormField signature, out SignatureValue value);
        public abstract bool TryGetValue(FormField field, out FieldValue value);
        public abstract bool TryGetNestedTableInstance(NestedTableFormField nestedTableField, out NestedTableInstance instance);
        public abstract string GetLanguageCode();
    }
}
