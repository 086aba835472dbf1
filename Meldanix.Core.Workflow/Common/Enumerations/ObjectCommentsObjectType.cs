namespace Meldanix.Core.Workflow.Common.Enumerations
{
    /// <summary>
    /// The object types of the ObjectComments table (its ObjectCommentsObjectType column); the numbers are those the table holds.
    /// </summary>
    public enum ObjectCommentsObjectType : long
    {
        WF_Transition = 31,
        WF_TaskEvent = 50,
    }
}
