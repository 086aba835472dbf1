namespace Meldanix.Core.ReportServices
{
    /// <summary>A report item, as the category commands hold one.</summary>
    public interface IReport
    {
    }
}
