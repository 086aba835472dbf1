namespace Meldanix.Common.Core.Model.Canvas
{
    /// <summary>
    /// Whether a document can be split by document separation; the client sends the document's
    /// ID and receives the answer on the same element.
    /// </summary>
    public class DocumentSplitCheck : ModelBase
    {
        public DocumentSplitCheck()
        {
        }
        public DocumentSplitCheck(Meldanix.Types.Element arg0)
            : base(arg0)
        {
        }
        public bool CanBeSplit
        {
            get { return GetValue<bool>("CanBeSplit"); }
            set { SetValue("CanBeSplit", value); }
        }
        public long DocumentId
        {
            get { return GetValue<long>("DocumentId"); }
            set { SetValue("DocumentId", value); }
        }
    }
}
