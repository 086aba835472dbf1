using Meldanix.Core.Workflow.Common.Flags;

namespace Meldanix.Configuration.Repository.Items.OnBaseApps
{
    /// <summary>
    /// The custom query type bits (CUSTOMQUERY.CQFLAGS) of the queries that a custom query
    /// source of an OnBase app can use: queries that return documents by document type, document
    /// type group or keyword.
    /// </summary>
    public enum SupportedCustomQueryTypeFlags : long
    {
        DocumentType = CustomQueryFlags.DocumentType,
        DocumentTypeGroup = CustomQueryFlags.DocumentGroupType,
        Keyword = CustomQueryFlags.KeywordType,
    }
}
