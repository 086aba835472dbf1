namespace Meldanix.WorkView
{
    public enum DeleteObjectReturnCode
    {
        /// <summary>
        /// The codes are fixed numbers from 1 to 7; only Success and
        /// SuccessButDeleteDependentFailed report a delete that was carried out.
        /// </summary>
        Success = 1,
        SuccessButDeleteDependentFailed = 2,
        InsufficientRights = 3,
        ScriptCancelled = 4,
        InvalidType = 5,
        AggregateValidationFailed = 6,
        LockedByWorkflowTaskExecution = 7
    }
}
