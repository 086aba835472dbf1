namespace Meldanix.Core.Workflow.Common.Enumerations
{
    /// <summary>
    /// When a shared link expires.
    /// </summary>
    public enum LinkExpirationOptions : long
    {
        Never = 0,
        NoExpiration = Never,
        SpecificDate = 0,
        AfterTimePeriod = 1,
        SetTimeFromNow = AfterTimePeriod,
        Property = 2,
        PropertyValue = Property,
        SingleUse = 3,
    }
}
