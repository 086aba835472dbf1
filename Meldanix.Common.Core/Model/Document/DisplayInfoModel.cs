/*
 * Describes how a page is shown: the overlay offsets, lines per page and font size, plus switches
 * for empty, searchable, true-image and image-rendered PDF pages and for revisions.
 * ImagePageDataModel carries one of these under its DisplayInfoModel key, beside the image
 * details.
 */
namespace Meldanix.Common.Core.Model.Document
{
    public class DisplayInfoModel : ModelBase
    {
        public DisplayInfoModel()
        {
        }
        public DisplayInfoModel(Meldanix.Types.Element e)
            : base(e)
        {
        }
        /// <summary>
        /// AllowMarkups and FirstLineInPage are typed object, so whatever was stored comes back
        /// uncast, and callers must check its type before use.
        /// </summary>
        public object AllowMarkups
        {
            get { return GetValue<object>("AllowMarkups"); }
            set { SetValue("AllowMarkups", value); }
        }
        public object FirstLineInPage
        {
            get { return GetValue<object>("FirstLineInPage"); }
            set { SetValue("FirstLineInPage", value); }
        }
        public bool IsEmpty
        {
            get { return GetValue<bool>("IsEmpty"); }
            set { SetValue("IsEmpty", value); }
        }
        public bool IsImageRenderedPDF
        {
            get { return GetValue<bool>("IsImageRenderedPDF"); }
            set { SetValue("IsImageRenderedPDF", value); }
        }
        /// <summary>
        /// OverlayXOffset and OverlayYOffset are whole numbers kept under separate keys and are not
        /// combined into a point here.
        /// </summary>
        public long OverlayXOffset
        {
            get { return GetValue<long>("OverlayXOffset"); }
            set { SetValue("OverlayXOffset", value); }
        }
        public long OverlayYOffset
        {
            get { return GetValue<long>("OverlayYOffset"); }
            set { SetValue("OverlayYOffset", value); }
        }
        public long LinesPerPage
        {
            get { return GetValue<long>("LinesPerPage"); }
            set { SetValue("LinesPerPage", value); }
        }
        /// <summary>
        /// FontHeight and FontWidth, like LinesPerPage, are longs, and this class enforces no
        /// relation among them.
        /// </summary>
        public long FontHeight
        {
            get { return GetValue<long>("FontHeight"); }
            set { SetValue("FontHeight", value); }
        }
        public long FontWidth
        {
            get { return GetValue<long>("FontWidth"); }
            set { SetValue("FontWidth", value); }
        }
        public bool IsSearchable
        {
            get { return GetValue<bool>("IsSearchable"); }
            set { SetValue("IsSearchable", value); }
        }
        public bool IsTrueImage
        {
            get { return GetValue<bool>("IsTrueImage"); }
            set { SetValue("IsTrueImage", value); }
        }
        /// <summary>
        /// AllowRevisions is a bool, while AllowMarkups is an object.
        /// </summary>
        public bool AllowRevisions
        {
            get { return GetValue<bool>("AllowRevisions"); }
            set { SetValue("AllowRevisions", value); }
        }
    }
}

