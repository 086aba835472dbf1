namespace Meldanix.Common.Core.Model.Document
{
    public class DisplayInfoModel
    {
        public object AllowMarkups { get; set; }
        public object FirstLineInPage { get; set; }
        public bool IsImageRenderedPDF { get; set; }
        public long OverlayXOffset { get; set; }
        public long OverlayYOffset { get; set; }
    }
}
