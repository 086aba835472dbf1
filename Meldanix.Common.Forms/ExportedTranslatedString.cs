/*
 * Extends an exported string with its translated text, which counts in equality and hashing, so
 * two exports that differ only in translation are kept as different strings.
 */
using System;

namespace Meldanix.Common.Forms
{
    /// <summary>
    /// An exported form string that already has a translation.
    /// </summary>
    public class ExportedTranslatedString : ExportedString
    {
        public ExportedTranslatedString(long stringType, string id, string baseValue, string translatedValue)
            : base(stringType, id, baseValue)
        {
            TranslatedValue = translatedValue;
        }

        public string TranslatedValue { get; }

        protected override bool EqualsCore(ExportedString other)
        {
            // The cast holds because Equals first requires both objects to have the same runtime
            // type before it calls EqualsCore.
            return base.EqualsCore(other)
                && string.Equals(TranslatedValue, ((ExportedTranslatedString)other).TranslatedValue, StringComparison.Ordinal);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode() ^ (TranslatedValue ?? string.Empty).GetHashCode();
        }
    }
}
