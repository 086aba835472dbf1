/*
 * Contract for a system/value identifier that may be the master one and can check its own
 * validity.
 */
using Meldanix.Core.FHIR;


namespace Meldanix.Core.FHIR.DocumentReference
{
    public interface IIdentifier
    {
        string System { get; }

        string Value { get; }

        bool IsMasterIdentifier { get; }

        bool IsValidIdentifier();
    }
}
