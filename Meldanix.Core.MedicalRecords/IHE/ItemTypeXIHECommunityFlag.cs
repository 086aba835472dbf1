using System;

namespace Meldanix.Core.MedicalRecords.IHE
{
    /// <summary>
    /// How a document type serves an IHE community (bits of the document type's community row).
    /// </summary>
    [Flags]
    public enum ItemTypeXIHECommunityFlag : long
    {
        OutboundDocumentType = 0x1,
        InboundDocumentType = 0x2,
        InboundDefaultDocumentType = 0x4,
    }
}
