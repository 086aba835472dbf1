using System;

namespace Meldanix.Common.Core.ChangeControl {
    /// <summary>
    /// An item's name as change control shows it (Display) and as it is stored and must be unique
    /// (Real); for most items the two are the same.
    /// </summary>
    public sealed class Name : IEquatable<Name> {
        public static readonly Name Empty = new Name(string.Empty);

        public Name(string name) : this(name, name) { }

        public Name(string display, string real) {
            Display = display ?? string.Empty;
            Real = real ?? string.Empty;
        }

        public string Real { get; }

        public string Display { get; }

        /// <summary>Two names are the same when their real (stored) names are, without regard to case.</summary>
        public bool Equals(Name other) {
            return !ReferenceEquals(other, null) && string.Equals(Real, other.Real, StringComparison.OrdinalIgnoreCase);
        }

        public override bool Equals(object obj) {
            return Equals(obj as Name);
        }

        public override int GetHashCode() {
            return StringComparer.OrdinalIgnoreCase.GetHashCode(Real);
        }

        public override string ToString() {
            return Display;
        }
    }
}
