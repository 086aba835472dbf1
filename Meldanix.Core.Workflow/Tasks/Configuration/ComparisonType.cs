namespace Meldanix.Core.Workflow.Tasks.Configuration
{
    /// <summary>
    /// The comparison of date 1 with date 2 that the date rules store under ComparisonType; read
    /// back as Meldanix.Workflow.DateComparisonType, so the numbers are that enum's. The four
    /// period comparisons (fewer/more periods before/after) are the ones that need a period.
    /// Performed is the new rule's default and, as DateRelationshipTypeEnum.Later, is date 1
    /// after date 2.
    /// </summary>
    public enum ComparisonType : long
    {
        LessThan = 0,
        LessThanOrEqualTo = 1,
        GreaterThan = 2,
        GreaterThanOrEqualTo = 3,
        Equal = 5,
        Performed = 6,
    }
}
