namespace Meldanix.Common.Core.UnityForms.Translations
{
    /// <summary>
    /// A locale into which one revision of a form has been translated (one uflocale row).
    /// </summary>
    public class TranslationLocale
    {
        public TranslationLocale(long formID, long revisionNum, long lcid, string localeName)
        {
            FormID = formID;
            RevisionNum = revisionNum;
            LCID = lcid;
            LocaleName = localeName;
        }

        public long FormID { get; private set; }
        public long RevisionNum { get; private set; }
        public long LCID { get; private set; }
        public string LocaleName { get; private set; }
    }
}
