/*
 * Two filter modes: Off, which is zero and therefore the default, and Whitelist.
 */
namespace Meldanix.Authentication.Configuration
{
    public enum FilterMode
    {
        Off,
        Whitelist
    }
}
