namespace Meldanix.Core.Workflow.Tasks.Configuration
{
    /// <summary>
    /// The period unit a date rule's default configuration stores under PeriodUnit; read back as
    /// Meldanix.Workflow.PeriodUnit, so the numbers are that enum's.
    /// </summary>
    public enum DateComparisonUnitType : long
    {
        Minutes = 3,
    }
}
