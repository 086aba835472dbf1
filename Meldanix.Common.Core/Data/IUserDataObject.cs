/*
 * Declares the settable fields of a user row: usernum, username, realname, display name and email
 * address.
 */
namespace Meldanix.Common.Core.Data
{
    public interface IUserDataObject
    {
        string DisplayName { get; set; }
        string EmailAddress { get; set; }
        string realname { get; set; }
        string username { get; set; }
        long usernum { get; set; }
    }
}
