using System.Globalization;

namespace Meldanix.Disconnected.Core.Data
{
    sealed class ConfigurationRightConverter : GenericConverter<ConfigurationRight>
    {
        /// <summary>
        /// Generate the string description of the ConfigurationRight
        /// </summary>
        /// <param name="value">The ConfigurationRight object</param>
        /// <param name="culture">The culture info</param>
        protected override string GenerateFormattedDescriptionString(ConfigurationRight value, CultureInfo culture)
        {
            // Name and value only, so rows in a list are told apart by name alone.
            return string.Format(culture, "{0}: {1}", value.Name, value.Value);
        }
    }
}
