namespace Meldanix.Unity.DigitalSignatures.Services.MeldanixServices
{
    /// <summary>
    /// The wire-level signature calls. Each takes the document, revision and file type IDs that
    /// name one rendition.
    /// </summary>
    internal interface IDigitalSignaturesServiceAccess
    {
        /// <summary>
        /// Signs the specified document revision's rendition.
        /// </summary>
        void Sign(long docID, long revID, long fileTypeID);

        /// <summary>
        /// Verifies that the specified document revision's rendition has a valid signature.
        /// </summary>
        SignatureValidity VerifySignature(long docID, long revID, long fileTypeID);
    }
}
