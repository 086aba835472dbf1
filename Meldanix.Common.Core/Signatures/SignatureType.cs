namespace Meldanix.Common.Core.Signatures
{
    /// <summary>
    /// The signature types (signaturetypenum). Types 1 and 2 are the system's own and cannot be
    /// deleted; 1 is the physical (handwritten) signature, the default of a new definition.
    /// </summary>
    public enum SignatureType : long
    {
        Physical = 1,
    }
}
