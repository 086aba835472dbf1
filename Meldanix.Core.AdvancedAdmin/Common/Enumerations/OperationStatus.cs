/*
 * Status of an admin operation: the action taken (1 to 5), an existence result (101, 102), or
 * Error at 999; None is the default.
 */
namespace Meldanix.Core.AdvancedAdmin.Common.Enumerations
{
    public enum OperationStatus
    {
        None = 0,
        Create = 1,
        Read = 2,
        Update = 3,
        Delete = 4,
        Undelete = 5,
        DoesNotExist = 101,
        Exists = 102,
        Error = 999
    }
}
