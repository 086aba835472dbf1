namespace Meldanix.ReportingDashboards.CoreAbstractions.Meldanix.Core
{
    /// <summary>
    /// A display item of a document, as ICoreAbsDocument.get_DisplayItems lists it.
    /// </summary>
    internal interface ICoreAbsDocumentDisplayItem
    {
    }
}
