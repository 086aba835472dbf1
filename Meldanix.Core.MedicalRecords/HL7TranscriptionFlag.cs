using System;

namespace Meldanix.Core.MedicalRecords
{
    /// <summary>
    /// The bits of an HL7 transcription's flags column that HL7Transcription reads.
    /// </summary>
    [Flags]
    public enum HL7TranscriptionFlag : long
    {
        None = 0,
        SplitOBX = 1
    }
}
