namespace Meldanix.Applications.Minutes.Common {
    /// <summary>
    /// Names a stored object of the minutes that is moved or reordered: its kind, its ID and, for a
    /// section, the ID of the hidden item that stands for it.
    /// </summary>
    public class ObjectDetail<TObjectType> {
        public TObjectType ObjectType { get; set; }
        public long ObjectId { get; set; }
        public long HiddenItemId { get; set; }
    }
}
