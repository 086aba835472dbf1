/*
 * Value-like link relation made of a reference and an optional curie link. Equality and hashing
 * cover both parts, and ToString gives the key used in HAL output.
 */
using System;

namespace Meldanix.OWIN.Core.Common
{
    public class Rel : IEquatable<Rel>
    {
        public Rel(string reference, Link curie = null)
        {
            Curie = curie;
            Reference = reference;
        }

        public Link Curie { get; private set; }
        public string Reference { get; private set; }

        public bool Equals(Rel other)
        {
            return (other != null) &&
                   string.Equals(Reference, other.Reference) &&
                   object.Equals(Curie, other.Curie);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as Rel);
        }

        public override int GetHashCode()
        {
            // The reference hash is multiplied by 397 before being XORed with the curie hash; a
            // null part contributes zero.
            return ((Reference != null ? Reference.GetHashCode() : 0) * 397) ^ (Curie != null ? Curie.GetHashCode() : 0);
        }

        public static bool operator ==(Rel left, Rel right)
        {
            // object.Equals handles null on either side before it calls the typed Equals.
            return object.Equals(left, right);
        }

        public static bool operator !=(Rel left, Rel right)
        {
            return !object.Equals(left, right);
        }

        public override string ToString()
        {
            if (Curie != null)
            {
                // A curie named "ex" with reference "orders" gives "ex:orders"; without a curie,
                // the bare reference is returned.
                return string.Format("{0}:{1}", Curie.Name, Reference);
            }

            return Reference;
        }
    }
}
