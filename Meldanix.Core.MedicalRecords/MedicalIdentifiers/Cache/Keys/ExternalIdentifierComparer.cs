/*
 * Decides when two external medical identifiers name the same record, for use as the key comparer
 * of the patient record caches and of their per-key lock table. Equals returns at the first field
 * that differs. GetHashCode folds the same fields in the same order into a seeded running value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;
namespace Meldanix.Core.MedicalRecords.MedicalIdentifiers.Cache.Keys
{
    using Meldanix.Core.MedicalRecords.MedicalIdentifiers.ExternalMedicalIdentifier;

    /// <summary>
    /// Compares external identifiers by metadata type and primary ID, both ordinal, and by
    /// assigning authority only when enabled. GetHashCode mixes the same fields, so equal keys hash
    /// alike.
    /// </summary>
    internal sealed class ExternalIdentifierComparer
        : System.Collections.Generic.IEqualityComparer<IExternalMedicalIdentifier>
    {
        /// <summary>
        /// Starting value of the running hash in GetHashCode.
        /// </summary>
        private const int ChartMetaDataHashcodeSeed = -2051838152;
        /// <summary>
        /// Before each field's hash is added, the running total is multiplied by this value, so
        /// field order changes the result; overflow wraps unless the build enables checked
        /// arithmetic.
        /// </summary>
        private const int ChartMetaDataMixMultiplier = -1521134295;

        /// <summary>
        /// Set once in the constructor, so Equals and GetHashCode always read the same flag for the
        /// comparer's whole life.
        /// </summary>
        private readonly bool _useAssigningAuthority;
        public ExternalIdentifierComparer(bool useAssigningAuthority) => _useAssigningAuthority = useAssigningAuthority;

        public bool Equals(IExternalMedicalIdentifier x, IExternalMedicalIdentifier y)
        {
            // Two nulls count as equal.
            if (x == null && y == null)
            {
                return true;
            }

            // Exactly one side is null here, so a null never matches a real identifier.
            if (x == null || y == null)
            {
                return false;
            }

            if (x.PrimaryIdentifierMetaDataType != y.PrimaryIdentifierMetaDataType)
            {
                return false;
            }

            if (!string.Equals(x.PrimaryID, y.PrimaryID, System.StringComparison.Ordinal))
            {
                return false;
            }

            // Example: type and primary ID "123" match but authorities are "A" and "B"; with the
            // flag off this returns true, with it on false.
            return !_useAssigningAuthority || string.Equals(x.AssigningAuthority, y.AssigningAuthority, System.StringComparison.Ordinal);
        }

        public int GetHashCode(IExternalMedicalIdentifier obj)
        {
            int hashCode = ChartMetaDataHashcodeSeed;
            hashCode = (hashCode * ChartMetaDataMixMultiplier) + System.Collections.Generic.EqualityComparer<Meldanix.Common.Core.Healthcare.ChartMetaDataType>.Default.GetHashCode(obj.PrimaryIdentifierMetaDataType);

            // The default string comparer is ordinal like Equals, and a null PrimaryID hashes as
            // 0.
            hashCode = (hashCode * ChartMetaDataMixMultiplier) + System.Collections.Generic.EqualityComparer<string>.Default.GetHashCode(obj.PrimaryID);

            // Included only when equality uses it too, otherwise equal keys could hash
            // differently.
            if (_useAssigningAuthority)
            {
                hashCode = (hashCode * ChartMetaDataMixMultiplier) + System.Collections.Generic.EqualityComparer<string>.Default.GetHashCode(obj.AssigningAuthority);
            }

            return hashCode;
        }
    }
}
