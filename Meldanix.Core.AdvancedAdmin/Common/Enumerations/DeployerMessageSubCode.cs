/*
 * Refines a deployer message with either a kind of outcome, numbered 1 to 7, or the step involved,
 * numbered 8 to 24.
 */
namespace Meldanix.Core.AdvancedAdmin.Common.Enumerations
{
    public enum DeployerMessageSubCode
    {
        /// <summary>
        /// As with the main code, an unassigned value is 0 and reads as OK, so Unknown (-1) appears
        /// only where it is set explicitly.
        /// </summary>
        Unknown = -1,

        OK = 0,
        Any = 1,
        Missing = 2,
        Multiple = 3,
        Duplicate = 4,
        Exists = 5,
        Invalid = 6,
        /// <summary>
        /// Unexpected and the General member below share the value 7, so they compare equal, and
        /// turning 7 back into text may give either name.
        /// </summary>
        Unexpected = 7,

        Validate = 8,
        Load = 9,
        Save = 10,
        PreExecute = 11,
        Execute = 12,
        PostExecute = 13,
        Create = 14,
        Delete = 15,
        Read = 16,
        Write = 17,
        Update = 18,
        Lock = 19,
        Unlock = 20,
        Connect = 21,
        Disconnect = 22,
        Compensate = 23,
        Timeout = 24,
        // The advanced admin connections' name for a failure of no more specific kind.
        General = Unexpected,
    }
}
