/*
 * Defines a fixed set of query engine catalogs as static instances, made by a private constructor
 * so that no other catalogs are created. Equality, the == and != operators and the hash code all
 * go by ID alone. ToString gives the catalog's name.
 */
using System;

namespace Meldanix.Common.Core.ReportServices {
    /// <summary>
    /// A group of query engines, listed together to users: each query engine names the catalog
    /// it belongs to. Catalogs are the fixed instances below and compare by ID.
    /// </summary>
    public sealed class QueryEngineCatalog : IEquatable<QueryEngineCatalog> {
        public static readonly QueryEngineCatalog ReportServices = new QueryEngineCatalog(1, "ReportServices");
        public static readonly QueryEngineCatalog BAMCatalog = new QueryEngineCatalog(2, "BAM");
        public static readonly QueryEngineCatalog DKTCatalog = new QueryEngineCatalog(3, "DKT");
        public static readonly QueryEngineCatalog EisCatalog = new QueryEngineCatalog(4, "Eis");
        public static readonly QueryEngineCatalog RCCatalog = new QueryEngineCatalog(5, "RC");
        public static readonly QueryEngineCatalog SPCatalog = new QueryEngineCatalog(6, "SP");
        public static readonly QueryEngineCatalog WAMCatalog = new QueryEngineCatalog(7, "WAM");

        private QueryEngineCatalog(long id, string name) {
            ID = id;
            Name = name;
        }

        public long ID { get; }

        public string Name { get; }

        public bool Equals(QueryEngineCatalog other) {
            // Two catalogs with the same ID count as equal even when their names differ. A null
            // argument is never equal.
            return other != null && other.ID == ID;
        }

        public override bool Equals(object obj) {
            return Equals(obj as QueryEngineCatalog);
        }

        public override int GetHashCode() {
            // Hashes only the ID, matching Equals, so catalogs behave consistently as dictionary
            // or set keys.
            return ID.GetHashCode();
        }

        public static bool operator ==(QueryEngineCatalog left, QueryEngineCatalog right) {
            // ReferenceEquals comes first, so two nulls compare equal and a null left side never
            // calls Equals. For example, null == ReportServices fails the first test, finds left
            // null in the second, and gives false.
            return ReferenceEquals(left, right) || (!ReferenceEquals(left, null) && left.Equals(right));
        }

        public static bool operator !=(QueryEngineCatalog left, QueryEngineCatalog right) {
            return !(left == right);
        }

        public override string ToString() {
            return Name;
        }
    }
}
