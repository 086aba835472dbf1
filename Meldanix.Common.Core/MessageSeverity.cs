/*
 * Two message severities; Normal is zero and so the default.
 */
namespace Meldanix.Common.Core
{
    public enum MessageSeverity
    {
        Normal,
        Severe,
    }
}
