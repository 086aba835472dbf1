/*
 * Internal long-backed match modes: prefix, substring or exact, numbered 0 to 2.
 */
namespace Meldanix.Core.Data
{
    internal enum GECentricitySearchMethod : long
    {
        BeginningWith = 0,
        Contains = 1,
        ExactlyMatches = 2
    }
}
