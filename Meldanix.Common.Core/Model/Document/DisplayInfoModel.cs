namespace Meldanix.Common.Core.Model.Document
{
    public class DisplayInfoModel : ModelBase
    {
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
        public bool IsImageRenderedPDF
        {
            get { return GetValue<bool>("IsImageRenderedPDF"); }
            set { SetValue("IsImageRenderedPDF", value); }
        }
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
    }
}
