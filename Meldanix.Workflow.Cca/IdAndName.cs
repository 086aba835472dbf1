/*
 * Immutable pair of an id and a name, with value equality and a bracketed display string such as
 * "[5] Intake".
 */
using System;

namespace Meldanix.Workflow.Cca
{
    internal sealed class IdAndName
    {
        public long Id { get; }
        public string Name { get; }

        public IdAndName(long id, string name)
        {
            Id = id;
            Name = name;
        }

        /// <summary>
        /// Hashes both fields, so instances that are Equals produce the same hash, as a HashSet
        /// requires.
        /// </summary>
        public override int GetHashCode()
        {
            return HashCode.Combine(Id, Name);
        }

        public override bool Equals(object obj)
        {
            if (!(obj is IdAndName other))
            {
                return false;
            }
            // Names are compared ordinally, so "Queue" and "queue" with the same id are not equal.
            return Id == other.Id && String.Equals(Name, other.Name, StringComparison.Ordinal);
        }

        public override string ToString()
        {
            return $"[{Id}] {Name}";
        }
    }
}
