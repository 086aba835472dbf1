namespace Meldanix.Common.Forms.Signatures
{
    /// <summary>
    /// The hash algorithm of a form signature that covers the fields the signature selects (its
    /// signed fields): the one a signature value is checked with.
    /// </summary>
    public class SelectFieldsSignatureHashAlgorithm
    {
    }
}
