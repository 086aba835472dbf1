/*
 * Deployment environment, with Production fixed at 1 and every later member counting up from it by
 * order.
 */
namespace Meldanix.Core.AdvancedAdmin.Common.Enumerations
{
    public enum EnvironmentType
    {
        Unknown = 0,
        /// <summary>
        /// Later members take numbers by position, so Dealer is 2, Staging 8 and UAT 9; inserting a
        /// member here shifts every number after it.
        /// </summary>
        Production = 1,
        Dealer,
        Pilot,
        DisasterRecover,
        Demo,
        Development,
        Test,
        Staging,
        UAT,
    }
}
