namespace Meldanix.Common.Core.Signatures
{
    public class SignatureInstance
    {
        /// <summary>The ID of the document that holds the signature's image.</summary>
        public long SignatureImageDocumentID { get; set; }

        /// <summary>
        /// A stored signature instance row; the disconnected client's SignatureInstanceDataObject
        /// is one.
        /// </summary>
        public interface ISignatureDataObject
        {
        }
    }
}
