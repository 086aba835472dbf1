namespace Meldanix.Common.Core.UnityForms.Translations
{
    public class TrackingTranslationString
    {
        public void AddReference(Meldanix.Common.Core.UnityForms.Translations.TrackingTranslationReference refItem)
        {
            throw new System.NotImplementedException();
        }
        public void AddReferences(System.Collections.Generic.IEnumerable<Meldanix.Common.Core.UnityForms.Translations.TrackingTranslationReference> references)
        {
            throw new System.NotImplementedException();
        }
        public bool HasReferences { get; set; }
        public long ID { get; set; }
        public bool IsNew { get; set; }
        public object Key { get; set; }
        public object Lcid { get; set; }
        public object ReferenceRemoved { get; set; }
        public System.Collections.Generic.IEnumerable<Meldanix.Common.Core.UnityForms.Translations.TrackingTranslationReference> References { get; set; }
        public void RemoveReference(Meldanix.Common.Core.UnityForms.Translations.TrackingTranslationReference item1)
        {
            throw new System.NotImplementedException();
        }
        public string Value { get; set; }
        public TrackingTranslationString()
        {
        }
        internal TrackingTranslationString(long ufstringnum, long exportlcid, string ufstringvalue, Meldanix.Core.UnityForms.Translations.TranslationReferenceIdentityEquality<Meldanix.Common.Core.UnityForms.Translations.TrackingTranslationReference> refEquality, bool arg4)
        {
        }
    }
}
