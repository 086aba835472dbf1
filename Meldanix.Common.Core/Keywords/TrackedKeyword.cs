using Meldanix.Keywords;

namespace Meldanix.Common.Core.Keywords
{
    /// <summary>
    /// One restricted keyword value as the keyword data cache keeps it: its type and normalized value.
    /// </summary>
    public class TrackedKeyword : ITrackedKeyword
    {
        public TrackedKeyword()
        {
        }

        public TrackedKeyword(long keywordTypeID, string value)
        {
            KeywordTypeID = keywordTypeID;
            Value = value;
        }

        public long KeywordTypeID { get; set; }

        public string Value { get; set; }
    }
}
