namespace Meldanix.Common.Core.UnityForms.Translations
{
    public class TrackingTranslationReference : TranslationReference
    {
        public object FormId { get; set; }
        public bool IsModified { get; set; }
        public object IsNew { get; set; }
        public object OriginalStringId { get; set; }
        public void SetExisting(long ufstringnum)
        {
            throw new System.NotImplementedException();
        }
        public void SetModified()
        {
            throw new System.NotImplementedException();
        }
        public void SetNew()
        {
            throw new System.NotImplementedException();
        }
        public TrackingTranslationReference()
        {
        }
        public long RevisionNum { get; set; }
        public TrackingTranslationReference(long formId, long rev, long pageId, long dataElementId, string elementId, Meldanix.Common.Core.UnityForms.Translations.UnityFormStringType stringType)
        {
            FormId = formId;
        }
    }
}
