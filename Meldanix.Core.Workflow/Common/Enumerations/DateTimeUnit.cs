namespace Meldanix.Core.Workflow.Common.Enumerations
{
    /// <summary>
    /// The unit of a time period.
    /// </summary>
    public enum DateTimeUnit : long
    {
        Indefinite = 0,
        Days = 1,
    }
}
