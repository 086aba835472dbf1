/*
 * Exposes one item of a final packet as stored values: an id, a table-of-contents flag, a page
 * range and a rendition id.
 */
namespace Meldanix.Common.Core.Model.DocumentPacket
{
    public class FinalPacketItemModel : ModelBase
    {
        public FinalPacketItemModel()
        {
        }
        public long ID
        {
            get { return GetValue<long>("ID"); }
            set { SetValue("ID", value); }
        }
        public bool IsTableOfContents
        {
            get { return GetValue<bool>("IsTableOfContents"); }
            set { SetValue("IsTableOfContents", value); }
        }
        /// <summary>
        /// Kept as an unparsed string; no range syntax is checked here.
        /// </summary>
        public string PageRange
        {
            get { return GetValue<string>("PageRange"); }
            set { SetValue("PageRange", value); }
        }
        public long RenditionID
        {
            get { return GetValue<long>("RenditionID"); }
            set { SetValue("RenditionID", value); }
        }
        public FinalPacketItemModel(Meldanix.Types.Element item)
            : base(item)
        {
        }
    }
}
