using Meldanix.Common.Forms;

namespace Meldanix.Common.Core.UnityForms.Translations
{
    /// <summary>
    /// The key of a translated string of a form revision: the language, the kind of string and
    /// what it belongs to (an element by its ID, or an attachment type or action option by its
    /// database number).
    /// </summary>
    public class TranslationProviderKey
    {
        public TranslationProviderKey()
        {
        }

        public TranslationProviderKey(long formId, long revisionNum, long lcid, long attachedDocTypeId,
            long customActionOptionId, string elementId, UnityFormStringType referenceType)
        {
            FormId = formId;
            RevisionNum = revisionNum;
            LCID = lcid;
            AttachedDocTypeId = attachedDocTypeId;
            CustomActionOptionId = customActionOptionId;
            ElementId = elementId;
            ReferenceType = referenceType;
        }

        public long FormId { get; set; }
        public long RevisionNum { get; set; }
        public long LCID { get; set; }
        public long AttachedDocTypeId { get; set; }
        public long CustomActionOptionId { get; set; }
        public string ElementId { get; set; }
        public UnityFormStringType ReferenceType { get; set; }

        /// <summary>True when the string belongs to a form element, found by its ID.</summary>
        public bool IsElementReference
        {
            get { return TranslationReference.GetIsElementReference(ReferenceType); }
        }

        /// <summary>
        /// The database number of what the string belongs to when it is not an element: the
        /// attachment type or, failing that, the action option.
        /// </summary>
        public long GetDatabaseObjectKey()
        {
            return AttachedDocTypeId != 0 ? AttachedDocTypeId : CustomActionOptionId;
        }
    }
}
