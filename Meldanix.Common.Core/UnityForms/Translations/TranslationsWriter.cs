using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using Meldanix.Common.Forms;

namespace Meldanix.Common.Core.UnityForms.Translations
{
    /// <summary>
    /// Writes a translation file: the language line and the column titles, then for each form a
    /// title line followed by one line per string: form ID, string type, ID, revisions (comma
    /// separated), text and translation, split by the settings' separator. Line breaks and
    /// backslashes in texts are written as \r, \n and \\, so every string takes one line.
    /// </summary>
    public class TranslationsWriter : StreamWriter
    {
        private readonly string _separator;

        public TranslationsWriter(TranslationExportSettings settings, Stream stream, Encoding encoding, int bufferSize, bool leaveOpen)
            : base(stream, encoding, bufferSize, leaveOpen)
        {
            if (settings == null)
                throw new ArgumentNullException(nameof(settings));
            _separator = string.IsNullOrEmpty(settings.Separator) ? TranslationConstants.DefaultSeparator : settings.Separator;
        }

        public void WriteExportFileHeader(string languageName)
        {
            WriteLine(languageName);
            WriteLine(string.Join(_separator, "Form ID", "Type", "ID", "Revisions", "Text", "Translation"));
        }

        /// <summary>
        /// Writes one form's strings under its title; nothing when there are none.
        /// </summary>
        public void WriteTranslatedForm<TKey>(IDictionary<TKey, TranslationUsage> strings, string title, long formId, long language)
            where TKey : ExportedString
        {
            if (strings == null)
                throw new ArgumentNullException(nameof(strings));
            if (strings.Count == 0)
                return;

            WriteLine();
            WriteLine(Escape(title));
            foreach (var pair in strings)
            {
                TranslationUsage usage = pair.Value;
                WriteLine(string.Join(_separator,
                    formId.ToString(CultureInfo.InvariantCulture),
                    usage.StringType.ToString(),
                    usage.ID,
                    string.Join(TranslationConstants.RevisionSeparator.ToString(),
                        usage.Revisions.Distinct().OrderBy(r => r).Select(r => r.ToString(CultureInfo.InvariantCulture))),
                    Escape(pair.Key.BaseValue),
                    Escape(usage.TranslatedValue)));
            }
        }

        internal static string Escape(string value)
        {
            return (value ?? string.Empty).Replace("\\", "\\\\").Replace("\r", "\\r").Replace("\n", "\\n");
        }

        internal static string Unescape(string value)
        {
            var result = new StringBuilder(value.Length);
            for (int i = 0; i < value.Length; i++)
            {
                char c = value[i];
                if (c == '\\' && i + 1 < value.Length)
                {
                    char next = value[++i];
                    result.Append(next == 'r' ? '\r' : next == 'n' ? '\n' : next);
                }
                else
                {
                    result.Append(c);
                }
            }
            return result.ToString();
        }
    }
}
