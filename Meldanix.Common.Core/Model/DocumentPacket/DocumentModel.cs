namespace Meldanix.Common.Core.Model.DocumentPacket
{
    /// <summary>
    /// A document of a packet as the client names it: the document, its revision and its rendition.
    /// </summary>
    public class DocumentModel : ModelBase
    {
        public DocumentModel()
        {
        }
        public DocumentModel(Meldanix.Types.Element item)
            : base(item)
        {
        }
        public long DocumentID
        {
            get { return GetValue<long>("DocumentID"); }
            set { SetValue("DocumentID", value); }
        }
        public long RevisionID
        {
            get { return GetValue<long>("RevisionID"); }
            set { SetValue("RevisionID", value); }
        }
        public long RenditionID
        {
            get { return GetValue<long>("RenditionID"); }
            set { SetValue("RenditionID", value); }
        }
    }
}
