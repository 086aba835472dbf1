/*
 * Turns document associations into ebXML registry warnings, one for each association whose type is
 * in a small table of unsupported types. The constructor stores the associations and fills that
 * table. CreateWarnings then walks the associations, maps each flagged type to its error code and
 * ignores the rest.
 */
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
using System;
using System.Collections.Generic;
using Meldanix.Common.Core.MedicalRecords.IHE;
using Meldanix.Common.Core.MedicalRecords.IHE.EbRIMObjectModels;
using Meldanix.Core.MedicalRecords.IHE.Interfaces;

namespace Meldanix.Core.MedicalRecords.IHE
{
    /// <summary>
    /// Builds ebXML registry warnings for associations whose type this system does not process.
    /// </summary>
    internal sealed class AssociationWarningGenerator
    {
        /// <summary>
        /// Maps each flagged association type to the error code reported for it. The constructor
        /// fills it once and it is only read afterwards.
        /// </summary>
        private readonly IDictionary<AssociationType, String> _unsupportedAssociationTypes = new Dictionary<AssociationType, String>();
        private readonly IEnumerable<IAssociation> _docRelationshipAssociations;

        public AssociationWarningGenerator(IEnumerable<IAssociation> associations)
        {
            // Not copied or null-checked; enumerated each time CreateWarnings runs.
            _docRelationshipAssociations = associations;
            initializeAssociationTypes(_unsupportedAssociationTypes);
        }

        private void initializeAssociationTypes(IDictionary<AssociationType, String> associationTypes)
        {
            // Only PartialAppend is flagged; any other association type yields no warning.
            associationTypes.Add(AssociationType.PartialAppend, "PartialAppendContentNotProcessed");
        }

        public IEnumerable<RegistryErrorModel> CreateWarnings()
        {
            var errors = new List<RegistryErrorModel>();

            // The stored sequence is enumerated again on each call, so an empty sequence gives an
            // empty list and a null one throws here rather than in the constructor.
            foreach (var association in _docRelationshipAssociations)
            {
                String errorCode;
                // TryGetValue both tests membership and yields the code. For example, one
                // PartialAppend association among three others gives exactly one warning with code
                // PartialAppendContentNotProcessed.
                if (_unsupportedAssociationTypes.TryGetValue(association.AssociationType, out errorCode))
                {
                    errors.Add(new RegistryErrorModel()
                    {
                        Severity = "urn:oasis:names:tc:ebxml-regrep:ErrorSeverityType:Warning",
                        ErrorCode = errorCode,
                        CodeContext = FormattableString.Invariant($"Found unsupported associationType [{association.AssociationType}] with EntryUUID [{association.EntryUUID}] that will not be processed.")
                    });
                }
            }
            // Each call builds and returns a new list, so callers may change it without affecting
            // later calls.
            return errors;
        }
    }
}
