// Stand-in for Microsoft.Web.Administration (not served by any registry here).
namespace Microsoft.Web.Administration
{
    /// <summary>How an application pool runs managed requests.</summary>
    public enum ManagedPipelineMode
    {
        Integrated = 0,
        Classic = 1
    }
}
