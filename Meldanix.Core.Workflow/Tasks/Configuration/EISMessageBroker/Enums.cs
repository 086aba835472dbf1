namespace Meldanix.Core.Workflow.Tasks.Configuration.EISMessageBroker;

public class Enums
{
    /// <summary>
    /// Stored as a long in the MessageStatus setting; the default of 1 is Completed.
    /// </summary>
    public enum WfMessageStatus : long
    {
        UnSent = 0,
        Completed = 1,
        FailedSend = 2,
        FailedData = 3,

        // Names the callers use; no caller or data shows their numbers, so they take unused ones.
        MessageFault = 4,
        PartialResponse = 5,
        ResponsedReceived = 6,
        Sent = 7,
    }
}
