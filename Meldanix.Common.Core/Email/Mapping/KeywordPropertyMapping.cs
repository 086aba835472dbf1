namespace Meldanix.Common.Core.Email.Mapping
{
    public class KeywordPropertyMapping
    {
        public long InheritedKeywordID { get; set; }
        public object MetadataType { get; set; }
        public long PropertyID { get; set; }
        public string PropertyNameKey { get; set; }
        public object SourceType { get; set; }
    }
}
