using Meldanix.Common.Forms;

namespace Meldanix.Common.Core.UnityForms.Translations
{
    /// <summary>
    /// A translation reference whose state an import tracks: new (not stored yet), or existing
    /// with the string number it was stored under, and whether it was moved to another string.
    /// </summary>
    public class TrackingTranslationReference : TranslationReference
    {
        public TrackingTranslationReference(long formId, long revisionNum, long attachedDocTypeId, long customActionOptionId, string elementId, UnityFormStringType stringType)
            : base(formId, revisionNum, attachedDocTypeId, customActionOptionId, elementId, stringType)
        {
        }

        /// <summary>
        /// True for a reference not stored yet, false for a stored one, null until either is set.
        /// </summary>
        public bool? IsNew { get; private set; }

        /// <summary>
        /// The string number a stored reference had when it was loaded.
        /// </summary>
        public long? OriginalStringId { get; private set; }

        /// <summary>
        /// True once a stored reference has been moved to another string.
        /// </summary>
        public bool IsModified { get; private set; }

        public void SetNew()
        {
            IsNew = true;
            OriginalStringId = null;
        }

        public void SetExisting(long stringId)
        {
            IsNew = false;
            OriginalStringId = stringId;
        }

        public void SetModified()
        {
            IsModified = true;
        }
    }
}
