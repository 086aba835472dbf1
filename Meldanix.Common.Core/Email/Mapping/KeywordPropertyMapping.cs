namespace Meldanix.Common.Core.Email.Mapping
{
    /// <summary>
    /// Maps a value to the keyword type PropertyID of the documents made from attachments. Which of
    /// MetadataType, InheritedKeywordID and PropertyNameKey gives the value depends on SourceType.
    /// Two mappings with the same values are equal, so the configuration's sets hold one of each.
    /// </summary>
    public class KeywordPropertyMapping : PropertyMapping
    {
        public KeywordPropertyMapping()
            : base(MappingType.Keyword)
        {
        }

        public long InheritedKeywordID { get; set; }
        public AttachmentMetadataType MetadataType { get; set; }
        public long PropertyID { get; set; }
        public string PropertyNameKey { get; set; }
        public Source SourceType { get; set; }

        public override bool Equals(object obj)
        {
            return obj is KeywordPropertyMapping other
                && PropertyID == other.PropertyID
                && SourceType == other.SourceType
                && InheritedKeywordID == other.InheritedKeywordID
                && MetadataType == other.MetadataType
                && PropertyNameKey == other.PropertyNameKey;
        }

        public override int GetHashCode()
        {
            return PropertyID.GetHashCode() ^ ((int)SourceType << 8) ^ InheritedKeywordID.GetHashCode();
        }
    }
}
