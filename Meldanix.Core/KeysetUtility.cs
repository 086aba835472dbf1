using System.Collections.Generic;

namespace Meldanix.Core
{
    /// <summary>
    /// Keyset helpers shared by the expansion strategies and the keyword panel.
    /// </summary>
    public static class KeysetUtility
    {
        /// <summary>
        /// The record instance ID of a keyset row that has no ID of its own (a row of an external
        /// keyset): its values, as keyword type ID and normalized value in row order, which find the
        /// same row again in later results. It is never a plain number, so it is not taken for a
        /// row ID.
        /// </summary>
        public static string GetKeysetRecordInstanceID(KeysetData keysetData)
        {
            List<string> parts = new List<string>();
            foreach (KeysetValue value in keysetData.KeysetValues)
            {
                parts.Add(value.KeywordType.ID + "=" + value.GetNormalizedString());
            }
            return string.Join("|", parts);
        }
    }
}
