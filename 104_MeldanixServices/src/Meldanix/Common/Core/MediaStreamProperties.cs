namespace Meldanix.Common.Core
{
    public class MediaStreamProperties
    {
        public long AudioBitRate { get; set; }
        public object AudioObjectType { get; set; }
        public object AudioSubType { get; set; }
        public Meldanix.Core.Media.Data.MediaFile.MediaCleanupStatus CleanupStatus { get; set; }
        public long DurationInMilliseconds { get; set; }
        public object FileType { get; set; }
        public object FrameRate { get; set; }
        public bool IsPlaceholderDocument { get; set; }
        public object Language { get; set; }
        public string MediaIdentifier { get; set; }
        public object Resolution { get; set; }
        public int VideoBitRate { get; set; }
        public int VideoBitsPerPixel { get; set; }
        public object VideoSubtype { get; set; }
        public MediaStreamProperties()
        {
        }
        public MediaStreamProperties(System.Windows.Size arg0, int arg1)
        {
        }
        public MediaStreamProperties(System.Windows.Size arg0, long audioBitrate, long videoBitrate)
        {
            AudioBitRate = audioBitrate;
            VideoBitRate = videoBitrate;
        }
    }
}
