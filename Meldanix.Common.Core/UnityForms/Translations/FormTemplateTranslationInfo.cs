using Meldanix.Common.Forms;

namespace Meldanix.Common.Core.UnityForms.Translations
{
    /// <summary>
    /// A form template to export translations of: its primary language (not exported), and
    /// whether the active revision or revisions 1 to <see cref="Maxrevnum"/> are exported.
    /// </summary>
    public class FormTemplateTranslationInfo
    {
        public long TemplateID { get; set; }
        public long PrimaryLanguage { get; set; }
        public ExportTranslationsRevisionMode RevisionMode { get; set; }
        public long Maxrevnum { get; set; }
    }
}
