/*
 * Rejects a null argument with ArgumentNullException and an empty or whitespace one with
 * ArgumentException, both naming the argument.
 */
using System;

namespace Meldanix.Fhir.SmartOnFhir
{

    internal static class Guard
    {
        public static void StringIsNotNullOrWhitespace(this string value, string name)
        {
            if (value is null)
                throw new ArgumentNullException(name);

            if (value.IsNullOrWhiteSpace())
                throw new ArgumentException(name);
        }
    }
}
