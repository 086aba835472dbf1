using System.Windows;

namespace Meldanix.Core.Media
{
    /// <summary>
    /// What is known of a media stream being archived: its picture size, bit rates, length and
    /// codings, read from the stream's tracks or handed in with the document's storage properties.
    /// </summary>
    public class MediaStreamProperties
    {
        public MediaStreamProperties(Size resolution, long audioBitRate)
            : this(resolution, audioBitRate, 0)
        {
        }

        public MediaStreamProperties(Size resolution, long audioBitRate, long videoBitRate)
        {
            Resolution = resolution;
            AudioBitRate = audioBitRate;
            VideoBitRate = videoBitRate;
        }

        /// <summary>
        /// Width and height of the video, both 0 for audio alone.
        /// </summary>
        public Size Resolution { get; set; }

        public long AudioBitRate { get; set; }

        public long VideoBitRate { get; set; }

        public long DurationInMilliseconds { get; set; }

        /// <summary>
        /// The coding of the leading track (video before audio), such as avc1 or mp4a.
        /// </summary>
        public string FileType { get; set; }

        public double FrameRate { get; set; }

        public string Language { get; set; }

        public string VideoSubtype { get; set; }

        public long VideoBitsPerPixel { get; set; }

        public string AudioSubType { get; set; }

        /// <summary>
        /// The MPEG-4 audio object type, or null when not known.
        /// </summary>
        public int? AudioObjectType { get; set; }

        /// <summary>
        /// The identifier of the media item at the streaming vendor.
        /// </summary>
        public string MediaIdentifier { get; set; }

        /// <summary>
        /// Set when the document only holds the place of media kept elsewhere, so no manifest is
        /// made for it.
        /// </summary>
        public bool IsPlaceholderDocument { get; set; }

        /// <summary>
        /// Stored as the media file's cleanup status.
        /// </summary>
        public long CleanupStatus { get; set; }
    }
}
