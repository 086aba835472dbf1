using Meldanix.Common;
using Meldanix.Core.FHIR.DocumentReference;
using System.Collections.Generic;

namespace Meldanix.Core.FHIR
{
    /// <summary>
    /// Represents metadata for a document to provide a mapping for the FHIR document.
    /// </summary>
    internal sealed class FHIRMetadata : IFHIRMetadata
    {
        /// <summary>
        /// Gets the IIdentifier that represents the unique identifier of the document.
        /// </summary>
        public IIdentifier UniqueIdentifier { get; }

        /// <summary>
        /// The identifiers.
        /// </summary>
        public ISet<IIdentifier> Identifiers { get; }

        /// <summary>
        /// Initializes a new instance of the <see cref="FHIRMetadata"/> class.
        /// </summary>
        /// <param name="uniqueIdentifier">
        /// The unique IIdentifier the represents the unique identifier of the document.
        /// </param>
        /// <param name="identifiers">
        /// The identifiers.
        /// </param>
        public FHIRMetadata(IIdentifier uniqueIdentifier, IEnumerable<IIdentifier> identifiers)
        {
            // Both arguments are required. An empty identifier sequence is still accepted and
            // produces an empty set.
            Guard.VerifyArgumentNotNull(uniqueIdentifier, nameof(uniqueIdentifier));
            Guard.VerifyArgumentNotNull(identifiers, nameof(identifiers));

            UniqueIdentifier = uniqueIdentifier;
            // The sequence is copied into a new set, so later changes to the caller's collection
            // do not reach this object. Duplicates are dropped according to IIdentifier's
            // equality.
            Identifiers = new HashSet<IIdentifier>(identifiers);
        }
    }
}
