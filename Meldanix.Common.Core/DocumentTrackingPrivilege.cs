/*
 * An enum with only None, which takes the value 0 implicitly.
 */
namespace Meldanix.Common.Core
{
    public enum DocumentTrackingPrivilege
    {
        None,
    }
}
