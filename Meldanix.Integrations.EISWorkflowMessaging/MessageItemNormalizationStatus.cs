/*
 * Lists the long-backed outcome states of normalizing a message item.
 */
namespace Meldanix.Integrations.EISWorkflowMessaging
{
    public enum MessageItemNormalizationStatus : long
    {
        /// <summary>
        /// Zero, so a status never assigned reads as this.
        /// </summary>
        Uninitialized = 0,
        Failure = 1,
        Success = 2,
    }
}
