/*
 * Token versions, numbered 0 and 1 in listed order.
 */
namespace Meldanix.Common.Core
{
    public enum CoreAccessTokenVersion
    {
        Version_1,
        V1,
    }
}
