/*
 * Error codes with explicit values; 3 through 9 are unused.
 */
namespace Meldanix.SignatureService.Common
{
    public enum ESignatureErrorCode
    {
        GENERIC_EXCEPTION = 0,
        ADOBE_CREATE_DRAFT_ERROR = 1,
        ADOBE_INVALID_SCOPES_ERROR = 2,
        ADOBE_REFRESH_TOKEN_ERROR = 10
    }
}
