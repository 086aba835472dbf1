namespace Meldanix.Workflow.Shared.WAM
{
    /// <summary>
    /// Kind of an approval rule condition (approvalcondtype). UnityScript is the name script
    /// lookups use for RunUnityScript.
    /// </summary>
    public enum ApprovalConditionType : long
    {
        AllChildConditionsSatisfied = 0,
        AnyChildConditionsSatisfied = 1,
        KeywordComparison = 2,
        UnityFormFieldComparison = 3,
        DocumentTypeComparison = 4,
        RunUnityScript = 5,
        UnityScript = RunUnityScript
    }
}
