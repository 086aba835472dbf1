namespace Meldanix.Common.Core.Model.Document
{
    public class ImageDetailsModel
    {
        public string FileId { get; set; }
    }
}
