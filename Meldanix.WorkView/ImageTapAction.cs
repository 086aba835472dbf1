namespace Meldanix.WorkView
{
    /// <summary>
    /// Tap action for an image component.
    /// </summary>
    public enum ImageTapAction
    {
        /// <summary>
        /// <para>Indicates enlarging the image when tapped.</para>
        /// </summary>
        EnlargeImage = 0,

        /// <summary>
        /// <para>Indicates showing a file selector when tapped.</para>
        /// </summary>
        ShowFileSelector = 1,
    }
}
