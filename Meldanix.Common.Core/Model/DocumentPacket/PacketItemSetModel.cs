/*
 * Exposes an item set of a packet as values read and written by string key: name, id, sequence
 * number, a required flag, a copy count and its type values.
 */
namespace Meldanix.Common.Core.Model.DocumentPacket
{
    /// <summary>
    /// Declares no constructor, so it can only be created empty through the implicit parameterless
    /// one.
    /// </summary>
    public class PacketItemSetModel : ModelBase
    {
        public string Name
        {
            get { return GetValue<string>("Name"); }
            set { SetValue("Name", value); }
        }
        public long ID
        {
            get { return GetValue<long>("ID"); }
            set { SetValue("ID", value); }
        }
        public long SeqNum
        {
            get { return GetValue<long>("SeqNum"); }
            set { SetValue("SeqNum", value); }
        }
        public bool Required
        {
            get { return GetValue<bool>("Required"); }
            set { SetValue("Required", value); }
        }
        /// <summary>
        /// A raw long with no range check, so zero or negative counts are stored as given.
        /// </summary>
        public long NumOfCopies
        {
            get { return GetValue<long>("NumOfCopies"); }
            set { SetValue("NumOfCopies", value); }
        }
        public long ItemSetType
        {
            get { return GetValue<long>("ItemSetType"); }
            set { SetValue("ItemSetType", value); }
        }
        public long ItemSetTypeID
        {
            get { return GetValue<long>("ItemSetTypeID"); }
            set { SetValue("ItemSetTypeID", value); }
        }
    }
}
