namespace Meldanix.Core.ReportServices
{
    /// <summary>A dashboard item, as the category commands hold one.</summary>
    public interface IDashboard
    {
    }
}
