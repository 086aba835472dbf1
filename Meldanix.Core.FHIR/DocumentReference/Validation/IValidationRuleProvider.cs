/*
 * Supplies separate length limits for the system and value strings of ordinary identifiers and of
 * unique identifiers.
 */
namespace Meldanix.Core.FHIR.DocumentReference.Validation
{
    public interface IValidationRuleProvider
    {
        long MaximumIdentifierSystemLength { get; }

        long MaximumIdentifierValueLength { get; }

        long MaximumUniqueIdentifierSystemLength { get; }

        long MaximumUniqueIdentifierValueLength { get; }
    }
}
