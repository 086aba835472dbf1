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
        LockedByWorkflowTaskExecution = 7,

        // Names the callers use; no caller or data shows their numbers, so they take unused ones.
        Error = 8,
        ErrorCannotDeleteClassType = 9,
        ErrorFromWorkflow = 10,
        ErrorInsufficientRights = 11,
        ErrorLockedObject = 12,
        ErrorTriggerValidations = 13,
        RC_OK = 14,
        RC_ONDELETE_CANCELLED = 15,
        WarnChildDeleteFailedLeftOrphans = 16,
        // The codes of the web delete request (106 WorkViewController): deleted, not deleted, and
        // the three failures it reports by name; no caller or data shows the last three numbers.
        ObjectDeleted = Success,
        ObjectNotDeleted = Error,
        ObjectNotDeletedInsufficientUserRights = InsufficientRights,
        ObjectNotDeletedObjectNotFound = 30,
        ObjectNotDeletedInvalidCodeElement = 31,
        ObjectNotDeletedObjectAttachedInContent = 32,

        // Names the callers use; no caller or data shows their numbers, so they take unused ones.
        Complete = 17,
    }
}
