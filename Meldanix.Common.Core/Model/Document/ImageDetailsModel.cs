/*
 * Describes a page image file for display: its FileId, whether it is text and with which encoding,
 * its flips and rotation, whether it is raw, its horizontal and vertical DPI, whether the overlay
 * can be toggled, and a document-to-overlay scale. ImagePageDataModel holds one of these under its
 * ImageDetailsModel key.
 */
namespace Meldanix.Common.Core.Model.Document
{
    public class ImageDetailsModel : ModelBase
    {
        public ImageDetailsModel()
        {
        }
        public ImageDetailsModel(Meldanix.Types.Element e)
            : base(e)
        {
        }
        public string FileId
        {
            get { return GetValue<string>("FileId"); }
            set { SetValue("FileId", value); }
        }
        public bool IsText
        {
            get { return GetValue<bool>("IsText"); }
            set { SetValue("IsText", value); }
        }
        public int TextEncoding
        {
            get { return GetValue<int>("TextEncoding"); }
            set { SetValue("TextEncoding", value); }
        }
        public bool IsFlippedVertically
        {
            get { return GetValue<bool>("IsFlippedVertically"); }
            set { SetValue("IsFlippedVertically", value); }
        }
        public bool IsFlippedHorizontally
        {
            get { return GetValue<bool>("IsFlippedHorizontally"); }
            set { SetValue("IsFlippedHorizontally", value); }
        }
        /// <summary>
        /// Rotation is a plain int, and this class enforces no unit or allowed set of values.
        /// </summary>
        public int Rotation
        {
            get { return GetValue<int>("Rotation"); }
            set { SetValue("Rotation", value); }
        }
        public bool IsRawImage
        {
            get { return GetValue<bool>("IsRawImage"); }
            set { SetValue("IsRawImage", value); }
        }
        /// <summary>
        /// DpiX and DpiY are kept separately, so an image can have different horizontal and
        /// vertical resolutions.
        /// </summary>
        public int DpiX
        {
            get { return GetValue<int>("DpiX"); }
            set { SetValue("DpiX", value); }
        }
        public int DpiY
        {
            get { return GetValue<int>("DpiY"); }
            set { SetValue("DpiY", value); }
        }
        public bool CanToggleOverlay
        {
            get { return GetValue<bool>("CanToggleOverlay"); }
            set { SetValue("CanToggleOverlay", value); }
        }
        public System.Drawing.SizeF DocumentToOveralyScale
        {
            // The scale is stored as a System.Drawing.SizeF, so it has separate width and height
            // factors.
            get { return GetValue<System.Drawing.SizeF>("DocumentToOveralyScale"); }
            set { SetValue("DocumentToOveralyScale", value); }
        }
    }
}
