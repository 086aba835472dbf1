/*
 * Lifecycle states of an agreement.
 */
namespace Meldanix.SignatureService.Common
{
    public enum ESignatureStatus
    {
        DRAFT,
        AWAITING_SIGNATURE,
        COMPLETED,
        EXPIRED,
        CANCELLED,
        UNKNOWN,
        USERABANDONED,
        UnknownError,
        /// <summary>
        /// Each Pascal-case name is an alias for the upper-case member with the same value, so both
        /// spellings compare equal; UNKNOWN (5) and UnknownError (7) stay distinct.
        /// </summary>
        Draft = DRAFT,
        AwaitingSignature = AWAITING_SIGNATURE,
        Completed = COMPLETED,
        Expired = EXPIRED,
        Cancelled = CANCELLED,
        UserAbandoned = USERABANDONED,
    }
}
