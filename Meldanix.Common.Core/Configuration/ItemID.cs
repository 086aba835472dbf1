using System;
using System.Globalization;
using Meldanix.Common.Core.Repository;
using Meldanix.Types;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Common.Core.Configuration
{
    /// <summary>
    /// Identifies one configuration item: its item type and its number in the database. Two IDs
    /// are equal when both parts are equal. None, All and Any are markers with no item behind
    /// them; their database numbers are negative, so a positive number is always a real item.
    /// </summary>
    [Serializable]
    public sealed class ItemID : IEquatable<ItemID>, IComparable<ItemID>, IItemID
    {
        /// <summary>
        /// No item selected.
        /// </summary>
        public static readonly ItemID None = new ItemID(RepositoryItemType.None, -1L);

        /// <summary>
        /// Every item of a kind.
        /// </summary>
        public static readonly ItemID All = new ItemID(RepositoryItemType.None, -2L);

        /// <summary>
        /// Whichever item applies.
        /// </summary>
        public static readonly ItemID Any = new ItemID(RepositoryItemType.None, -3L);

        private readonly RepositoryItemType _type;
        private long _databaseID;

        public ItemID(RepositoryItemType type, long databaseID)
        {
            _type = type;
            _databaseID = databaseID;
        }

        /// <summary>
        /// Reads an ID written by ToElement.
        /// </summary>
        public ItemID(Element element)
            : this((RepositoryItemType)Convert.ToInt64(element["Type"], CultureInfo.InvariantCulture),
                Convert.ToInt64(element["DatabaseID"], CultureInfo.InvariantCulture))
        {
        }

        public RepositoryItemType Type
        {
            get { return _type; }
        }

        public long DatabaseID
        {
            get { return _databaseID; }
        }

        /// <summary>
        /// False while the item is new: unsaved items carry database IDs at or below -1,000,000
        /// until the save gives them their real number (see SetDatabaseID).
        /// </summary>
        public bool IsSaved
        {
            get { return _databaseID > -1000000L; }
        }

        /// <summary>
        /// True when the ID names no item: the None marker, or database number 0 (which a data
        /// object's reference holds when it is not set).
        /// </summary>
        public bool IsUnknown()
        {
            return Equals(None) || _databaseID == 0L;
        }

        /// <summary>
        /// Gives this ID the database number its item got when saved; everyone holding the ID
        /// object sees the new number.
        /// </summary>
        internal void SetDatabaseID(long databaseID)
        {
            _databaseID = databaseID;
        }

        /// <summary>
        /// As a task configuration's item ID: the database number, and the item type under the
        /// workflow's number for it (the two enumerations number the item types alike); the
        /// markers have no item type.
        /// </summary>
        long IItemID.ID => _databaseID;

        IDType IItemID.IDType => _type == RepositoryItemType.None ? IDType.Undefined : (IDType)_type;

        bool IItemID.IsNone => Equals(None);

        bool IItemID.IsAll => Equals(All);

        bool IItemID.IsAny => Equals(Any);

        public bool Equals(ItemID other)
        {
            return !ReferenceEquals(other, null) && _type == other._type && _databaseID == other._databaseID;
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as ItemID);
        }

        public override int GetHashCode()
        {
            return ((int)_type * 397) ^ _databaseID.GetHashCode();
        }

        public static bool operator ==(ItemID left, ItemID right)
        {
            return ReferenceEquals(left, null) ? ReferenceEquals(right, null) : left.Equals(right);
        }

        public static bool operator !=(ItemID left, ItemID right)
        {
            return !(left == right);
        }

        /// <summary>
        /// Orders by item type, then by database number; a null ID comes first.
        /// </summary>
        public int CompareTo(ItemID other)
        {
            if (ReferenceEquals(other, null))
            {
                return 1;
            }

            int result = _type.CompareTo(other._type);
            return result != 0 ? result : _databaseID.CompareTo(other._databaseID);
        }

        /// <summary>
        /// Writes the item type as its number and the database number, for the ItemID(Element)
        /// constructor.
        /// </summary>
        public Element ToElement()
        {
            return new Element()
            {
                ["Type"] = (long)_type,
                ["DatabaseID"] = _databaseID
            };
        }

        public override string ToString()
        {
            return _type + ":" + _databaseID.ToString(CultureInfo.InvariantCulture);
        }
    }
}
