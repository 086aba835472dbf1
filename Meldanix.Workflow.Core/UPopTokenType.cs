namespace Meldanix.Workflow.Core
{
    /// <summary>
    /// What a %UPOP token links to (its T argument); a token without T links to Workflow.
    /// </summary>
    public enum UPopTokenType
    {
        Workflow,
        Workview
    }
}
