/*
 * Hold kinds; only Folder is named, at 1, so 0 has no name.
 */
namespace Meldanix.Core
{
    public enum HoldType : long
    {
        Folder = 1
    }
}
