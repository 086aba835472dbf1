/*
 * Exposes one markup's fields as typed properties over ModelBase's keyed value store, each
 * property using its own name as the key.
 */
namespace Meldanix.Common.Core.Markup.Model
{
    /// <summary>
    /// One markup drawn on a page in the viewer, in client coordinates: its type, place, pen, colour, font and text (or Base64 image for freehand, checkmark and signature markups).
    /// </summary>
    public class VirtualImageMarkupModel : ModelBase
    {
        public VirtualImageMarkupModel()
        {
        }
        /// <summary>
        /// Hands the element to ModelBase, whose GetValue and SetValue the properties below read
        /// and write.
        /// </summary>
        public VirtualImageMarkupModel(Meldanix.Types.Element e)
            : base(e)
        {
        }
        /// <summary>
        /// Each key string must match what is already stored under it; renaming one leaves values
        /// written under the old key unread.
        /// </summary>
        public long PageId
        {
            get { return GetValue<long>("PageId"); }
            set { SetValue("PageId", value); }
        }
        /// <summary>
        /// The four Actual values are doubles, so fractional client positions and sizes keep their
        /// precision.
        /// </summary>
        public double ActualLeft
        {
            get { return GetValue<double>("ActualLeft"); }
            set { SetValue("ActualLeft", value); }
        }
        public double ActualTop
        {
            get { return GetValue<double>("ActualTop"); }
            set { SetValue("ActualTop", value); }
        }
        public double ActualWidth
        {
            get { return GetValue<double>("ActualWidth"); }
            set { SetValue("ActualWidth", value); }
        }
        public double ActualHeight
        {
            get { return GetValue<double>("ActualHeight"); }
            set { SetValue("ActualHeight", value); }
        }
        public double ActualThickness
        {
            get { return GetValue<double>("ActualThickness"); }
            set { SetValue("ActualThickness", value); }
        }
        /// <summary>
        /// FontSize, like the three Font flags and FontFamily, is stored whatever MarkupType is
        /// set; nothing here ties them together.
        /// </summary>
        public double FontSize
        {
            get { return GetValue<double>("FontSize"); }
            set { SetValue("FontSize", value); }
        }
        public Meldanix.Common.Core.ImageMarkupType MarkupType
        {
            // Stored as the enum's int value, so saved markups depend on ImageMarkupType's
            // numbering staying the same; an int with no matching member still casts without
            // error.
            get { return (Meldanix.Common.Core.ImageMarkupType)GetValue<int>("MarkupType"); }
            set { SetValue("MarkupType", (int)value); }
        }
        /// <summary>
        /// DownwardSlope and RightwardSlope are two independent flags, so all four combinations can
        /// be stored.
        /// </summary>
        public bool DownwardSlope
        {
            get { return GetValue<bool>("DownwardSlope"); }
            set { SetValue("DownwardSlope", value); }
        }
        public bool RightwardSlope
        {
            get { return GetValue<bool>("RightwardSlope"); }
            set { SetValue("RightwardSlope", value); }
        }
        public bool FontBold
        {
            get { return GetValue<bool>("FontBold"); }
            set { SetValue("FontBold", value); }
        }
        public bool FontItalic
        {
            get { return GetValue<bool>("FontItalic"); }
            set { SetValue("FontItalic", value); }
        }
        public bool FontUnderline
        {
            get { return GetValue<bool>("FontUnderline"); }
            set { SetValue("FontUnderline", value); }
        }
        /// <summary>
        /// Kept as text; this model neither checks nor converts its format.
        /// </summary>
        public string Color
        {
            get { return GetValue<string>("Color"); }
            set { SetValue("Color", value); }
        }
        public string Text
        {
            get { return GetValue<string>("Text"); }
            set { SetValue("Text", value); }
        }
        public string FontFamily
        {
            get { return GetValue<string>("FontFamily"); }
            set { SetValue("FontFamily", value); }
        }
        public long BitmapSourceId
        {
            get { return GetValue<long>("BitmapSourceId"); }
            set { SetValue("BitmapSourceId", value); }
        }
    }
}
