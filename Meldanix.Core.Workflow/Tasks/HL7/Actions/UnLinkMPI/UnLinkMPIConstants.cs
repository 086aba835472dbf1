namespace Meldanix.Core.Workflow.Tasks.HL7.Actions.UnLinkMPI
{
    /// <summary>
    /// Names of the unlink MPI action's settings, as its task configuration stores them; the
    /// execution reads each setting under nameof of its member.
    /// </summary>
    internal static class UnLinkMPIConstants
    {
        internal enum ConfigurationParameters
        {
            KeywordTypeID,
            AssigningAuthorityKeywordTypeID,
            Attribute,
            AssigningAuthorityAttributeID,
        }
    }
}
