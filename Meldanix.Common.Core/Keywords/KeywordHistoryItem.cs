namespace Meldanix.Common.Core.Keywords
{
    /// <summary>
    /// One keyword change of a keyword package: the keyword type, the value and whether the value
    /// was added or deleted; the package's callback writes it to the audit log.
    /// </summary>
    public class KeywordHistoryItem
    {
        /// <summary>
        /// The kind of change an item records.
        /// </summary>
        public enum KeywordAuditEntry
        {
            Add,
            Delete
        }

        public KeywordHistoryItem(KeywordType keywordType, string value, KeywordAuditEntry auditEvent)
        {
            KeywordType = keywordType;
            Value = value;
            Event = auditEvent;
        }

        public KeywordType KeywordType { get; }

        public string Value { get; }

        public KeywordAuditEntry Event { get; }
    }
}
