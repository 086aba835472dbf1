namespace Meldanix.Common.MedicalRecords
{
    /// <summary>
    /// Processing state of an HL7 external transcription event (hl7exttransevent.processingstate).
    /// </summary>
    public enum ExternalTranscriptionProcessingState : long
    {
        ContentDelivered = 1,
        DocumentDeleted = 2
    }
}
