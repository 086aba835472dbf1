/*
 * Exposes the localized form of an object's auto-name string.
 */
namespace Meldanix.Core
{
    internal interface IAutoNameStringLocalized
    {
        string AutoNameStringLocalized { get; }
    }
}
