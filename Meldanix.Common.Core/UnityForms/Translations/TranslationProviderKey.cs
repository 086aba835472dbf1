namespace Meldanix.Common.Core.UnityForms.Translations
{
    public class TranslationProviderKey
    {
        public object ElementId { get; set; }
        public object GetDatabaseObjectKey()
        {
            throw new System.NotImplementedException();
        }
        public bool IsElementReference { get; set; }
        public object LCID { get; set; }
        public object ReferenceType { get; set; }
        public TranslationProviderKey()
        {
        }
        public TranslationProviderKey(object iD, object revisionNum, long languageID, int dbObjectID, int dbObjectID4, string fieldID, Meldanix.Common.Forms.UnityFormStringType stringType)
        {
        }
    }
}
