using System.Collections.Generic;
using Meldanix.Common.Core.UnityForms.Translations;

namespace Meldanix.Common.Forms
{
    /// <summary>
    /// What a translation export covers (the form templates) and how it writes the file.
    /// </summary>
    public class TranslationExportSettings
    {
        /// <summary>The column separator of the file.</summary>
        public string Separator { get; set; } = TranslationConstants.DefaultSeparator;

        /// <summary>Whether strings holding the separator are skipped (and listed) rather than stopping the export.</summary>
        public bool ContinueOnError { get; set; }

        public List<FormTemplateTranslationInfo> TemplateInfo { get; set; } = new List<FormTemplateTranslationInfo>();
    }
}
