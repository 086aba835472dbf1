/*
 * User store contract: Initialize takes a user population, and four login methods each return an
 * IAuthenticationResult, covering password, domain password, auto login, and single sign-on from a
 * ForeignAuthnResult. TradeInIdPTokenForSessionID maps an identity provider token string to a
 * session id string.
 */
namespace Meldanix.Authentication.Interfaces
{
    using Meldanix.Authentication.Configuration;
    using Meldanix.Authentication.DataContracts;
    using System.ServiceModel.Security;

    public interface IUserStoreManager
    {
        string Datasource { get; }
        void Initialize(IUserPopulation userPopulation);
        IUserStoreSettings GetUserStoreSettings();

        IAuthenticationResult PasswordLogin(Credentials credentials);
        IAuthenticationResult DomainPasswordLogin(Credentials credentials);
        IAuthenticationResult AutoLogin(Credentials credentials);
        IAuthenticationResult SsoLogin(ForeignAuthnResult authResult);

        string TradeInIdPTokenForSessionID(string idpTok);
    }
}
