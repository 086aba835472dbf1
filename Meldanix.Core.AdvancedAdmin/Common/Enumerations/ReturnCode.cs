/*
 * Result codes where 0 means success and each kind of failure has its own nonzero number.
 */
namespace Meldanix.Core.AdvancedAdmin.Common.Enumerations
{
    public enum ReturnCode
    {
        Success = 0,
        GeneralFailure = 1,
        ValidationError = 2,
        ExecutionError = 3
    }
}
