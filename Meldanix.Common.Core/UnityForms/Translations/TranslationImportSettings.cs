namespace Meldanix.Common.Core.UnityForms.Translations
{
    /// <summary>
    /// What a translation file is imported as: the language and locale name its translations are
    /// stored under, and the column separator of the file.
    /// </summary>
    public class TranslationImportSettings
    {
        public long Lcid { get; set; }
        public string LocaleName { get; set; }
        public string Separator { get; set; } = TranslationConstants.DefaultSeparator;
    }
}
