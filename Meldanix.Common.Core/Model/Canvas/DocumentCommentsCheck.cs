namespace Meldanix.Common.Core.Model.Canvas
{
    public class DocumentCommentsCheck
    {
        public bool AllowComments { get; set; }
        public long DocumentId { get; set; }
        public long DocumentTypeId { get; set; }
        public object NewDocumentsRequireComments { get; set; }
        public object RequireComments { get; set; }
    }
}
