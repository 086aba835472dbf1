namespace Meldanix.Core.Workflow.Tasks.Configuration.ShareBase.Actions.SetPropertyToShareBaseURL
{
    /// <summary>
    /// The unit of the time after which a ShareBase link expires, stored as "TimeUnits" with the
    /// count in "NumberOfTimeUnits". No caller or data gives the numbers; they run from the
    /// smallest unit.
    /// </summary>
    public enum TimeUnits : long
    {
        Minutes = 0,
        Hours = 1,
        Days = 2,
    }
}
