namespace Meldanix.Common.Core.Media
{
    /// <summary>
    /// One track of an MP4 file (see <see cref="MP4Info"/>); sizes are pixels, the bit rate is
    /// bits per second.
    /// </summary>
    public class MP4TrackInfo
    {
        public enum TrackType
        {
            Other,
            Audio,
            Video
        }

        public TrackType Type { get; internal set; }

        public long Width { get; internal set; }

        public long Height { get; internal set; }

        public long BitRate { get; internal set; }

        /// <summary>
        /// The sample entry's four-character code, e.g. avc1 or mp4a.
        /// </summary>
        public string Coding { get; internal set; }

        public string CodingName { get; internal set; }

        public long BitDepth { get; internal set; }

        public long DurationInMilliseconds { get; internal set; }

        public double FrameRate { get; internal set; }

        public string Language { get; internal set; }
    }
}
