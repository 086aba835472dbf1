using Meldanix.Localization;

namespace Meldanix.Core.FHIR.Wrappers
{
    /// <summary>
    /// A wrapper around the Strings class found in Meldanix.Localization.dll
    /// The methods here are additionally wrapped in an interface
    /// </summary>
    internal sealed class LocalizationWrapper : ILocalizationWrapper
    {
        /// <summary>
        /// Passes the constant straight through, so tests can substitute the lookup behind
        /// ILocalizationWrapper.
        /// </summary>
        public string GetString(string constant)
        {
            return Strings.GetString(constant);
        }
    }
}
