namespace Meldanix.Core
{
    /// <summary>
    /// PDF is zero, so a default-initialized value means PDF. TIFF packets are not produced:
    /// DocumentPacket refuses them.
    /// </summary>
    public enum DocumentPacketStorageType
    {
        PDF = 0,
        TIFF = 1,
        // The name the document packet utility stores packets under: the PDF packet.
        Binary = PDF
    }
}
