namespace Meldanix.ReportingDashboards.CoreAbstractions.Meldanix.Core
{
    /// <summary>
    /// A note of a document, as ICoreAbsDocument.get_Notes lists it.
    /// </summary>
    internal interface ICoreAbsNote
    {
    }
}
