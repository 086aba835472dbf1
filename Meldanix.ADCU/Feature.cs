using System;
using System.Globalization;

namespace Meldanix.ADCU
{
    /// <summary>
    /// Encapsulates a feature flag that can be turned on or off through
    /// the environment variables. 
    /// </summary>
    public static class Feature
    {
        static Feature()
        {
        }

        private static bool isFeatureEnabled(string environmentKey)
        {
            string value = Environment.GetEnvironmentVariable(environmentKey);
            if (value == null)
            {
                return false;
            }

            // Any set value other than "true" or "false", ignoring case, throws FormatException.
            // An unset variable means disabled.
            return Convert.ToBoolean(value, CultureInfo.InvariantCulture);
        }
    }
}
