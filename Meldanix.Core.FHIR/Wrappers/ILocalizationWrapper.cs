/*
 * Maps a constant key to its text through a single lookup.
 */
namespace Meldanix.Core.FHIR.Wrappers
{
    internal interface ILocalizationWrapper
    {
        string GetString(string constant);
    }
}
