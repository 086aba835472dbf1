namespace Meldanix.Controls.Web.Thumbnails
{
    /// <summary>
    /// The size at which a thumbnail is displayed.
    /// </summary>
    public enum DisplaySize
    {
        /// <summary>
        /// The default value (0) is the thumbnail size.
        /// </summary>
        Thumbnail = 0,
        /// <summary>
        /// The larger preview size.
        /// </summary>
        Preview = 1
    }
}
