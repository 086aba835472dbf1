/*
 * Triple of id, name and item kind, with value equality, a display string and a report line.
 * Equals, the IEquatable Equals and the == and != operators agree: two instances match when id,
 * ordinal name and kind all match, and null matches only null.
 */
using System;

namespace Meldanix.Workflow.Cca
{
    internal class ItemIdAndName : IEquatable<ItemIdAndName>
    {
        public long Id { get; }
        public string Name { get; }
        public ItemKind Kind { get; }
        /// <summary>
        /// Virtual so that subclasses can change the report line; for id 5 and name "Intake" the
        /// base form is " - [5] Intake".
        /// </summary>
        public virtual string ReportEntry => $" - [{Id}] {Name}";

        public ItemIdAndName(long id, string name, ItemKind kind)
        {
            Id = id;
            Name = name;
            Kind = kind;
        }

        public ItemIdAndName(IdAndName idAndName, ItemKind kind)
            : this(idAndName.Id, idAndName.Name, kind)
        { }

        public override int GetHashCode()
        {
            return HashCode.Combine(Id, Name, Kind);
        }

        public override bool Equals(object obj)
        {
            var other = obj as ItemIdAndName;
            // This uses the overloaded ==, which is true here only when other is null, so an
            // object of another type ends up returning false.
            if (other == (ItemIdAndName)null)
            {
                return false;
            }
            return Equals(other);
        }

        public bool Equals(ItemIdAndName other)
        {
            // The cast to object compares references and avoids a recursive call into the
            // overloaded == operator.
            if ((object)other == null)
            {
                return false;
            }
            if (ReferenceEquals(this, other))
            {
                return true;
            }
            return Id == other.Id && String.Equals(Name, other.Name, StringComparison.Ordinal) && Kind == other.Kind;
        }

        public static bool operator ==(ItemIdAndName left, ItemIdAndName right)
        {
            // The same reference, including two nulls, is equal before any null check is made.
            if (ReferenceEquals(left, right))
            {
                return true;
            }
            if ((object)left == null || (object)right == null)
            {
                return false;
            }
            return left.Equals(right);
        }

        public static bool operator !=(ItemIdAndName left, ItemIdAndName right)
        {
            return !(left == right);
        }

        public override string ToString()
        {
            return $"[{Id}] {Name} ({Kind})";
        }
    }
}
