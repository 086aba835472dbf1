namespace Meldanix.Applications.Minutes.Common {
    /// <summary>An object of the minutes moved under a new parent at a new place.</summary>
    public class PersistObjectMove {
        public ObjectDetail<PersistMoveObjectType> ObjectDetail { get; set; }
        public long NewParentId { get; set; }
        public long NewSequence { get; set; }
    }
}
