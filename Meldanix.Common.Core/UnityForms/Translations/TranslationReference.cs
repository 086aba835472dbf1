namespace Meldanix.Common.Core.UnityForms.Translations
{
    public class TranslationReference
    {
        public long AttachedDocTypeId { get; set; }
        public static object Create(object iD, object revisionNum, long attachedDocTypeNum, Meldanix.Common.Forms.UnityFormStringType attachmentButtonText)
        {
            throw new System.NotImplementedException();
        }
        public long CustomActionOptionId { get; set; }
        public string ElementId { get; set; }
        public long FormId { get; set; }
        public static bool GetIsElementReference(Meldanix.Common.Forms.UnityFormStringType type)
        {
            throw new System.NotImplementedException();
        }
        public object IdToString()
        {
            throw new System.NotImplementedException();
        }
        public long ReferenceType { get; set; }
        public long RevisionNum { get; set; }
        public TranslationReference()
        {
        }
        public TranslationReference(long ufformnum, long formrevnum, long ufattachdtnum, long ufuseractoptnum, string uffieldkey, Meldanix.Common.Forms.UnityFormStringType arg5)
        {
        }
    }
}
