/*
 * Supplies form input from three dictionaries keyed by field ID, handed in at construction: plain
 * field values, repeater item lists and nested table instances. Each TryGet method looks its
 * field's ID up in the matching dictionary. It returns true whether or not the ID is present,
 * leaving the out value null when it is absent. Attachments, keyword values, signatures and the
 * language code are never drawn from stored data; they come back empty or null.
 */
using System.Collections.Generic;
using Meldanix.Common.Core.Keywords;
using Meldanix.Common.Core.UnityForms.Attachments;
using Meldanix.Common.Forms;

namespace Meldanix.Core.Forms.UnityAPI
{
    public class BasicUnityFormInput : UnityFormInput
    {
        Dictionary<string, FieldValue> _fieldValues;
        Dictionary<string, List<RepeaterItem>> _repeaterItems;
        Dictionary<string, NestedTableInstance> _nestedTables;

        public BasicUnityFormInput()
        { }

        public BasicUnityFormInput(Dictionary<string, FieldValue> fields, Dictionary<string, List<RepeaterItem>> repeaterItems, Dictionary<string, NestedTableInstance> nestedTables)
        {
            _fieldValues = fields;
            _repeaterItems = repeaterItems;
            _nestedTables = nestedTables;
        }

        public override IEnumerable<AttachedFile> GetAttachments(AttachmentFormField attachmentField)
        {
            return new AttachedFile[] { };
        }

        public override IEnumerable<KeywordValue> GetKeywordValues()
        {
            return new KeywordValue[] { };
        }

        public override bool TryGetRepeaterValues(RepeaterFormField repeater, out long repeaterItemKey, out List<RepeaterItem> items)
        {
            repeaterItemKey = 0;
            string repeaterField = repeater.ID;
            _repeaterItems.TryGetValue(repeaterField, out items);

            if (items != null)
            {
                // The repeater key is the item count, so three stored items give a key of 3; with
                // no entry for the repeater ID the key stays 0 and items stays null.
                repeaterItemKey = (long)items.Count;
            }

            return true;
        }

        public override bool TryGetNestedTableInstance(NestedTableFormField nestedTableField, out NestedTableInstance instance)
        {
            _nestedTables.TryGetValue(nestedTableField.ID, out instance);
            return true;
        }

        public override bool TryGetSignatureValue(SignatureFormField signature, out SignatureValue value)
        {
            value = null;
            return true;
        }

        public override bool TryGetValue(FormField field, out FieldValue value)
        {
            _fieldValues.TryGetValue(field.ID, out value);
            return true;
        }

        public override string GetLanguageCode()
        {
            return null;
        }
    }
}
