namespace Meldanix.OnBaseApps
{

    /// <summary>
    /// Constant Fields used in OBA.
    /// </summary>
    public class OnBaseAppConstants
    {
        /// <summary>
        /// OBA System Bitmap PixelAndIcon Prefix.
        /// </summary>
        public const string SystemBitmapAndIconPrefix = "[AppBuilder]";
    }
}
