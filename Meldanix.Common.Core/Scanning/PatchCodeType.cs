/*
 * Patch code letters by position; F is zero, so default(PatchCodeType) is F, not Undefined.
 */
namespace Meldanix.Common.Core.Scanning
{
    public enum PatchCodeType
    {
        F,
        D,
        E,
        P,
        Q,
        R,
        Undefined
    }
}
