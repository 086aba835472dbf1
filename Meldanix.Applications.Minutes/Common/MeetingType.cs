namespace Meldanix.Applications.Minutes.Common {
    /// <summary>The type of a minutes meeting: its ID and name.</summary>
    public class MeetingType {
        public MeetingType() {
        }

        public MeetingType(long id, string name) {
            ID = id;
            Name = name;
        }

        public long ID { get; set; }
        public string Name { get; set; }
    }
}
