namespace Meldanix.SignatureService.Common
{
    /// <summary>
    /// Implicit numbering from zero; inserting a member shifts every later value.
    /// </summary>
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
    }
}
