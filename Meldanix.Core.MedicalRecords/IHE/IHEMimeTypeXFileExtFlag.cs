using System;

namespace Meldanix.Core.MedicalRecords.IHE
{
    /// <summary>
    /// The options of a MIME type's file extension (bits of its flags).
    /// </summary>
    [Flags]
    public enum IHEMimeTypeXFileExtFlag : long
    {
        RepositoryDefault = 0x1,
    }
}
