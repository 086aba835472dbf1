namespace Meldanix.Core.Workflow.Tasks.Configuration
{
    /// <summary>
    /// How a date rule's report describes the comparison of date 1 with date 2. The first seven
    /// are read from the stored ComparisonType of the date rules and follow the order of
    /// Meldanix.Workflow.DateComparisonType, which the rules' task configurations store; the rest
    /// are the medical chart date rule's operators.
    /// </summary>
    public enum DateComparisonType : long
    {
        NLessPeriodsBeforeCompareDate,
        NLessPeriodsAfterCompareDate,
        NMorePeriodsBeforeCompareDate,
        NMorePeriodsAfterCompareDate,
        Before,
        Equal,
        After,
        EarlierThan,
        LaterThan,
        EqualLessThan,
        EqualLaterThan,
        EqualTo,
        NotEqualTo,
        ValueExists,
    }
}
