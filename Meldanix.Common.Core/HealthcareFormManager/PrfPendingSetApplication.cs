/*
 * Two pending-set application values: HFMFormManager is 0 and is the default, and Rules is 1.
 */
namespace Meldanix.Common.Core.HealthcareFormManager
{
    public enum PrfPendingSetApplication
    {
        HFMFormManager,
        Rules
    }
}
