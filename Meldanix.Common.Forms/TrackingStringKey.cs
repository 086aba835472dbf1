namespace Meldanix.Common.Forms
{
    /// <summary>
    /// Identifies a translated string by its number (temporary numbers of new strings are
    /// negative).
    /// </summary>
    public class TrackingStringKey
    {
        public TrackingStringKey(long id)
        {
            ID = id;
        }

        public long ID { get; }

        public override bool Equals(object obj)
        {
            return obj is TrackingStringKey other && other.ID == ID;
        }

        public override int GetHashCode()
        {
            return ID.GetHashCode();
        }
    }
}
