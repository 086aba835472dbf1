namespace Meldanix.Common.MedicalRecords
{
    /// <summary>
    /// How a search field compares its value. The values are those of Meldanix.Data.Operator,
    /// which the search data access builds its where clauses with: None is the plain comparison
    /// (equal), Contains a value with wildcards, StartWith a leading match.
    /// </summary>
    public enum SearchFieldOperator
    {
        None = (int)Meldanix.Data.Operator.Equal,
        Equals = (int)Meldanix.Data.Operator.Equal,
        Contains = (int)Meldanix.Data.Operator.Contains,
        StartWith = (int)Meldanix.Data.Operator.StartsWith,
    }
}
