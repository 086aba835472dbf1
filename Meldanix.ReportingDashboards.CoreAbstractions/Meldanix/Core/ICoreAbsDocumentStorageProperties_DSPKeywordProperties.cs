namespace Meldanix.ReportingDashboards.CoreAbstractions.Meldanix.Core
{
    /// <summary>
    /// The keyword storage properties ICoreAbsDocument.StoreKeywords takes.
    /// </summary>
    internal interface ICoreAbsDocumentStorageProperties_DSPKeywordProperties
    {
    }
}
