using Meldanix.Common.Core.Signatures;
using Meldanix.Core.Forms;
using System.Drawing;
using System.IO;

namespace Meldanix.Core.Forms.Signatures
{
    /// <summary>
    /// Helper service around GetSignature in the RenditionSignatures
    /// service
    /// </summary>
    public interface ISignatureArchiver
    {
       /// <summary>
        /// Archives a signature image into the SIGNATURES file type.
        /// </summary>
        /// <param name="signature"></param>
        /// <param name="image"></param>
        /// <returns>The created doc ID</returns>
        long ArchiveSignatureImage(SignatureInstance signature, Bitmap image);

        /// <summary>
        /// Archives a signature image into the SIGNATURES file type.
        /// </summary>
        /// <param name="signature"></param>
        /// <param name="imageStream"></param>
        /// <returns>The created doc ID</returns>
        long ArchiveSignatureImage(SignatureInstance signature, Stream imageStream);

        /// <summary>
        /// Gets the signature image as a stream
        /// </summary>
        /// <param name="rendition"></param>
        /// <param name="definition"></param>
        /// <returns></returns>
        Stream GetSignatureImage(Rendition rendition, SignatureDefinition definition);

        /// <summary>
        /// Gets the signature image as a stream
        /// </summary>
        /// <param name="documentID"></param>
        /// <param name="revisionID"></param>
        /// <param name="fileTypeID"></param>
        /// <param name="definitionID"></param>
        /// <returns></returns>
        Stream GetSignatureImage(long documentID, long revisionID, long fileTypeID, long definitionID);

        /// <summary>
        /// Gets the signature information stored on the rendition for a given
        /// signature definition.
        /// </summary>
        /// <param name="rendition"></param>
        /// <param name="definition"></param>
        /// <returns>The signature instance if it was found matching the signature definition,
        /// else returns null.</returns>
        SignatureInstance GetSignature(Rendition rendition, SignatureDefinition definition);

        /// <summary>
        /// Gets the signature information stored on the rendition for a given
        /// signature definition.  These parameters are all required.
        /// </summary>
        /// <param name="documentID"></param>
        /// <param name="revisionID"></param>
        /// <param name="fileTypeID"></param>
        /// <param name="definitionID"></param>
        /// <returns>The signature instance if it was found matching the signature definition,
        /// else returns null.</returns>
        SignatureInstance GetSignature(long documentID, long revisionID, long fileTypeID, long definitionID);
    }
}
