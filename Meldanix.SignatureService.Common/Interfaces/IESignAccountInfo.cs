/*
 * Account details: client ID, whether the account is linked, and the user email.
 */
namespace Meldanix.SignatureService.Common.Interfaces
{
    public interface IESignAccountInfo
    {
        string ClientID { get; set; }
        bool AccountLinked { get; set; }
        string UserEmailAddress { get; set; }
    }
}
