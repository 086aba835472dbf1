namespace Meldanix.Applications.Minutes.Common {
    /// <summary>The media of a minutes meeting: the ID of its media stream.</summary>
    public interface IMeetingMedia {
        string ID { get; }
    }
}
