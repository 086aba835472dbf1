namespace Meldanix.Core.Workflow.Tasks.HL7.Actions.SendHL7Message
{
    /// <summary>
    /// Names of the send HL7 message action's settings, as its task configuration stores them; the
    /// execution reads each setting under nameof of its member.
    /// </summary>
    internal static class SendHL7MessageConstants
    {
        internal enum ConfigurationParameters
        {
            HL7MessageID,
            HL7DestinationID,
            IsAppendDocumentHandle,
            KeywordTypeID,
            KeyValueParameterName,
            IncludeTextTranscription,
        }
    }
}
