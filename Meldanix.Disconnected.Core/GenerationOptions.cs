namespace Meldanix.Disconnected.Core
{
    /// <summary>
    /// How <see cref="FormGenerator"/> builds an e-form page: the post data to fill it from, the
    /// keyset to auto-fill with, and whether the page is read-only.
    /// </summary>
    public class GenerationOptions
    {
        public GenerationOptions()
        {
            KeysetDataInstanceId = -1;
        }

        /// <summary>The values to fill the form with; when null or empty, the document's own.</summary>
        public PostData PostData { get; set; }

        /// <summary>Whether the keyset <see cref="KeysetId"/> expands the values before the form is filled.</summary>
        public bool Autofill { get; set; }

        /// <summary>The keyset to auto-fill with.</summary>
        public long KeysetId { get; set; }

        /// <summary>The keyword record instance the keyset expands.</summary>
        public long KeysetInstanceId { get; set; }

        /// <summary>The keyset data instance to expand; -1 (the default) when none is given.</summary>
        public long KeysetDataInstanceId { get; set; }

        /// <summary>Whether every control of the page is made read-only.</summary>
        public bool ReadOnly { get; set; }

        /// <summary>
        /// Whether the page is still shown when a posted value cannot be read as its keyword's
        /// value: the value then stays out of the keywords. Otherwise such a value throws.
        /// </summary>
        public bool IsDisplayBadEformParsing { get; set; }
    }
}
