/*
 * Service start error handling choices numbered 0 to 3, with UserNotNotified as the default.
 */
namespace Meldanix.Core.AdvancedAdmin.Common.Enumerations
{
    public enum ErrorControl
    {
        UserNotNotified = 0,
        UserNotified = 1,
        RestartWithLastKnownGood = 2,
        TryStartWithGood = 3
    }
}
