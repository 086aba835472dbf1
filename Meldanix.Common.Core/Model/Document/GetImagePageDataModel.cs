namespace Meldanix.Common.Core.Model.Document
{
    public class GetImagePageDataModel
    {
        public long DocumentID { get; set; }
        public long PageID { get; set; }
        public long RenditionID { get; set; }
        public object RequestedHeight { get; set; }
        public int RequestedWidth { get; set; }
        public long RevisionID { get; set; }
        public int TextEncoding { get; set; }
        public bool UseOverlay { get; set; }
        public GetImagePageDataModel()
        {
        }
        public GetImagePageDataModel(Meldanix.Types.Element arg0)
        {
        }
    }
}
