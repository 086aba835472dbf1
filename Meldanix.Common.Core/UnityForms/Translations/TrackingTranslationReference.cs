namespace Meldanix.Common.Core.UnityForms.Translations
{
    public class TrackingTranslationReference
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
    }
}
