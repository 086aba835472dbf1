// Stand-in for Microsoft.Web.Administration (not served by any registry here).
namespace Microsoft.Web.Administration
{
    /// <summary>When an application pool's worker process starts.</summary>
    public enum StartMode
    {
        OnDemand = 0,
        AlwaysRunning = 1
    }
}
