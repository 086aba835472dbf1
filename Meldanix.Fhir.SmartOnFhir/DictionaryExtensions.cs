/*
 * Adds OAuth form parameters with checks: a key that is already present throws
 * InvalidOperationException, and blank values are either skipped or rejected.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Meldanix.Fhir.SmartOnFhir
{
    internal static class DictionaryExtensions
    {

        public static void AddOptional(this IDictionary<string, string> parameters, string key, string value)
        {
            // Null or whitespace values are dropped without error, and the duplicate check runs
            // only for values that are actually added.
            if (value.IsNotNullOrWhiteSpace())
            {
                if (parameters.ContainsKey(key))
                    throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, "Duplicate parameter: {0}", key));

                parameters.Add(key, value);
            }
        }

        public static void AddRequired(this IDictionary<string, string> parameters, string key, string value, bool allowEmpty = false)
        {
            // The duplicate check comes first, so a repeated key throws even when its value is
            // blank; with allowEmpty false, AddRequired("metadata", null) throws ArgumentException
            // naming "metadata".
            if (parameters.ContainsKey(key))
                throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, "Duplicate parameter: {0}", key));

            if (value.IsNotNullOrWhiteSpace() || allowEmpty)
            {
                parameters.Add(key, value);
            }
            else
            {
                throw new ArgumentException("Parameter is required", key);
            }
        }
    }
}
