/*
 * Parses translation files back into line items. FromStream opens the stream with the chosen
 * separator, Parse reads every remaining line, keeps only string lines and unescapes their texts,
 * and Dispose releases the reader. Header, title and blank lines are told apart by their shape,
 * not by their position.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Meldanix.Common.Forms;

namespace Meldanix.Common.Core.UnityForms.Translations
{
    /// <summary>
    /// Reads the string lines of a translation file as <see cref="TranslationsWriter"/> writes
    /// it; the language line, the column titles and the form titles are passed over.
    /// </summary>
    public sealed class TranslationReader : IDisposable
    {
        private readonly StreamReader _reader;
        private readonly string _separator;

        private TranslationReader(StreamReader reader, string separator)
        {
            _reader = reader;
            _separator = separator;
        }

        public static TranslationReader FromStream(Stream data, TranslationImportSettings settings, bool leaveOpen)
        {
            if (data == null)
                throw new ArgumentNullException(nameof(data));
            if (settings == null)
                throw new ArgumentNullException(nameof(settings));

            // Uses the same fallback as the writer, so both sides split on the same separator.
            var separator = string.IsNullOrEmpty(settings.Separator) ? TranslationConstants.DefaultSeparator : settings.Separator;
            // The true flag lets a byte order mark override UTF-8; leaveOpen decides whether
            // Dispose also closes data.
            return new TranslationReader(new StreamReader(data, TranslationConstants.DefaultEncoding, true, 4096, leaveOpen), separator);
        }

        /// <summary>
        /// Reads every string line of the file.
        /// </summary>
        public IEnumerable<TranslationLineItem> Parse()
        {
            // Reads eagerly to the end of the stream, so a second Parse on the same reader returns
            // nothing.
            var items = new List<TranslationLineItem>();
            string line;
            while ((line = _reader.ReadLine()) != null)
            {
                string[] columns = line.Split(new[] { _separator }, StringSplitOptions.None);
                // Lines without exactly six columns, or with a non-numeric first column, are
                // skipped; this passes over the language line, the column titles and blank lines.
                // For example "12\tAttachment\t5\t1,3\tHi\tHallo" yields form 12, ID "5" and
                // revisions 1 and 3.
                if (columns.Length != TranslationConstants.ColumnCount
                    || !long.TryParse(columns[0], NumberStyles.Integer, CultureInfo.InvariantCulture, out long formId))
                {
                    continue;
                }

                UnityFormStringType stringType;
                // Enum.TryParse also accepts numbers, so IsDefined rejects undefined values; a bad
                // type fails the whole parse instead of skipping the line.
                if (!Enum.TryParse(columns[1], out stringType) || !Enum.IsDefined(typeof(UnityFormStringType), stringType))
                {
                    throw new FormatException(string.Format("Unrecognized string type '{0}'.", columns[1]));
                }

                var item = new TranslationLineItem
                {
                    FormId = formId,
                    StringType = stringType,
                    ID = columns[2],
                    BaseValue = TranslationsWriter.Unescape(columns[4]),
                    TranslatedValue = TranslationsWriter.Unescape(columns[5])
                };
                // Empty entries are dropped, so an empty column or "1,,3" adds no extra revision.
                foreach (string revision in columns[3].Split(new[] { TranslationConstants.RevisionSeparator }, StringSplitOptions.RemoveEmptyEntries))
                {
                    item.Revisions.Add(VerifyConvertToInt64(revision.Trim(), "Failed to convert revision '{0}'.", revision));
                }
                items.Add(item);
            }
            return items;
        }

        /// <summary>
        /// The value as a number; a value that is not one fails with the formatted message.
        /// </summary>
        public static long VerifyConvertToInt64(string value, string errorFormat, params object[] args)
        {
            if (!long.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out long result))
            {
                throw new FormatException(string.Format(errorFormat, args));
            }
            return result;
        }

        public void Dispose()
        {
            _reader.Dispose();
        }
    }
}
