/*
 * Four contact kinds, numbered 0 to 3 in declaration order, with CellPhone as the default.
 */
namespace Meldanix.Common.Core.Healthcare
{
    public enum ContactInfoType
    {
        CellPhone,
        Email,
        HomePhone,
        WorkPhone
    }
}
