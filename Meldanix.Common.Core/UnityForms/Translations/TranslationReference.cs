namespace Meldanix.Common.Core.UnityForms.Translations
{
    public class TranslationReference
    {
        public long AttachedDocTypeId { get; set; }
        /// <summary>
        /// A reference to a form element's string, found by the element's ID.
        /// </summary>
        public static TranslationReference Create(long formId, long revisionNum, string elementId, Meldanix.Common.Forms.UnityFormStringType stringType)
        {
            return new TranslationReference(formId, revisionNum, 0, 0, elementId, stringType);
        }

        /// <summary>
        /// A reference to a string of a database row: an attachment type for the attachment string
        /// types, an action option otherwise.
        /// </summary>
        public static TranslationReference Create(long formId, long revisionNum, long databaseObjectKey, Meldanix.Common.Forms.UnityFormStringType stringType)
        {
            switch (stringType)
            {
                case Meldanix.Common.Forms.UnityFormStringType.ActionOption:
                case Meldanix.Common.Forms.UnityFormStringType.ChildActionOption:
                case Meldanix.Common.Forms.UnityFormStringType.OptionText:
                case Meldanix.Common.Forms.UnityFormStringType.EventOption:
                    return new TranslationReference(formId, revisionNum, 0, databaseObjectKey, null, stringType);
                default:
                    return new TranslationReference(formId, revisionNum, databaseObjectKey, 0, null, stringType);
            }
        }
        public long CustomActionOptionId { get; set; }
        public string ElementId { get; set; }
        public long FormId { get; set; }
        /// <summary>
        /// True when a string of the type belongs to a form element (found by its field key);
        /// attachment and action option strings belong to a database row instead.
        /// </summary>
        public static bool GetIsElementReference(Meldanix.Common.Forms.UnityFormStringType type)
        {
            switch (type)
            {
                case Meldanix.Common.Forms.UnityFormStringType.Attachment:
                case Meldanix.Common.Forms.UnityFormStringType.AttachmentName:
                case Meldanix.Common.Forms.UnityFormStringType.AttachmentInstructions:
                case Meldanix.Common.Forms.UnityFormStringType.AttachmentDisplayName:
                case Meldanix.Common.Forms.UnityFormStringType.AttachmentTypeDisplayName:
                case Meldanix.Common.Forms.UnityFormStringType.AttachmentDescription:
                case Meldanix.Common.Forms.UnityFormStringType.AttachmentDocumentType:
                case Meldanix.Common.Forms.UnityFormStringType.AttachmentButtonText:
                case Meldanix.Common.Forms.UnityFormStringType.AttachmentGroupText:
                case Meldanix.Common.Forms.UnityFormStringType.ActionOption:
                case Meldanix.Common.Forms.UnityFormStringType.ChildActionOption:
                case Meldanix.Common.Forms.UnityFormStringType.OptionText:
                case Meldanix.Common.Forms.UnityFormStringType.EventOption:
                    return false;
                default:
                    return true;
            }
        }
        /// <summary>
        /// The ID the reference is written under in a translation file: the element ID, or the
        /// database object key for a reference that is not to an element.
        /// </summary>
        public string IdToString()
        {
            return IsElementReference
                ? ElementId
                : GetDatabaseObjectKey().ToString(System.Globalization.CultureInfo.InvariantCulture);
        }
        public long ReferenceType { get; set; }

        /// <summary>True when the reference is to a form element, found by its ID.</summary>
        public bool IsElementReference
        {
            get { return GetIsElementReference((Meldanix.Common.Forms.UnityFormStringType)ReferenceType); }
        }

        /// <summary>
        /// The database number of what the reference is to when it is not an element: the
        /// attachment type or, failing that, the action option.
        /// </summary>
        public long GetDatabaseObjectKey()
        {
            return AttachedDocTypeId != 0 ? AttachedDocTypeId : CustomActionOptionId;
        }
        public long RevisionNum { get; set; }
        public TranslationReference()
        {
        }
        public TranslationReference(long ufformnum, long formrevnum, long ufattachdtnum, long ufuseractoptnum, string uffieldkey, Meldanix.Common.Forms.UnityFormStringType arg5)
        {
            FormId = ufformnum;
            RevisionNum = formrevnum;
            AttachedDocTypeId = ufattachdtnum;
            CustomActionOptionId = ufuseractoptnum;
            ElementId = uffieldkey;
            ReferenceType = (long)arg5;
        }
    }
}
