namespace Meldanix.Core.Workflow.Tasks.Configuration
{
    /// <summary>
    /// The relationship of date 1 to date 2 that a date rule's default configuration stores under
    /// ComparisonType. Later is read back as Meldanix.Workflow.DateComparisonType.Date1IsAfterDate2
    /// by the rule and as DateComparisonType.After by its report, both 6.
    /// </summary>
    public enum DateRelationshipTypeEnum : long
    {
        Later = 6,
    }
}
