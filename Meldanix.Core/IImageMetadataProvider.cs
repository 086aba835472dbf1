/*
 * Typed access to image metadata by ID: HasMetadata, GetMetadataType and IsMetadataAnArray
 * describe an entry, and there is one getter per value type and per single or array form.
 */
namespace Meldanix.Core
{
    public interface IImageMetadataProvider
    {
        /// <summary>
        /// Checking HasMetadata and GetMetadataType first tells which getter fits an entry.
        /// </summary>
        bool HasMetadata(MetadataID id);
        MetadataType GetMetadataType(MetadataID id);
        bool IsMetadataAnArray(MetadataID id);
        string GetString(MetadataID id);
        byte GetUnsignedByte(MetadataID id);
        byte[] GetUnsignedByteArray(MetadataID id);
        int GetSigned32bit(MetadataID id);
        int[] GetSigned32bitArray(MetadataID id);
        uint GetUnsigned32bit(MetadataID id);
        uint[] GetUnsigned32bitArray(MetadataID id);
        ushort GetUnsigned16bit(MetadataID id);
        ushort[] GetUnsigned16bitArray(MetadataID id);
        SignedRational GetSignedRational(MetadataID id);
        SignedRational[] GetSignedRationalArray(MetadataID id);
        UnsignedRational GetUnsignedRational(MetadataID id);
        UnsignedRational[] GetUnsignedRationalArray(MetadataID id);
        IRational GetRational(MetadataID id);
        IRational[] GetRationalArray(MetadataID id);
    }
}
