using System;
using System.Collections.Generic;

namespace Meldanix.ConversionFrameworkPluginInterface
{
    /// <summary>
    /// Read-only lookup over the plugin's configured parameters. Lookups follow the comparer of the
    /// dictionary passed in, so key case-sensitivity is set by the caller.
    /// </summary>
    public class PluginParameters
    {
        private Dictionary<string, string> _parameters;

        /// <summary>
        /// The dictionary is stored as given, not copied, so later changes the caller makes to it
        /// show up here. A null dictionary fails only on the first lookup.
        /// </summary>
        public PluginParameters(Dictionary<string, string> parameters)
        {
            _parameters = parameters;
        }

        /// <summary>
        /// Gets the supplied <c>paramName</c> value. Throws exception if it not configured.
        /// </summary>
        /// <param name="paramName">The plugin parameter to get the value for.</param>
        public string Get(string paramName)
        {
            string paramValue = null;
            // A missing key throws, but a key that is present with a null value returns null
            // rather than throwing.
            if (!_parameters.TryGetValue(paramName, out paramValue))
            {
                throw new Exception($"Plugin parameter \"{paramName}\" is not configured.");
            }
            return paramValue;
        }

        
        /// <summary>
        /// Gets the supplied <c>paramName</c> value if it is configured. Otherwise returns supplied <c>defaultValue</c>.
        /// </summary>
        /// <param name="paramName">The plugin parameter to get the value for.</param>
        /// <param name="defaultValue">The default value to return if the <c>paramName</c> is not configured.</param>
        public string GetOrDefault(string paramName, string defaultValue)
        {
            string paramValue;
            // The default is returned only when the key is absent. A configured empty or null
            // value is returned as it is.
            if (_parameters.TryGetValue(paramName, out paramValue))
            {
                return paramValue;
            }
            return defaultValue;
        }

        /// <summary>
        /// Tries to get the supplied <c>paramName</c> value. If it exists, sets the supplied <c>paramValue</c>
        /// to the returned value and returns <c>True</c>. Otherwise, returns <c>False</c>.
        /// </summary>
        /// <param name="paramName">The plugin parameter to get the value for.</param>
        /// <param name="paramValue">The output parameter where the supplied <c>paramName</c> value will be stored.</param>
        public bool TryGet(string paramName, out string paramValue)
        {
            // When the key is absent, paramValue is set to null and false is returned.
            return _parameters.TryGetValue(paramName, out paramValue);
        }

        /// <summary>
        /// Returns <c>True</c> if the <c>paramName</c> was configured. Otherwise, returns <c>False</c>.
        /// </summary>
        /// <param name="paramName">The plugin parameter to get the value for.</param>
        public bool Contains(string paramName)
        {
            return _parameters.ContainsKey(paramName);
        }
    }
}
