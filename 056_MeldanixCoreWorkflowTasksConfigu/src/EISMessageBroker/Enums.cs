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
        FailedData = 3
    }
}
