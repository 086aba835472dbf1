namespace Meldanix.Core.Workflow.Common.Enumerations
{
    /// <summary>
    /// When a shared link expires.
    /// </summary>
    public enum LinkExpirationOptions : long
    {
        Never = 0,
        NoExpiration = Never,
        AfterTimePeriod = 1,
        SetTimeFromNow = AfterTimePeriod,
        Property = 2,
        PropertyValue = Property,
        SingleUse = 3,
        // Its own code: a specific date is not Never. No caller or data gives the number.
        SpecificDate = 4,
    }
}
