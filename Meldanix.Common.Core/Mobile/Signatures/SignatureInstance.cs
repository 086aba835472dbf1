namespace Meldanix.Common.Core.Mobile.Signatures
{
    /// <summary>
    /// A signature made on a document revision, as the mobile client reads it (its date in epoch
    /// form).
    /// </summary>
    public class SignatureInstance
    {
        public long SignatureInstanceId { get; set; }

        public long DateCreated { get; set; }

        public long SignedDocumentId { get; set; }

        public long SignedDocumentRevisionNum { get; set; }

        public long SignatureUserId { get; set; }

        public string Hash { get; set; }

        public long HashType { get; set; }
    }
}
