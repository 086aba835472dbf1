namespace Meldanix.Applications.Minutes.Common {
    /// <summary>An agenda item type that the meeting's type allows.</summary>
    public class ItemType {
        public long ID { get; set; }
    }
}
