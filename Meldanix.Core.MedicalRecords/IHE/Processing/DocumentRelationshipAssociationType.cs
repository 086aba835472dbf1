using System;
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
using System.Collections.Generic;
using System.Linq;
using Meldanix.Common.Core.MedicalRecords.IHE;

namespace Meldanix.Core.MedicalRecords.IHE.Processing
{
    /// <summary>
    ///     Associates and converts the association type value and association type enum.
    /// </summary>
    internal static class DocumentRelationshipAssociationType
    {
        /// <summary>
        /// These two maps are kept as exact inverses. Every value added in initialize must be
        /// unique, or ToDictionary throws and the type initializer fails.
        /// </summary>
        private static readonly IDictionary<AssociationType, string> _associationTypesByType;
        private static readonly IDictionary<string, AssociationType> _associationTypesByValue;


        static DocumentRelationshipAssociationType()
        {
            _associationTypesByType = new Dictionary<AssociationType, string>();
            initialize(_associationTypesByType);
            // Lookups by value are case-sensitive, so "…:Signs" does not match "…:signs" and
            // returns None.
            _associationTypesByValue = _associationTypesByType.ToDictionary(
                k => k.Value,
                k => k.Key,
                System.StringComparer.Ordinal);
        }

        /// <summary>
        /// Snapshot uses the 2010 namespace, while all the others use 2007. Each URN must be
        /// matched exactly as written.
        /// </summary>
        private static void initialize(IDictionary<AssociationType, string> associationTypes)
        {
            associationTypes.Add(AssociationType.Addendum, "urn:ihe:iti:2007:AssociationType:APND");
            associationTypes.Add(AssociationType.Replace, "urn:ihe:iti:2007:AssociationType:RPLC");
            associationTypes.Add(AssociationType.Transform, "urn:ihe:iti:2007:AssociationType:XFRM");
            associationTypes.Add(AssociationType.TransformAndReplace, "urn:ihe:iti:2007:AssociationType:XFRM_RPLC");
            associationTypes.Add(AssociationType.Signs, "urn:ihe:iti:2007:AssociationType:signs");
            associationTypes.Add(AssociationType.Snapshot, "urn:ihe:iti:2010:AssociationType:IsSnapshotOf");
        }

        /// <summary>
        ///     Finds the association type value by type.
        /// </summary>
        /// <returns>The association value from the type, null if the type is not found.</returns>
        public static string Find(AssociationType associationType)
        {
            if (!_associationTypesByType.TryGetValue(associationType, out string value))
            {
                return null;
            }

            return value;
        }

        /// <summary>
        ///     Finds the association type from the value.
        /// </summary>
        /// <returns>The association type from the value, AssociationType.None if the value is not found.</returns>
        public static AssociationType Find(string associationTypeValue)
        {
            // Any value not listed in initialize, including one with different casing, maps to
            // AssociationType.None.
            if (!_associationTypesByValue.TryGetValue(associationTypeValue, out AssociationType type))
            {
                return AssociationType.None;
            }

            return type;
        }
    }
}
