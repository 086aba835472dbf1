namespace Meldanix.Common.Core.UnityForms.Translations
{
    public class TranslationLocale
    {
        public long FormID { get; set; }
        public long LCID { get; set; }
        public string LocaleName { get; set; }
        public TranslationLocale()
        {
        }
        public TranslationLocale(long ufformnum, long formrevnum, long lcid, string localename)
        {
            LCID = lcid;
            LocaleName = localename;
        }
    }
}
