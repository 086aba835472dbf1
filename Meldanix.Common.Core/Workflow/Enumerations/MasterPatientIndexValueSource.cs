namespace Meldanix.Common.Core.Workflow.Enumerations
{
    /// <summary>
    /// Where the master patient index value is taken from.
    /// </summary>
    public enum MasterPatientIndexValueSource : long
    {
        KeywordTypeIDValue = 0,
        WorkViewAttribute = 1,
    }
}
