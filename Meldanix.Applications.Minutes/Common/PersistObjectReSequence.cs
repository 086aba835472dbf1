namespace Meldanix.Applications.Minutes.Common {
    /// <summary>An object of the minutes given a new place among its siblings.</summary>
    public class PersistObjectReSequence {
        public ObjectDetail<ReOrderObjectType> ObjectDetail { get; set; }
        public long NewSequence { get; set; }
    }
}
