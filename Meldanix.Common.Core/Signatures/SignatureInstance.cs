namespace Meldanix.Common.Core.Signatures
{
    public class SignatureInstance
    {
        /// <summary>
        /// A stored signature instance row; the disconnected client's SignatureInstanceDataObject
        /// is one.
        /// </summary>
        public interface ISignatureDataObject
        {
        }
    }
}
