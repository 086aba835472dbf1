namespace Meldanix.Common.Core.Keywords
{
    /// <summary>
    /// One restricted keyword value as the hashed keyword data cache keeps it.
    /// </summary>
    public class RestrictedKeyword
    {
        public RestrictedKeyword()
        {
        }

        public RestrictedKeyword(long keywordTypeID, string keywordValue)
        {
            KeywordTypeID = keywordTypeID;
            KeywordValue = keywordValue;
        }

        public long KeywordTypeID { get; set; }

        public string KeywordValue { get; set; }
    }
}
