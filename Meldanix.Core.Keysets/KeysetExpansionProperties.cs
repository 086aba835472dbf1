using System;
using Meldanix.Common.Core;

namespace Meldanix.Core.Keysets
{
    /// <summary>
    /// What one keyset expansion asks for. Keyset.ExpandKeysets copies each value onto the
    /// expansion strategy before it runs, so the defaults here are the strategy's own defaults.
    /// </summary>
    public class KeysetExpansionProperties : ICloneable
    {
        public KeysetExpansionProperties()
        {
        }

        public KeysetExpansionProperties(long keysetID, bool autoFillKeywords, long keysetRecordInstance,
            string keysetDataInstanceID, KeysetExpansionOptions keysetExpansionOptions)
        {
            KeysetID = keysetID;
            AutoFillKeywords = autoFillKeywords;
            KeysetRecordInstance = keysetRecordInstance;
            KeysetDataInstanceID = keysetDataInstanceID;
            KeysetExpansionOptions = keysetExpansionOptions;
        }

        /// <summary>
        /// The keyset to expand; 0 lets the strategy find the keyset from the primary keywords.
        /// </summary>
        public long KeysetID { get; set; }

        /// <summary>
        /// Whether a form fills its keywords from the keyset when it is rendered or stored.
        /// </summary>
        public bool AutoFillKeywords { get; set; }

        /// <summary>
        /// A specific keyword record instance to expand into.
        /// </summary>
        public long KeysetRecordInstance { get; set; }

        /// <summary>
        /// A specific keyset data row, which pins the values to fill.
        /// </summary>
        public string KeysetDataInstanceID { get; set; }

        public KeysetExpansionOptions KeysetExpansionOptions { get; set; } = KeysetExpansionOptions.AllowMultiKeywordExpansion;

        public bool RemoveBlanks { get; set; } = true;

        public bool RemoveDuplicates { get; set; } = true;

        public bool AllowMultipleExpansion { get; set; }

        public bool DoMultiKeyReplacementForDefaultStrategy { get; set; } = true;

        public object Clone()
        {
            return MemberwiseClone();
        }
    }
}
