namespace Meldanix.Common.MedicalRecords
{
    /// <summary>
    /// How a search field joins the condition before it. The values are those of
    /// Meldanix.Data.Connector, which the search data access builds its where clauses with.
    /// </summary>
    public enum SearchFieldConnector
    {
        None = (int)Meldanix.Data.Connector.None,
        And = (int)Meldanix.Data.Connector.And,
    }
}
