namespace Meldanix.Common.Core.Scheduler.Enumerations {
    /// <summary>
    /// The state of a scheduler job, as stored in SCHEDULERJOB.JOBSTATUS. Callers name some states
    /// in two styles; the upper-case names are aliases of the same values.
    /// </summary>
    public enum JobStatus {
        /// <summary>Scheduled: picked up once its next execution start is due.</summary>
        Active = 0,
        SCHEDULED = Active,
        /// <summary>Its last run succeeded; a finished run leaves a recurring job Active.</summary>
        Successful = Active,
        /// <summary>Created but held back from running.</summary>
        OnHold = 1,
        /// <summary>Running on a scheduler service.</summary>
        EXECUTING = 2,
        /// <summary>Its service stopped while it ran; due again.</summary>
        ORPHANED = 3,
        /// <summary>Failed or was cancelled, below the failure threshold; due again.</summary>
        FAILED_BELOW_THRESHOLD = 4,
        /// <summary>A cancel was asked while it ran.</summary>
        CANCELLING = 5,
        Cancelled = 6,
        /// <summary>A disable was asked while it ran.</summary>
        Disabling = 7,
        DISABLING = Disabling,
        Disabled = 8,
        DISABLED = Disabled,
        Deactivated = 9,
        INACTIVE = Deactivated,
        Done = 10,
        DisabledAtRunTime = 11,
        Enabled = 12,
        ManuallyDisabled = 13,
        Paused = 14,
        Pending = 15,
        Running = 16,
        StoppedDueToError = 17,
        UserCanceled = 18,
    }
}
