/*
 * Pairs an ObjectIdentifier with a flag that says whether it is exported as map-only. Equality
 * covers both parts, so hash sets, Distinct and Except treat the same identifier with different
 * flags as different entries.
 */
using System;
using System.Collections.Generic;
using Meldanix.Common.Core.ChangeControl;

namespace Meldanix.ChangeControl.Shared.Export {
    public sealed class ExportObjectIdentifier : IEquatable<ExportObjectIdentifier> {
        private const int _hashFactor = 7;

        /// <summary>
        /// Gets the ObjectIdenetifier
        /// </summary>
        public ObjectIdentifier Identifier { get; }

        /// <summary>
        /// Gets if this object id should be exported as map only
        /// </summary>
        public bool IsMapOnly { get; }

        /// <summary>
        /// The single-argument form makes a full, not map-only, reference.
        /// </summary>
        public ExportObjectIdentifier(ObjectIdentifier objId) : this(objId, false) { }

        public ExportObjectIdentifier(ObjectIdentifier objId, bool isMapOnly) {
            this.Identifier = objId;
            this.IsMapOnly = isMapOnly;
        }

        public static IEnumerable<ObjectIdentifier> RetrieveObjectIdentifiers(IEnumerable<ExportObjectIdentifier> identifiers) {
            foreach(var id in identifiers) {
                yield return id.Identifier;
            }
        }

        public bool Equals(ExportObjectIdentifier other) {
            return this.Identifier.Equals(other.Identifier) && this.IsMapOnly == other.IsMapOnly;
        }

        public override int GetHashCode() {
            // Mixes the identifier hash with the flag: a hash of h gives 7h + 1 when map-only and
            // 7h when full, with overflow wrapping in the default unchecked context.
            return this.Identifier.GetHashCode() * _hashFactor + this.IsMapOnly.GetHashCode();
        }

        public override bool Equals(object other) {
            bool result = false;
            if(other is ExportObjectIdentifier otherObj) {
                result = this.Equals(otherObj);
            }
            return result;
        }
    }
}
