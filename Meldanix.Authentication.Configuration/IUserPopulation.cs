/*
 * One user population: name, data source, app server, user store manager, providers, usage terms
 * and callback filter; TraceLevel and ApiBase are settable strings.
 */
namespace Meldanix.Authentication.Configuration
{
    using Authentication.Interfaces;

    public interface IUserPopulation
    {
        string Name { get; }
        IUserStoreManager UserStoreManager { get; }
        string DataSource { get; }
        IAuthenticationProviderCollection Providers { get; }
        string TraceLevel { get; set; }

        string AppServer { get; }
        IUsageTerms UsageTerms { get; }
        string ApiBase { get; set; }

        ICallbackFilter CallbackFilter { get; }
    }
}
