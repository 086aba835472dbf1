using System;
using System.Collections.Generic;

namespace Meldanix.ConversionFrameworkPluginInterface
{
    /// <summary>
    /// Provides accessor functions for plugin specific parameters.
    /// </summary>
    public class PluginParameters
    {
        /// <summary>
        /// The dictionary is held by reference, not copied. Changes the caller makes to it later
        /// are seen by every lookup here.
        /// </summary>
        private Dictionary<string, string> _parameters;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="parameters">
        /// Dictionary of parameters and their values.
        /// </param>
        public PluginParameters(Dictionary<string, string> parameters)
        {
            // A null dictionary is accepted here, but any later lookup on it throws
            // NullReferenceException rather than reporting a missing parameter.
            _parameters = parameters;
        }

        /// <summary>
        /// Gets the configured value of the specified parameter. An exception is
        /// thrown if the paramName isn't a valid parameter.
        /// </summary>
        /// <param name="paramName">
        /// Name of the parameter.
        /// </param>
        /// <returns></returns>
        public string Get(string paramName)
        {
            string result = null;
            // Use Get only for required parameters. It throws a plain Exception, not
            // PluginException, naming the missing key. A key configured with a null value returns
            // null without throwing.
            if (!_parameters.TryGetValue(paramName, out result))
            {
                throw new Exception(
                    "Plugin parameter \"" + paramName + "\" is not configured.");
            }
            return result;
        }

        /// <summary>
        /// Gets the configured value of the specified parameter, or defaultValue if it isn't configured.
        /// </summary>
        /// <param name="paramName"></param>
        /// <param name="defaultValue"></param>
        /// <returns></returns>
        public string GetOrDefault(string paramName, string defaultValue)
        {
            string result;
            // A configured key always wins, even when its value is null or empty. Only a missing
            // key yields defaultValue.
            if (_parameters.TryGetValue(paramName, out result))
            {
                return result;
            }
            return defaultValue;
        }

        /// <summary>
        /// Gets the configured value of the specified parameter if it is configured.
        /// </summary>
        /// <param name="paramName"></param>
        /// <param name="paramValue">Set to the string value of the parameter.</param>
        /// <returns>
        /// True if paramName is configured.
        /// </returns>
        public bool TryGet(string paramName, out string paramValue)
        {
            // When the key is missing, paramValue is set to null and false is returned.
            return _parameters.TryGetValue(paramName, out paramValue);
        }

        /// <summary>
        /// Returns true iff the specified parameter is configured.
        /// </summary>
        /// <param name="paramName">Name of the parameter to check.</param>
        /// <returns></returns>
        public bool Contains(string paramName)
        {
            // Key matching follows the dictionary's comparer, which is case-sensitive unless the
            // caller built the dictionary with another comparer. A null paramName throws
            // ArgumentNullException in all of these lookups.
            return _parameters.ContainsKey(paramName);
        }

    } // class PluginParameters
} // namespace
