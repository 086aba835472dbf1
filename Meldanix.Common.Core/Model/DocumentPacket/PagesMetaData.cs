namespace Meldanix.Common.Core.Model.DocumentPacket
{
    /// <summary>
    /// The page count of a packet document, handed back with the document it was counted for.
    /// </summary>
    public class PagesMetaData : ModelBase
    {
        public PagesMetaData()
        {
        }
        public PagesMetaData(Meldanix.Types.Element item)
            : base(item)
        {
        }
        public DocumentModel Document
        {
            get { return new DocumentModel(GetValue<Meldanix.Types.Element>("Document")); }
            set { SetValue("Document", value == null ? null : value.BackingElement); }
        }
        public long PageCount
        {
            get { return GetValue<long>("PageCount"); }
            set { SetValue("PageCount", value); }
        }
    }
}
