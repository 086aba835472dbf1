/*
 * Kind of analysis rule: volume based is 0, time based is 1.
 */
namespace Meldanix.PlatterManagement
{
    public enum AnalysisRuleType
    {
        VolumeBased = 0,
        TimeBased = 1
    }
}
