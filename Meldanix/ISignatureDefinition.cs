/*
 * Two read-only records: one holds a signature definition's ID, name, text, hash type, signature
 * type and flags, and the other gives the page and four edge positions of a signature image.
 */
namespace Meldanix
{
    public interface ISignatureDefinition
    {
        long HashType { get; }
        long SignatureType { get; }
        long SignatureDefinitionFlags { get; }
        long SignatureDefinitionID { get; }
        string SignatureDefinitionName { get; }
        string SignatureText { get; }
    }

    public interface ISignatureImageLocation
    {
        long PageNumber { get; }
        long SignatureLocationTop { get; }
        long SignatureLocationBotton { get; }
        long SignatureLocationRight { get; }
        long SignatureLocationLeft { get; }
        long RegionUnits { get; }
    }
}
