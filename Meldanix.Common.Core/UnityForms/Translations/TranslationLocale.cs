namespace Meldanix.Common.Core.UnityForms.Translations
{
    /// <summary>
    /// A locale a form revision has translations for (one uflocale row).
    /// </summary>
    public class TranslationLocale
    {
        public TranslationLocale(long formID, long formRevisionNum, long lcid, string localeName)
        {
            FormID = formID;
            FormRevisionNum = formRevisionNum;
            LCID = lcid;
            LocaleName = localeName;
        }

        public long FormID { get; private set; }
        public long FormRevisionNum { get; private set; }
        public long LCID { get; private set; }
        public string LocaleName { get; private set; }
    }
}
