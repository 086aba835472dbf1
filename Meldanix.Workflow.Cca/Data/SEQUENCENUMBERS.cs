namespace Meldanix.Workflow.Cca.Data
{
    /// <summary>
    /// Sequence numbers of the tasklistxtask rows that are not ordinary task entries
    /// </summary>
    internal static class SEQUENCENUMBERS
    {
        /// <summary>
        /// The row linking a task list to its on-abort (error) task list is stored with seqnum -1
        /// </summary>
        public const long ERRORSEQ = -1;
    }
}
