namespace Meldanix.GIS.Common.Models
{
    /// <summary>
    /// One keyword value of a document, with its keyword type and, when asked for, the type's name.
    /// </summary>
    public class ServiceKeyword
    {
        public ServiceKeyword()
        {
        }

        public ServiceKeyword(long keywordTypeId, string value)
        {
            KeywordTypeId = keywordTypeId;
            Value = value;
        }

        public ServiceKeyword(long keywordTypeId, string value, string keywordTypeName)
            : this(keywordTypeId, value)
        {
            KeywordTypeName = keywordTypeName;
        }

        public long KeywordTypeId { get; set; }

        public string Value { get; set; }

        public string KeywordTypeName { get; set; }

        public override string ToString()
        {
            return string.Format("{0}={1}", KeywordTypeName ?? KeywordTypeId.ToString(), Value);
        }
    }
}
