namespace Meldanix.Common.Core.DocumentComposition {
    /// <summary>
    /// The parts of a content control's "ob.Type.Key[.Name|.ID]" tag.
    /// </summary>
    public class ContentControlTag {
        public ContentControlTag(ContentControlType type, string key, string secondName, long id, string text) {
            Type = type;
            Key = key;
            ID = id;
        }

        public long ID { get; }

        public string Key { get; }

        public ContentControlType Type { get; }
    }
}
