namespace Meldanix.Common.Core.Model.Canvas
{
    public class DocumentSplitCheck
    {
        public bool CanBeSplit { get; set; }
        public long DocumentId { get; set; }
    }
}
