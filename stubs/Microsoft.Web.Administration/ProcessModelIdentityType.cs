// Stand-in for Microsoft.Web.Administration (not served by any registry here).
namespace Microsoft.Web.Administration
{
    /// <summary>The account an application pool's worker process runs as.</summary>
    public enum ProcessModelIdentityType
    {
        LocalSystem = 0,
        LocalService = 1,
        NetworkService = 2,
        SpecificUser = 3,
        ApplicationPoolIdentity = 4
    }
}
