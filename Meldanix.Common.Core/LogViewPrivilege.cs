/*
 * Declares LogViewPrivilege as an enum type that defines no named values.
 */
namespace Meldanix.Common.Core
{
    public enum LogViewPrivilege
    {

    }
}
