namespace Meldanix.Applications.Minutes.Common {
    /// <summary>Links the ID an object had before it was copied or saved to the ID it has now.</summary>
    public class IdLink {
        public IdLink() {
        }

        public IdLink(long originalId, long newId) {
            OriginalId = originalId;
            NewId = newId;
        }

        public long OriginalId { get; set; }
        public long NewId { get; set; }
    }
}
