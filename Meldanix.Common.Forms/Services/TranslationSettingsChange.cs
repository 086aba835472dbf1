namespace Meldanix.Common.Forms.Services
{
    /// <summary>
    /// A change of a form template's translation settings.
    /// </summary>
    public class TranslationSettingsChange
    {
        public long TemplateId { get; set; }
        public bool IsTranslated { get; set; }
        /// <summary>The primary language (LCID), written when the template is translated.</summary>
        public long PrimaryLocale { get; set; }
        public string PrimaryLocaleName { get; set; }
    }
}
