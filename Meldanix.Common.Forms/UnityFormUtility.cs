using System;
using System.Linq;
using Meldanix.Common.Core.Keywords;
using Meldanix.Keywords;

namespace Meldanix.Common.Forms
{
    /// <summary>
    /// Helpers for the keyword records a new Unity form is created with.
    /// </summary>
    public static class UnityFormUtility
    {
        /// <summary>
        /// Makes every keyword group record a new record instance of its own, so records copied
        /// from another document are stored as new instances, not as the source's.
        /// </summary>
        public static void AssignUniqueRecordIDs(KeywordRecordList keywordRecords)
        {
            if (keywordRecords == null)
            {
                return;
            }
            foreach (KeywordRecord record in keywordRecords)
            {
                if (record.Type == KeywordStorageType.StandAlone)
                {
                    continue;
                }
                record.ID = 0;
                record.IsNew = true;
                record.InstanceID = Guid.NewGuid();
            }
        }

        /// <summary>
        /// Removes the auto-increment keywords, so the new document draws fresh values for them.
        /// </summary>
        public static void ClearAutoIncrementKeys(KeywordRecordList keywordRecords)
        {
            if (keywordRecords == null)
            {
                return;
            }
            foreach (KeywordRecord record in keywordRecords)
            {
                foreach (Keyword keyword in record.Keywords.Where<Keyword>(k => k.KeywordType != null && k.KeywordType.IsAutoIncrement).ToList())
                {
                    record.RemoveKeyword(keyword);
                }
            }
        }

        /// <summary>
        /// Whether the session's user holds the privilege on the form's document: on the stored
        /// document's type, or on the form's document type when the document is not stored yet
        /// (ID 0).
        /// </summary>
        public static bool HasDocumentPrivilege(UnityForm form, long documentID, Meldanix.Core.Session session, DocumentPrivilege privilege)
        {
            if (documentID <= 0)
            {
                return Meldanix.Core.User.GetDocumentTypePrivileges(session, privilege, form.ObjectTypeID);
            }
            Meldanix.Core.Document document = Meldanix.Core.Document.FromID(session, documentID);
            return document != null && Meldanix.Core.User.GetDocumentTypePrivileges(session, privilege, document);
        }

        /// <summary>The keys of the fields the user may edit, as the Unity API's script arguments take them.</summary>
        public static System.Collections.Generic.List<string> GetEditableFieldsForAPI(SecuredTemplate securedTemplate)
        {
            return securedTemplate.EditableFields.Select(field => field.ID).ToList();
        }

        /// <summary>The keys of the fields the user may see, as the Unity API's script arguments take them.</summary>
        public static System.Collections.Generic.List<string> GetVisibleFieldsForAPI(SecuredTemplate securedTemplate)
        {
            return securedTemplate.VisibleFields.Select(field => field.ID).ToList();
        }

        /// <summary>The fields of type T that a form template or a repeater (or nested table) holds.</summary>
        public static System.Collections.Generic.IEnumerable<T> GetFieldTypes<T>(IFormFieldTypeContainer container) where T : FormFieldBase
        {
            UnityForm form = container as UnityForm;
            if (form != null)
            {
                return form.Fields.Concat<FormFieldBase>(form.CalculatedFields).Concat(form.Repeaters).Concat(form.NestedTableFields)
                    .Concat(form.DocumentPropertyFields).Concat(form.Signatures).Concat(form.AttachmentFields).OfType<T>();
            }
            RepeaterFormField repeater = container as RepeaterFormField;
            return repeater != null ? repeater.Fields.Concat<FormFieldBase>(repeater.CalculatedFields).OfType<T>() : Enumerable.Empty<T>();
        }

        /// <summary>Finds the field whose ID is the name (the name the Unity API gives the field), ignoring case.</summary>
        public static bool TryGetField<T>(System.Collections.Generic.IEnumerable<T> fields, string name, out T field) where T : FormFieldBase
        {
            field = fields.FirstOrDefault(f => ControlBase.IDComparer.Equals(f.ID, name));
            return field != null;
        }

        /// <summary>
        /// Whether the Unity API can show the field's values: its data type is one of the API's
        /// value field types, which carry the same numbers.
        /// </summary>
        public static bool IsFieldSupportedByAPI(FormField field)
        {
            return isDataTypeSupportedByAPI(field.DataType);
        }

        public static bool IsFieldSupportedByAPI(CalculatedFormField field)
        {
            return isDataTypeSupportedByAPI(field.DataType);
        }

        private static bool isDataTypeSupportedByAPI(FieldDataType dataType)
        {
            switch (dataType)
            {
                case FieldDataType.Numeric9:
                case FieldDataType.Numeric20:
                case FieldDataType.FloatingPoint:
                case FieldDataType.Date:
                case FieldDataType.AlphaNumeric:
                case FieldDataType.Currency:
                case FieldDataType.Decimal:
                case FieldDataType.Boolean:
                case FieldDataType.DateTime:
                    return true;
            }
            return false;
        }
    }
}
