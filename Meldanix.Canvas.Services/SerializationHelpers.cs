/*
 * Turns the advanced capture form model objects into Element property bags. There is one static
 * Elementify overload for each of the four types, and the compiler picks one from the argument's
 * declared type. Each overload creates a fresh Element, adds one short-keyed property per model
 * value and returns it, without touching Session or any response. The keys line up with the
 * parameter names LiveTemplate declares, so an element and a service call name the same value with
 * the same word.
 */
using Meldanix.Types;
using Meldanix.Core;

namespace Meldanix.Canvas.Services
{
    internal class SerializationHelpers
    {
        internal static Element Elementify(AIForm form)
        {
            Element field = new Element();
            // The form's own id goes under fId, the same key the field, zone and sub-field
            // elements use for their owning form.
            field.Properties.Add("fId", form.ID);
            field.Properties.Add("fName", form.Name);
            field.Properties.Add("dtId", form.DocumentTypeID);
            field.Properties.Add("suspectLev", form.SuspectLevel);
            field.Properties.Add("minOcrPgs", form.MinimumOCRPages);
            field.Properties.Add("maxOcrPgs", form.MaximumOCRPages);
            // The key is vbScriptId here and in the identification zone element but vbScripId in
            // the field element, so a consumer reading script ids must use each key exactly as
            // written.
            field.Properties.Add("vbScriptId", form.VBScriptID);
            field.Properties.Add("noteTypeId", form.NoteTypeID);
            field.Properties.Add("seqKts", form.SequenceKeywordTypes);
            field.Properties.Add("institution", form.InstitutionID);
            field.Properties.Add("noteText", form.NoteText);
            field.Properties.Add("identGuid", form.FormIdentifierGUID);
            field.Properties.Add("templateNote", form.TemplateNote);

            return field;
        }

        internal static Element Elementify(AIFormField field)
        {
            Element element = new Element();
            // Fields carry their own id as fldId and their page as fldPgId, where GetFormFields
            // writes id and pgId.
            element.Properties.Add("fldId", field.ID);
            element.Properties.Add("fId", field.FormID);
            element.Properties.Add("fldPgId", field.FieldPageID);
            element.Properties.Add("ktId", field.KeywordTypeID);
            element.Properties.Add("fLeft", field.FieldLeft);
            element.Properties.Add("fTop", field.FieldTop);
            element.Properties.Add("fBottom", field.FieldBottom);
            element.Properties.Add("fRight", field.FieldRight);
            element.Properties.Add("matchRegEx", field.MatchRegEx);
            element.Properties.Add("groupId", field.GroupID);
            element.Properties.Add("vbScripId", field.VBScriptID);
            element.Properties.Add("negRegEx", field.NegativeRegEx);
            element.Properties.Add("trashRegEx", field.TrashRegEx);
            element.Properties.Add("seqId", field.SequenceID);
            element.Properties.Add("fldGroupName", field.FieldGroupName);
            element.Properties.Add("ktSetName", field.KeywordTypeSetName);

            return element;
        }

        internal static Element Elementify(AIFormIdentificationField ident)
        {
            Element element = new Element();
            // Identification zones are keyed by identId and, unlike fields, carry matchLeft,
            // matchTop and a tolerance along with the zone's text in fldValue.
            element.Properties.Add("identId", ident.ID);
            element.Properties.Add("fId", ident.FormID);
            element.Properties.Add("seqId", ident.SequenceID);
            element.Properties.Add("fLeft", ident.FieldLeft);
            element.Properties.Add("fRight", ident.FieldRight);
            element.Properties.Add("fTop", ident.FieldTop);
            element.Properties.Add("fBottom", ident.FieldBottom);
            element.Properties.Add("fldValue", ident.FieldValue);
            element.Properties.Add("matchLeft", ident.MatchLeft);
            element.Properties.Add("matchTop", ident.MatchTop);
            element.Properties.Add("matchtTolerance", ident.MatchTolerance);
            element.Properties.Add("vbScriptId", ident.VBScriptID);
            element.Properties.Add("fldGroupName", ident.FieldGroupName);

            return element;
        }

        internal static Element Elementify(AIFormSubField subField)
        {
            Element element = new Element();
            // fldId here is FormFieldID, the id of the field that owns the sub-field. No sub-field
            // id is written, so every sub-field of one field carries the same fldId.
            element.Properties.Add("fldId", subField.FormFieldID);
            element.Properties.Add("fId", subField.FormID);
            element.Properties.Add("seqId", subField.SequenceID);
            element.Properties.Add("ktId", subField.KeywordTypeID);
            element.Properties.Add("matchRegEx", subField.MatchRegEx);
            element.Properties.Add("negRegEx", subField.NegativeRegEx);
            element.Properties.Add("fLeft", subField.FieldLeft);
            element.Properties.Add("fTop", subField.FieldTop);
            element.Properties.Add("fRight", subField.FieldRight);
            element.Properties.Add("fBottom", subField.FieldBottom);
            // Sub-fields carry their own suspectLev, a key the form element also uses.
            element.Properties.Add("suspectLev", subField.SuspectLevel);

            return element;
        }
    }
}
