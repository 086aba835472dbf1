/*
 * Exposes one candidate packet item as values read and written by string key. These include its
 * dates, ids, item set membership, requested page range and a table-of-contents flag. It has both
 * a parameterless constructor and one that wraps an existing element.
 */
namespace Meldanix.Common.Core.Model.DocumentPacket
{
    public class PacketItemModel : ModelBase
    {
        public PacketItemModel()
        {
        }
        /// <summary>
        /// Date and FilterDateValue are stored independently; neither is derived from the other
        /// here.
        /// </summary>
        public System.DateTime Date
        {
            get { return GetValue<System.DateTime>("Date"); }
            set { SetValue("Date", value); }
        }
        public System.DateTime FilterDateValue
        {
            get { return GetValue<System.DateTime>("FilterDateValue"); }
            set { SetValue("FilterDateValue", value); }
        }
        public long Id
        {
            get { return GetValue<long>("Id"); }
            set { SetValue("Id", value); }
        }
        /// <summary>
        /// A stored flag only; no date filtering happens in this class.
        /// </summary>
        public bool ImmuneToDateFiltering
        {
            get { return GetValue<bool>("ImmuneToDateFiltering"); }
            set { SetValue("ImmuneToDateFiltering", value); }
        }
        /// <summary>
        /// Typed as object, so whatever was stored is returned uncast.
        /// </summary>
        public object InvalidFileType
        {
            get { return GetValue<object>("InvalidFileType"); }
            set { SetValue("InvalidFileType", value); }
        }
        /// <summary>
        /// ItemSetID, ItemSetName and ItemSetSeqNum are copied values, not a link to a
        /// PacketItemSetModel, so they can drift apart from one.
        /// </summary>
        public long ItemSetID
        {
            get { return GetValue<long>("ItemSetID"); }
            set { SetValue("ItemSetID", value); }
        }
        public string ItemSetName
        {
            get { return GetValue<string>("ItemSetName"); }
            set { SetValue("ItemSetName", value); }
        }
        public long ItemSetSeqNum
        {
            get { return GetValue<long>("ItemSetSeqNum"); }
            set { SetValue("ItemSetSeqNum", value); }
        }
        public string Name
        {
            get { return GetValue<string>("Name"); }
            set { SetValue("Name", value); }
        }
        public long RenditionId
        {
            get { return GetValue<long>("RenditionId"); }
            set { SetValue("RenditionId", value); }
        }
        public long RevisionId
        {
            get { return GetValue<long>("RevisionId"); }
            set { SetValue("RevisionId", value); }
        }
        public PacketItemModel(Meldanix.Types.Element document)
            : base(document)
        {
        }
        /// <summary>
        /// A raw string, stored without parsing.
        /// </summary>
        public string RequestedPageRange
        {
            get { return GetValue<string>("RequestedPageRange"); }
            set { SetValue("RequestedPageRange", value); }
        }
        public bool IsTableOfContents
        {
            get { return GetValue<bool>("IsTableOfContents"); }
            set { SetValue("IsTableOfContents", value); }
        }
    }
}
