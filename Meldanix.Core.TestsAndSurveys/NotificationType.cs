/*
 * Lists test notification kinds; ManualScoring and ScoringComplete alias the first two values.
 */
namespace Meldanix.Core.TestsAndSurveys
{
    public enum NotificationType
    {
        ManualScoringRequired,
        ManualScoringComplete,
        UserPassFail,
        AdminPass,
        AdminFail,
        ManualScoring = ManualScoringRequired,
        ScoringComplete = ManualScoringComplete,
    }
}
