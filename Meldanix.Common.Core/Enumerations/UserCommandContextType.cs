/*
 * Declares no named members, so every value is an unnamed number.
 */
namespace Meldanix.Common.Core.Enumerations
{
    public enum UserCommandContextType
    {

    }
}
