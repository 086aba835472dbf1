using System;

namespace Meldanix.Common.Core.Repository
{
    /// <summary>
    /// Names one relationship of an item type: the type of the related items and a tag that tells
    /// apart two relationships to the same type. Two keys are equal when both parts are equal,
    /// so a key may serve as a dictionary key.
    /// </summary>
    public class RepositoryRelationshipKey : IEquatable<RepositoryRelationshipKey>
    {
        public RepositoryRelationshipKey(RepositoryItemType itemType, string tag)
        {
            ItemType = itemType;
            Tag = tag ?? string.Empty;
        }

        public RepositoryItemType ItemType { get; private set; }

        public string Tag { get; private set; }

        public bool Equals(RepositoryRelationshipKey other)
        {
            return !ReferenceEquals(other, null) && ItemType == other.ItemType && string.Equals(Tag, other.Tag, StringComparison.Ordinal);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as RepositoryRelationshipKey);
        }

        public override int GetHashCode()
        {
            return ((int)ItemType * 397) ^ StringComparer.Ordinal.GetHashCode(Tag);
        }

        public static bool operator ==(RepositoryRelationshipKey left, RepositoryRelationshipKey right)
        {
            return ReferenceEquals(left, null) ? ReferenceEquals(right, null) : left.Equals(right);
        }

        public static bool operator !=(RepositoryRelationshipKey left, RepositoryRelationshipKey right)
        {
            return !(left == right);
        }

        public override string ToString()
        {
            return ItemType + ":" + Tag;
        }
    }
}
