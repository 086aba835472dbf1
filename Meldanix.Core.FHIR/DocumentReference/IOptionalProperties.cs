using System.Collections.Generic;
using Meldanix.Core.FHIR;


namespace Meldanix.Core.FHIR.DocumentReference
{
    /// <summary>
    /// Defines an interface for represetning common, but optional properties related to either DocumentReference or DocumentStorageProperties
    /// </summary>
    public interface IOptionalProperties
    {
        /// <summary>
        /// Optional, so null means no unique identifier was supplied.
        /// </summary>
        IIdentifier UniqueIdentifier { get; }

        /// <summary>
        /// Null means no size was given; a value is the size in bytes the stored content is
        /// expected to have.
        /// </summary>
        long? ExpectedSize { get; }

        string ExpectedHash { get; }

        /// <summary>
        /// A set, so the same identifier cannot be held twice.
        /// </summary>
        ISet<IIdentifier> Identifiers { get; }
    }
}
