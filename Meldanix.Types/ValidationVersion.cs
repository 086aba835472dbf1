/*
 * The validation version, with None as 0 and ValidationVersion1 as 1.
 */
namespace Meldanix.Types
{
    public enum ValidationVersion
    {
        None = 0,
        ValidationVersion1
    }
}
