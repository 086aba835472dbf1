/*
 * Feeds a Unity form with field values taken from a Briefcase page's data stream. The stream is
 * wrapped once in a FieldValueXmlProcessor, and each value lookup asks that processor. Plain
 * fields and repeaters are looked up only when their FieldSource is Undefined, while nested tables
 * are looked up for any source. Attachments, keyword values, signatures and the language code are
 * never supplied. Every Try method returns true, and when nothing is found the out value is null.
 */
using System.Collections.Generic;
using System.Linq;
using Meldanix.Common.Core.UnityForms.Attachments;
using Meldanix.Common.Forms;
using Meldanix.Core.Forms;
using FieldSourceType = Meldanix.Common.Forms.FormKeyName.FieldSourceType;

namespace Meldanix.Core.Briefcase.Sync
{
    /// <summary>
    /// Representation of a form that is supplied with Briefcase data.
    /// </summary>
    public sealed class SyncDataFormInput : UnityFormInput
    {
        private readonly PageData _pageData;
        private readonly FieldValueXmlProcessor _xmlProcessor;

        /// <summary>
        /// Creates a new instance of the object with the values contained in the supplied <see cref="PageData"/>.
        /// </summary>
        /// <param name="pageData">The <see cref="PageData"/> object containing the form values.</param>
        public SyncDataFormInput(PageData pageData)
        {
            _pageData = pageData;

            // Built once here and shared by every lookup below.
            _xmlProcessor = new FieldValueXmlProcessor(_pageData.Stream);
        }

        /// <inheritdoc />
        public override IEnumerable<AttachedFile> GetAttachments(AttachmentFormField attachmentField)
        {
            // An empty array, not null, so callers can enumerate the result directly.
            return new AttachedFile[0];
        }

        /// <inheritdoc />
        public override IEnumerable<KeywordValue> GetKeywordValues()
        {
            return new KeywordValue[0];
        }

        /// <inheritdoc />
        public override bool TryGetRepeaterValues(RepeaterFormField repeater, out long repeaterItemKey, out List<RepeaterItem> items)
        {
            IEnumerable<RepeaterItem> repeaterItems;
            // Repeaters with any defined source skip the XML and fall through to the empty result
            // below.
            if (repeater.FieldSource == FieldSourceType.Undefined && _xmlProcessor.TryGetRepeaterValue(repeater, out repeaterItemKey, out repeaterItems))
            {
                items = new List<RepeaterItem>(repeaterItems);
                // Table-typed fields are left out of the default-filling pass.
                var nonTableFields = repeater.Fields.Where(field => field.DataType != FieldDataType.Table).ToList();
                foreach (RepeaterItem item in items)
                {
                    foreach (var nonTableField in nonTableFields)
                    {
                        RepeaterFieldValue repeaterFieldValue;
                        if (item.TryGetRepeaterFieldValue(nonTableField.ID, out repeaterFieldValue))
                        {
                            // A field present in an item with a null value gets the field's
                            // created default. Fields absent from the item stay absent, so an item
                            // holding two of three fields still holds two.
                            if (repeaterFieldValue.Value == null)
                            {
                                repeaterFieldValue.Value = nonTableField.CreateValue();
                            }
                        }
                    }
                }
                return true;
            }
            // Still returns true, with items null and key 0, when the XML has nothing.
            repeaterItemKey = 0;
            items = null;
            return true;
        }

        /// <inheritdoc />
        public override bool TryGetSignatureValue(SignatureFormField signature, out SignatureValue value)
        {
            value = null;
            return true;
        }

        /// <inheritdoc />
        public override bool TryGetValue(FormField field, out FieldValue value)
        {
            if (field.FieldSource == FieldSourceType.Undefined && _xmlProcessor.TryGetValue(field, out value))
            {
                return true;
            }

            value = null;
            return true;
        }

        /// <inheritdoc />
        public override bool TryGetNestedTableInstance(NestedTableFormField nestedTableField, out NestedTableInstance instance)
        {
            // There is no FieldSource check here, unlike the other lookups.
            if (_xmlProcessor.TryGetNestedTableInstance(nestedTableField, out instance))
            {
                return true;
            }

            instance = null;
            return true;
        }
        
        /// <inheritdoc />
        public override string GetLanguageCode()
        {
            return null;
        }
    }
}
