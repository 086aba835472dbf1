/*
 * Error codes a service operation can report, numbered 0 to 24 with no gaps.
 */
namespace Meldanix.Core.AdvancedAdmin.Common.Enumerations
{
    public enum WMIServiceErrorCode
    {
        /// <summary>
        /// A raw integer casts straight to a member; a number above 24 still casts without error
        /// but matches no name, which Enum.IsDefined can detect.
        /// </summary>
        None = 0,
        NotSupported = 1,
        InsufficientAccess = 2,
        ServicesDependent = 3,
        InvalidControlCode = 4,
        InvalidState = 5,
        NotStarted = 6,
        NoTimelyResponse = 7,
        UnknownFailure = 8,
        ExecutableNotFound = 9,
        AlreadyRunning = 10,
        DatabaseLocked = 11,
        DependencyRemoved = 12,
        NotFound = 13,
        Disabled = 14,
        IncorrectAuthentication = 15,
        BeingRemoved = 16,
        NoExecutionThread = 17,
        CircularDependencies = 18,
        SameName = 19,
        InvalidName = 20,
        InvalidParameters = 21,
        InvalidAccount = 22,
        Exists = 23,
        Paused = 24
    }
}
