using System.Text;

namespace Meldanix.Common.Core.UnityForms.Translations
{
    /// <summary>
    /// The layout of translation files (see <see cref="TranslationsWriter"/>).
    /// </summary>
    public static class TranslationConstants
    {
        public static readonly Encoding DefaultEncoding = Encoding.UTF8;

        /// <summary>The column separator unless the settings name another.</summary>
        public const string DefaultSeparator = "\t";

        /// <summary>Separates the revision numbers in a line's revisions column.</summary>
        public const char RevisionSeparator = ',';

        /// <summary>The number of columns of a string line.</summary>
        public const int ColumnCount = 6;
    }
}
